/*
 * Runs the main menu: starts its music and ads, reports a return from a paused level, and hides
 * the remove-ads button once RemoveAds is 1. It also switches between the main, settings, exit and
 * level-selection panels. Escape opens the exit panel only when it isn't already showing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    public GameObject mainPanel, settingsPanel, exitPanel;

    public AudioClip bgMusic;
    public GameObject removeAdsBtn;
    public GameObject levelSelectionPanel;
    void Start()
    {
        SoundManager.Instance.PlayMusic(bgMusic);
        Ads_Analytics.Instance.LoadMainSceneAds();
        Ads_Analytics.Instance.MainMenuScreen();
        // Paused is a static flag that stays set when the player leaves a paused level by the menu
        // button, so it is cleared here after reporting.
        if (GameConstants.Paused)
        {
            GameConstants.Paused = false;
            Ads_Analytics.Instance.MainMenuAd_Analytics(PlayerPrefs.GetInt("LevelNo"));
        }
        if (PlayerPrefs.GetInt("RemoveAds") == 1)
        {
            removeAdsBtn.SetActive(false);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!exitPanel.activeSelf)
            {
                OnBtnExit();
            }
        }
    }

    #region OnClickButtons Methods
    /// <summary>
    /// Play hides this object and shows level selection, while settings and exit swap out only the
    /// main panel.
    /// </summary>
    public void OnBtnPlay()
    {
        SoundManager.Instance.PlayBtnClickSound();
        levelSelectionPanel.SetActive(true);
        this.gameObject.SetActive(false);
    }

    public void OnBtnMoreApps()
    {
        SoundManager.Instance.PlayBtnClickSound();
        // Opens an external store page; the link is fixed in code.
        Application.OpenURL("https://play.google.com/store/apps/developer?id=ZenneBex+Apps");
    }

    public void OnBtnRateUs()
    {
        SoundManager.Instance.PlayBtnClickSound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.mm.zoo.craft.construction.sim");
    }

    public void OnBtnSettings()
    {
        SoundManager.Instance.PlayBtnClickSound();
        mainPanel.SetActive(false);
        settingsPanel.SetActive(true);

    }

    public void OnBtnExit()
    {
        SoundManager.Instance.PlayBtnClickSound();
        mainPanel.SetActive(false);
        exitPanel.SetActive(true);
        Ads_Analytics.Instance.AppExitAd_Analytics();
    }

    public void OnBtnYes()
    {
        SoundManager.Instance.PlayBtnClickSound();
        Application.Quit();
        Ads_Analytics.Instance.ExitYesBtn_Analytics();
    }

    public void OnBtnNo()
    {
        SoundManager.Instance.PlayBtnClickSound();
        exitPanel.SetActive(false);
        mainPanel.SetActive(true);
        Ads_Analytics.Instance.ExitNoBtn_Analytics();
    }

    /// <summary>
    /// Hides the banner while the privacy policy is shown; OnBtnAgree shows it again.
    /// </summary>
    public void OnBtnPrivacyPolicy()
    {
        Ads_Analytics.Instance.HideBanner();
    }

    public void OnBtnAgree()
    {
        Ads_Analytics.Instance.ShowBanner();
    }



    #endregion
}
