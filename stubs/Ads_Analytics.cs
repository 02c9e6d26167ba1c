/*
 * Stand-in for the ad and analytics services, not those services: each call the scripts make writes
 * one log line naming the call and, where it has one, the level. It shows no ad and sends nothing.
 * Removing ads is a purchase (PlayerPrefs RemoveAds) that nothing here makes, so the game runs unpaid.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class Ads_Analytics : MonoBehaviour
{
    public static Ads_Analytics Instance = null;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    private void Log(string level = "", [CallerMemberName] string call = "")
    {
        Debug.Log("Ads_Analytics." + call + level);
    }

    public void LoadMainSceneAds()
    {
        Log();
    }

    public void MainMenuScreen()
    {
        Log();
    }

    public void AppExitAd_Analytics()
    {
        Log();
    }

    public void ExitNoBtn_Analytics()
    {
        Log();
    }

    public void ExitYesBtn_Analytics()
    {
        Log();
    }

    public void HideBanner()
    {
        Log();
    }

    public void ShowBanner()
    {
        Log();
    }

    public void LevelSelectionAd_Analytics()
    {
        Log();
    }

    public void LoadGamePlayAds()
    {
        Log();
    }

    public void Pause_Analytics()
    {
        Log();
    }

    public void PauseResume_Analytics()
    {
        Log();
    }

    public void OnApplicationPauseAd()
    {
        Log();
    }

    public void MainMenuAd_Analytics(int level)
    {
        Log(" level " + level);
    }

    public void LevelCompleteAd_Analytics(int level)
    {
        Log(" level " + level);
    }

    public void LevelFailAd_Analytics(int level)
    {
        Log(" level " + level);
    }

    public void LevelAnalytics(int level)
    {
        Log(" level " + level);
    }

    public void LevelCompleteNextButton_Analytics(int level)
    {
        Log(" level " + level);
    }

    public void PauseRestartAd_Analytics(int level)
    {
        Log(" level " + level);
    }

    public void LevelCompleteRestart_Analytics(int level)
    {
        Log(" level " + level);
    }

    public void LevelFailRestart_Analytics(int level)
    {
        Log(" level " + level);
    }

    public void LevelCompleteQuit_Analytics(int level)
    {
        Log(" level " + level);
    }

    public void LevelFailQuit_Analytics(int level)
    {
        Log(" level " + level);
    }
}
