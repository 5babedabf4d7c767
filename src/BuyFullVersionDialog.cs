/*
 * Fills a purchase dialog from a Unity IAP product and sends its button clicks onward. Show stores
 * the product and writes the localized button label, price and description into whichever text
 * fields are assigned. Buying goes to IAPManager, the ads button shows ads first, and both close
 * and ads end in Hide, which has IAPManager clear its dialog data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class BuyFullVersionDialog : MonoBehaviour
{
	[SerializeField] private Text _buyButtonText;

	[SerializeField] private Text _buyButtonPriceText;

	[SerializeField] private Text _descriptionText;

	private Product _fullVersionProduct;

	// Use this for initialization
	void Start ()
	{
	}

	public void Show(Product fullVersionProduct)
	{
		// Must be set before InitButtons reads its metadata; a null product fails there when the
		// price or description field is assigned.
		_fullVersionProduct = fullVersionProduct;

		InitButtons();

		OnShowComplete();
	}
	
	private void InitButtons()
	{
		if(_buyButtonText != null)
		{
			_buyButtonText.text = Localization.GetText("buy_button");
		}

		if(_buyButtonPriceText != null)
		{
			_buyButtonPriceText.text = _fullVersionProduct.metadata.localizedPriceString;
		}

		if(_descriptionText != null)
		{
			_descriptionText.text = _fullVersionProduct.metadata.localizedDescription;
		}
	}

	public void OnShowComplete()
	{

	}

	public void OnBuyButtonClick()
	{
		Debug.Log("OnBuyButtonClick");

		IAPManager.StartPurchase();
	}

	public void OnCloseButtonClick()
	{
		Debug.Log("OnCloseButtonClick");

		// Hide only calls OnHideComplete.
		Hide();
	}

	public void OnAdsButtonClick()
	{
		Debug.Log("OnAdsButtonClick");

		AdsManager.ShowAds();

		Hide();
	}
	
	public void Hide()
	{
		OnHideComplete();
	}

	public void OnHideComplete()
	{
		IAPManager.instance.CleanDialogData();
	}
}
