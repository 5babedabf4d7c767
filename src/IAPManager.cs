/*
 * Sells a single non-consumable full-version unlock through Unity IAP. Init registers the
 * singleton and starts store initialization with product IDs for Google Play and the Apple App
 * Store. OnInitialized stores the controller, reads the receipt state into a static flag, and
 * locks or unlocks weapons to match. PurchaseFullVersion starts a purchase that ProcessPurchase or
 * OnPurchaseFailed ends; on success the flag is refreshed, the dialog hidden and Game notified.
 * Until OnInitialized runs, HasFullVersion reports false and the purchase entry points do nothing.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
		/// <summary>
		/// Store-independent ID used for every controller lookup; the two platform IDs below map it
		/// to each store's own identifier.
		/// </summary>
		public const string FULL_VERSION_NAME = "full_version";// productID
		public const string FULL_VERSION_ID_ANDROID = "com.lanteno.happyroom_droid_full";
		public const string FULL_VERSION_ID_IOS = "com.lanteno.happyroom_fullversion";

		/// <summary>
		/// Static so HasFullVersion can read it without an instance, but it is only reported once
		/// the controller exists.
		/// </summary>
		static bool _hasFullVersion = false;
		
		static IAPManager _instance;
		public static IAPManager instance
		{
				get { return _instance; }
		}

		GameObject _buyForRealDialogPrefab;
		GameObject _buyForRealDialog;

		// Unity IAP objects 
		private IStoreController m_Controller;
		private IAppleExtensions m_AppleExtensions;
		private bool m_IsGooglePlayStoreSelected;
		private bool m_IsSamsungAppsStoreSelected;
		private bool m_IsCloudMoolahStoreSelected;
		private string m_LastTransationID;
		private string m_LastReceipt;
		private string m_CloudMoolahUserName;
		private bool m_IsLoggedIn;

		/// <summary>
		/// Set when a purchase starts and cleared by either purchase callback; while set,
		/// PurchaseFullVersion returns without starting another.
		/// </summary>
		private bool m_PurchaseInProgress;

		public static bool HasFullVersion()
		{
				// Before OnInitialized assigns the controller, this reports false whatever the
				// flag holds.
				if (_instance != null && _instance.m_Controller != null)
						return _hasFullVersion;

				return false;
		}

		public static void StartPurchase()
		{
				if (_instance != null && _instance.m_Controller != null) {
						if (HasFullVersion()) {
								Debug.Log ("FullVersion alredy has");
						}
						else	
								_instance.PurchaseFullVersion();		
				}		
		}

		public static void ShowBuyFullVersionDialog()
		{	
				// Only Android and iOS players show the dialog; on other platforms the call does
				// nothing.
				if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
						if (_instance == null) {
								Debug.Log ("ERROR instance IAPManager is null");
								return;
						}
						if (HasFullVersion()) {
							Debug.Log ("FullVersion alredy has");
						} else {
								_instance.CreateAndShowDialog();	
						}
				}
		}

		public void DebugRermovePurchaisingList()
		{
			Debug.Log("DebugConsumePurchaise");

			// Deletes Unity IAP's local folder under persistentDataPath/Unity/UnityPurchasing and
			// clears the cached flag; Directory.Delete throws if that folder does not exist.
			System.IO.Directory.Delete(System.IO.Path.Combine(System.IO.Path.Combine(Application.persistentDataPath, "Unity"), "UnityPurchasing"), true);
			
			_hasFullVersion = false;
		}

		private void CreateAndShowDialog()
		{	
				if (m_Controller != null) {					
						Product prod = m_Controller.products.WithID (FULL_VERSION_NAME);						
						if (prod != null) 
						{
								// Each call loads and instantiates a fresh dialog and replaces the
								// stored references; CleanDialogData later destroys whichever
								// instance is held.
								_buyForRealDialogPrefab = Resources.Load("mobile/ui/BuyFullVersionDialog", typeof(GameObject)) as GameObject;

								_buyForRealDialog = GameObject.Instantiate(_buyForRealDialogPrefab) as GameObject;												
								_buyForRealDialog.transform.localScale = Vector3.one;

								_buyForRealDialog.GetComponent<BuyFullVersionDialog>().Show(prod);

						} else {
								Debug.Log("product is NULL");
						}
				}
		} 

		public void HideDialogIfShowed()
		{
				if (_buyForRealDialog != null)
				{
						_buyForRealDialog.GetComponent<BuyFullVersionDialog>().Hide();
				}
		}

		public void CleanDialogData()
		{
				if (_buyForRealDialog != null)
				{
						DestroyImmediate(_buyForRealDialog);
						_buyForRealDialog = null;
				}

				if (_buyForRealDialogPrefab != null)
				{
						Resources.UnloadAsset(_buyForRealDialogPrefab);
						_buyForRealDialogPrefab = null;
				}
		}

		public void PurchaseFullVersion()
		{
				if (m_PurchaseInProgress == true) {
					Debug.Log("Please wait, purchasing ...");
					return;
				}

				if (m_Controller != null) {					
						// Buy the product using its general identifier. Expect a response either 
						// through ProcessPurchase or OnPurchaseFailed asynchronously.

						Product prod = m_Controller.products.WithID (FULL_VERSION_NAME);						
						// An unknown or unavailable product leaves the flag unset and starts
						// nothing, with no callback to report it.
						if (prod != null && prod.availableToPurchase) 
						{								
								m_PurchaseInProgress = true;
								m_Controller.InitiatePurchase (prod);
						}
				} 

				if (m_IsCloudMoolahStoreSelected && !m_IsLoggedIn) 
				{
						Debug.LogWarning("CloudMoolah purchase notifications will not be forwarded server-to-server. Login incomplete.");
				}
		}

		private void CheckHasFullVersion()
		{
			if (m_Controller != null) 
			{					
					Product prod = m_Controller.products.WithID (FULL_VERSION_NAME);						
					// The flag mirrors hasReceipt each time this runs, which is at initialization
					// and after every processed purchase.
					_hasFullVersion = prod.hasReceipt;

					Debug.Log("HAS FULL VERSION: " + _hasFullVersion);
			}
		}

		// --- IStoreListener

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
				m_Controller = controller;
				m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();

				// Apple's Ask to Buy deferrals arrive through OnDeferred, which only logs them.
				m_AppleExtensions.RegisterPurchaseDeferredListener (OnDeferred);

				Debug.Log ("Available items:");
				foreach (var item in controller.products.all) {
						if (item.availableToPurchase) {
								Debug.Log (string.Join (" - ",
						                       new [] {	item.metadata.localizedTitle, 
								item.metadata.localizedDescription, 
                    			
								item.metadata.isoCurrencyCode, 
								item.metadata.localizedPrice.ToString(), 
								item.metadata.localizedPriceString, 
								item.transactionID,
								item.receipt}));															
						}
				}

				CheckHasFullVersion ();

				// Weapon locking follows ownership at initialization: weapons are locked without
				// the full version and unlocked with it.
				if (HasFullVersion() == false)
				{
						LockWeaponForMobile.Lock(true);
				}
				else
				{
						LockWeaponForMobile.Lock(false);
				}	
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) 
		{
				Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
				Debug.Log("Receipt: " + e.purchasedProduct.receipt);			
				m_LastTransationID = e.purchasedProduct.transactionID;
				m_LastReceipt = e.purchasedProduct.receipt;	

				// Cleared before the refresh and UI steps, so a new purchase can start even if one
				// of those steps throws.
				m_PurchaseInProgress = false;

				CheckHasFullVersion ();	
			
				HideDialogIfShowed (); 
		
				Game gameComponent = Game.instance;
				if (gameComponent != null)
				{
						gameComponent.CompletePurchase();
				}

				// Return a flag indicating wether this product has completely been received, or if the application needs 
				// to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, 
				// and when that save is delayed. 
				return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product item, PurchaseFailureReason r) 
		{
				// Both failures and cancellations end here, and clearing the flag lets the player
				// try again.
				Debug.Log("Purchase failed: " + item.definition.id);
				Debug.Log(r);

				m_PurchaseInProgress = false;
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
				Debug.Log("Billing failed to initialize!");
				switch (error)
				{
				case InitializationFailureReason.AppNotKnown:
						Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
						break;
				case InitializationFailureReason.PurchasingUnavailable:
						// Ask the user if billing is disabled in device settings.
						Debug.Log("Billing disabled!");
						break;
				case InitializationFailureReason.NoProductsAvailable:
						// Developer configuration error; check product metadata.
						Debug.Log("No products available for purchase!");
						break;
				}
		}

		public void Init ()
		{
			_instance = this;
			StandardPurchasingModule standartStore = StandardPurchasingModule.Instance ();
			ConfigurationBuilder builder = ConfigurationBuilder.Instance(standartStore);

			// Google Play and the Apple App Store are the only stores given an ID for this
			// product.
			builder.AddProduct(FULL_VERSION_NAME, ProductType.NonConsumable, new IDs {
					{FULL_VERSION_ID_ANDROID, GooglePlay.Name},
					{FULL_VERSION_ID_IOS, AppleAppStore.Name}});

			// Now we're ready to initialize Unity IAP.
			UnityPurchasing.Initialize (this, builder);
		}

		void OnTransactionsRestored(bool success)
		{
				Debug.Log("Transactions restored.");
		}
			
		void OnDeferred(Product item)
		{
				Debug.Log("Purchase deferred: " + item.definition.id);				
		}

		// CloudMoolah callbacks

		public void RegisterSucceeded(string cmUserName)
		{
				Debug.Log("RegisterSucceeded: cmUserName = " + cmUserName);
				m_CloudMoolahUserName = cmUserName;
		}
		
		public void RegisterFailed(FastRegisterError error, string errorMessage)
		{
				Debug.Log("RegisterFailed: error = " + error.ToString() + ", errorMessage = " + errorMessage);
		}
}
