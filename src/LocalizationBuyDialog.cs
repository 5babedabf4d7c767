/*
 * Fills the buy dialog's heading and three button labels with localized text. Start finds the Text
 * components by child path, and the labels are refreshed on every language change until the object
 * is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationBuyDialog : MonoBehaviour 
{
		Text m_headText;
		Text m_buyText;
		Text m_adsText;
		Text m_playText;

		// Use this for initialization
		void Start () 
		{
				Localization.Instance.OnChangeLang += UpdateText;
				
				m_headText = transform.Find("text").GetComponent<Text>();				
				m_buyText = transform.Find("buyHolder/buy/Text").GetComponent<Text>();
				m_adsText = transform.Find("adsHolder/ads/Text").GetComponent<Text>();
				m_playText = transform.Find("playHolder/play/Text").GetComponent<Text>();

				UpdateText();
		}

		void UpdateText()
		{
				m_headText.text = Localization.GetText("buy_dialog_description", Localization.currentLanguage);	
				m_buyText.text = Localization.GetText("buy_full_version", Localization.currentLanguage);	
				m_adsText.text = Localization.GetText("ads", Localization.currentLanguage);
				m_playText.text = Localization.GetText("del_weapon", Localization.currentLanguage);				
		}		

		void OnDestroy()
		{
				// Unsubscribing stops the singleton's event from calling UpdateText on destroyed
				// Text objects.
				Localization.Instance.OnChangeLang -= UpdateText;
		}
		
}
