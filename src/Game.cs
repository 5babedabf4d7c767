using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start of the game scene: it sets up the GUI, loads the lab of the current mode, shows the
/// tutorial and plays the game music. The start and stop buttons switch between building and a
/// run. On phones it starts the store and the ads.
/// </summary>
public class Game : MonoBehaviour
{
    public const int FULL_STARTS = 3;

    public static Game instance = null;
    public static string state = "build";

    public int countStarts = FULL_STARTS;

    public Ragdoll m_ragdoll;

    private GUIManager m_guiManager;

    void Start()
    {
        instance = this;
        countStarts = PlayerPrefs.GetInt("countStarts", FULL_STARTS);

        m_guiManager = GameObject.Find("Canvas").GetComponent<GUIManager>();
        m_guiManager.Init();
        GameMode.LoadGame();
        m_guiManager.CreateTutorial();
        MusicController.PlayGameMusic();

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            GameObject managers = GameObject.Find("Managers");
            managers.GetComponent<IAPManager>().Init();
            managers.GetComponent<AdsManager>().Init();
        }
    }

    public Ragdoll GetRagdoll()
    {
        return m_ragdoll;
    }

    // Start button
    public void StartGame()
    {
        state = "play";
        m_guiManager.ShowGUI(GUIManager.INGAME_GUI);
        m_guiManager.StartGame();
    }

    // Stop button
    public void StopGame()
    {
        state = "build";
        m_guiManager.ShowGUI(GUIManager.BUILDING_GUI);
        FatalitySound.BuildingMode();
    }

    public void AddFullStartsAfterAdsSucces()
    {
        countStarts = FULL_STARTS;
    }

    /// <summary>
    /// The ads button of the buy dialog can be pressed only while an ad is loaded.
    /// </summary>
    public void CheckAdsButtonInteractable()
    {
        GameObject ads = GameObject.Find("ads");
        if (ads != null)
        {
            ads.GetComponent<Button>().interactable = AdsManager.IsAdsAvailable();
        }
    }

    public void CompletePurchase()
    {
        LockWeaponForMobile.Lock(false);
        IAPManager.instance.CleanDialogData();
    }
}
