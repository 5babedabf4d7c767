/*
 * Wraps a Heyzap interstitial ad behind a static singleton. Init registers the instance and
 * fetches the first ad after a one-second coroutine delay. When an ad is available, ShowAds shows
 * it and, in the same call, runs RewardedUserAfterAds through the instance.
 */
using UnityEngine;
using System.Collections;

using Heyzap;

public class AdsManager : MonoBehaviour {

	static AdsManager _instance = null;

	bool _isInitListener;

	public static AdsManager instance	
	{
		get { return _instance;}
	}

	public static void ShowAds()
	{
			Debug.Log("ShowAds ShowAds ShowAds ShowAds");

			// Nothing is shown when no ad is loaded, and IsAdsAvailable lets callers check this
			// beforehand.
			if (HZInterstitialAd.IsAvailable()){
					HZInterstitialAd.Show();	
					if (_instance != null)
					{
						_instance.RewardedUserAfterAds();
					}
			}
	}

	public static bool IsAdsAvailable()
	{
			return HZInterstitialAd.IsAvailable();
	}

	// Use this for initialization
	public void Init () 
	{
			DontDestroyOnLoad(gameObject);
			_instance = this;
			StartCoroutine(FirstLoad());
	}
	
	IEnumerator FirstLoad()
	{						
		yield return new WaitForSeconds(1);								
		RequestAds();
	}

	void RequestAds()
	{
			HZInterstitialAd.Fetch();
	}

	void onInterstitialEvent (string eventName, string msg)
	{
			Debug.Log ("handler onAdmobEvent---" + eventName + "   " + msg);
	}
	
	/// <summary>
	/// Fetches again right after the Game call, so the next interstitial starts loading.
	/// </summary>
	void RewardedUserAfterAds() 
	{		
			Game.instance.AddFullStartsAfterAdsSucces();
			RequestAds();
	}

	public void HZInterstitialAdFetch() 
	{
			HZInterstitialAd.Fetch();
	}

	public void HZInterstitialAdShow() 
	{
			HZInterstitialAd.Show();
	}

	public void HandleOnAdLoaded(object sender, System.EventArgs args) 
	{
			print("OnAdLoaded event received.");

			Game.instance.CheckAdsButtonInteractable();
	}
}
