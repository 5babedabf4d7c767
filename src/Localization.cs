/*
 * Loads localized strings from an XML spreadsheet resource and returns them by text id and
 * language. The first read of Instance, guarded by a double-checked lock, loads the file into a
 * dictionary and picks the starting language from the Steam UI language name. GetText and the
 * currentLanguage setter both read Instance first, so lookups always see a filled dictionary. Each
 * dictionary entry is an array indexed by the Language value, which is why the enum order must
 * match the spreadsheet's column order.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public enum Language
{
	NULL = -1,
	/// <summary>
	/// Values count up from 0 and are used directly as array indexes into each row; NULL means "use
	/// the current language".
	/// </summary>
	EN = 0,
	ES,
	DE,
	FR,
	IT,
	PT,
	SE,
	TR,
	RU,
	UA,
	CH,
	PT_BR,
	PL,
	KR,
	HU,
	JP,
	NL,
	_TOTAL
}

public class Localization {
	
	/// <summary>
	/// volatile lets the unlocked first null check see an instance that another thread has already
	/// finished creating.
	/// </summary>
	private static volatile Localization m_instanceSingleton;
	
	public delegate void OnChangeLanguage();

	public event OnChangeLanguage OnChangeLang;

	private static Language m_currentLanguage = Language.EN;
	private static string m_fileName = "xmlLocalization";

	/// <summary>
	/// Set only after loading, so GetText can skip the Instance property once setup is done.
	/// </summary>
	private static bool m_createInstance = false;
	
	private static object m_syncLock = new object();
	
	public static Localization Instance
	{
		get
		{
			if (m_instanceSingleton == null)
			{
				lock(m_syncLock)
				{
					if (m_instanceSingleton == null)
					{
						m_instanceSingleton = new Localization();
						
						LoadXML();

						// An empty string makes the language come from MySteamManager.
						SetLanguageFromSteam(string.Empty);

						m_createInstance = true;
					}
				}
			}
			
			return m_instanceSingleton;
		}
	}

	void Awake()
	{
	}

	static XmlDocument xmlDoc = null;
	
	static Dictionary<string, string[]> m_locDict;
	/// <summary>
	/// Returns at once if the dictionary already exists, so the resource is parsed at most once.
	/// </summary>
	static void LoadXML()
	{
		if(m_locDict != null)
			return;
		
		m_locDict = new Dictionary<string, string[]>();

		TextAsset asset = (TextAsset)Resources.Load(m_fileName);
		xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(asset.text);
		
		FillDictionary();
		
		// The strings now live in m_locDict, so the parsed document is cleared and the text asset
		// unloaded.
		xmlDoc.RemoveAll();
		
		Resources.UnloadAsset(asset);
	}
	
	public static Language currentLanguage
	{
		get { return m_currentLanguage; }
		set 
		{ 
			// Listeners are told only about a real change. Instance is read first, so the first
			// load's store language can't overwrite the value set here.
			Localization i = Instance;
			if(m_currentLanguage != value)
			{
				m_currentLanguage = value;
				
				if(Instance.OnChangeLang != null)
					Instance.OnChangeLang();
			}
		}
	}
	
	public static string GetText(string _textID, Language _lang = Language.NULL)
	{
		if(!m_createInstance)
		{
			Localization i = Instance;
		}
		
		// For example, GetText("buy_button", Language.DE) reads index 2 of that key's row.
		Language lang = _lang == Language.NULL ? m_currentLanguage : _lang;
		string res = string.Empty;
		if(m_locDict.ContainsKey(_textID))
		{
			res = m_locDict[_textID][(int)lang];
		}
		else
		{
			// A missing key yields a visible placeholder instead of throwing.
			res = "<text: " + _textID + " not found>";
		}
		
		return res;
	}
	
	private static void FillDictionary()
	{
		XmlNodeList childNodes = xmlDoc.DocumentElement.ChildNodes;
		XmlNode node = null;
		int cnt = childNodes.Count;
		XmlNode n = null;


		// Keeps the last "ss:Worksheet" child; a file without one leaves node null and the next
		// line throws.
		for(int i = 0; i < cnt; i++)
		{
			n = childNodes.Item(i);

			if(n.Name == "ss:Worksheet")
			{
				node = n;
			}
		}
		
		XmlNode tablenode = null;
		cnt = node.ChildNodes.Count;

		for(int i = 0; i < cnt; i++)
		{
			n = node.ChildNodes.Item(i);

			if(n.Name == "Table")
			{
				tablenode = n;
			}
		}
		
		XmlNodeList childNodesTable = tablenode.ChildNodes;

		XmlNodeList childNodesTableRow = null;
		cnt = childNodesTable.Count;
		for(int i = 0; i < cnt; i++)
		{
			n = childNodesTable.Item(i);

			if(n.Name == "Row")
			{
				childNodesTableRow = n.ChildNodes;

				// The first cell of a row is the key, and each later cell is taken by position, so
				// cell 1 goes to EN and cell 2 to ES. A row whose cells are left out shifts the
				// later languages, missing languages stay null, and more than 18 cells throw.
				string key = childNodesTableRow.Item(0).InnerText;

				string[] langArray = new string[18];

				for(int j = 1; j < childNodesTableRow.Count; j++)
				{
					langArray[j-1] = childNodesTableRow.Item(j).InnerText;
				}

				// A duplicate key replaces the earlier row.
				m_locDict[key] = langArray;
			}
		}

	}

	private static void SetLanguageFromSteam(string forceLang = "")
	{
		string langStr = string.Empty;

		if(forceLang == string.Empty)
		{
			langStr = MySteamManager.GetSteamUILanguage();
		}
		else
		{
			langStr = forceLang;
		}

		Debug.Log ("SetLanguageFromSteam: " + langStr);

		// Unknown names, including an empty Steam answer, fall back to English.
		switch(langStr)
		{
			case "english": m_currentLanguage = Language.EN; break;
			case "spanish": m_currentLanguage = Language.ES; break;
			case "german": m_currentLanguage = Language.DE; break;
			case "french": m_currentLanguage = Language.FR; break;
			case "italian": m_currentLanguage = Language.IT; break;
			case "portuguese": m_currentLanguage = Language.PT; break;
			case "swedish": m_currentLanguage = Language.SE; break;
			case "turkish": m_currentLanguage = Language.TR; break;
			case "russian": m_currentLanguage = Language.RU; break;
			case "ukrainian": m_currentLanguage = Language.UA; break;
			case "schinese": m_currentLanguage = Language.CH; break;
			case "brazilian": m_currentLanguage = Language.PT_BR; break;
			case "polish": m_currentLanguage = Language.PL; break;
			case "koreana": m_currentLanguage = Language.KR; break;
			case "hungarian": m_currentLanguage = Language.HU; break;
			case "japanese": m_currentLanguage = Language.JP; break;
			case "dutch": m_currentLanguage = Language.NL; break;
			default: m_currentLanguage = Language.EN; break;
		}
	}
	
	private static void SetLanguageFromSystem()
	{
		SystemLanguage lang = Application.systemLanguage;

		string langStr = string.Empty;

		// An unmatched system language leaves langStr empty, so SetLanguageFromSteam asks Steam
		// instead of defaulting straight to English.
		switch(lang)
		{
			case SystemLanguage.English: langStr = "english"; break;
			case SystemLanguage.Spanish: langStr = "spanish"; break;
			case SystemLanguage.German: langStr = "german"; break;
			case SystemLanguage.French: langStr = "french"; break;
			case SystemLanguage.Italian: langStr = "italian"; break;
			case SystemLanguage.Portuguese: langStr = "portuguese"; break;
			case SystemLanguage.Swedish: langStr = "swedish"; break;
			case SystemLanguage.Turkish: langStr = "turkish"; break;
			case SystemLanguage.Russian: langStr = "russian"; break;
			case SystemLanguage.Ukrainian: langStr = "ukrainian"; break;
			case SystemLanguage.ChineseSimplified: langStr = "schinese"; break;
			case SystemLanguage.Polish: langStr = "polish"; break;
			case SystemLanguage.Korean: langStr = "koreana"; break;
			case SystemLanguage.Hungarian: langStr = "hungarian"; break;
			case SystemLanguage.Japanese: langStr = "japanese"; break;
			case SystemLanguage.Dutch: langStr = "dutch"; break; 
		}

		SetLanguageFromSteam(langStr);
	}
}
