/*
 * Drives the in-level dialogues and buttons. It shows the level's objective, handles pause,
 * resume, restart, next level and main menu, and shows a resume prompt after the app returns from
 * the background. Buttons that load a scene set Time.timeScale back to 1 first. Restart and menu
 * exits report to Ads_Analytics based on the static GameConstants flags. Audio is muted by muting
 * and disabling every AudioSource found, and unmuted by reversing both.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GamePlayUIManager : MonoBehaviour
{

    [Header("Dialogues")]
    public string[] objective;
    public GameObject objectiveDialogue, levelCompleteDialogue, levelFailDialogue, pauseDailogue, pauseOnApplicationResume, loadingPanel;

    [Header("Texts")]
    public Text objectiveText;
    public Text timeText;

    [Header("Images")]
    public Image parkingProgressBar;

    [Header("Control")]
    public GameObject[] controls;

    private void Awake()
    {
        // Resets the end-of-level flags on each gameplay load, since statics persist across scene
        // loads.
        GameConstants.LevelComplete = false;
        GameConstants.LevelFailed = false;
    }
    void Start()
    {
        // Objectives are indexed by LevelNo - 1; an empty string skips the dialogue and leaves the
        // controls as they are.
        if (objective[PlayerPrefs.GetInt("LevelNo") - 1] != string.Empty)
        {
            objectiveDialogue.SetActive(true);
            foreach (var go in controls)
            {
                go.SetActive(false);
            }
            objectiveText.text = objective[PlayerPrefs.GetInt("LevelNo") - 1];
        }

        GetComponent<AudioSource>().mute = false;
        Ads_Analytics.Instance.LevelAnalytics(PlayerPrefs.GetInt("LevelNo"));
        Ads_Analytics.Instance.HideBanner();
        Ads_Analytics.Instance.LoadGamePlayAds();
    }

    public void OnBtnOk()
    {
        SoundManager.Instance.PlayBtnClickSound();
        objectiveDialogue.SetActive(false);
        foreach (var go in controls)
        {
            go.SetActive(true);
        }
        if (PlayerPrefs.GetInt("LevelNo") > 1)
        {
            // From level 2 on, the third control object stays hidden; resume applies the same
            // rule.
            controls[2].SetActive(false);
        }
    }

    public void OnBtnNextLevel()
    {
        MuteAudio(false);
        SoundManager.Instance.PlayBtnClickSound();
        Time.timeScale = 1;
        SoundManager.Instance.StopLevelEndSound();
        // At level 10 or above it goes to build index 0. Otherwise LevelNo is incremented before
        // loading, so analytics gets LevelNo - 1, the level just finished, e.g. 4 after moving to
        // 5.
        if (PlayerPrefs.GetInt("LevelNo") >= 10)
        {
            SceneManager.LoadScene(0);
        }
        else
        {
            PlayerPrefs.SetInt("LevelNo", PlayerPrefs.GetInt("LevelNo") + 1);
            loadingPanel.SetActive(true);
            SceneManager.LoadScene(2);
            Ads_Analytics.Instance.LevelCompleteNextButton_Analytics(PlayerPrefs.GetInt("LevelNo") - 1);
        }
    }

    public void OnBtnRestart()
    {
        MuteAudio(false);
        SoundManager.Instance.PlayBtnClickSound();
        SoundManager.Instance.StopLevelEndSound();
        Time.timeScale = 1;
        loadingPanel.SetActive(true);
        SceneManager.LoadScene(2);
        // LoadScene takes effect after this frame, so the analytics call still runs.
        RestartAnalytics();
    }

    private void RestartAnalytics()
    {
        // Each flag is cleared as it is reported, so a given pause or end state is reported once.
        if (GameConstants.Paused)
        {
            GameConstants.Paused = false;
            Ads_Analytics.Instance.PauseRestartAd_Analytics(PlayerPrefs.GetInt("LevelNo"));
        }
        if (GameConstants.LevelComplete)
        {
            GameConstants.LevelComplete = false;
            Ads_Analytics.Instance.LevelCompleteRestart_Analytics(PlayerPrefs.GetInt("LevelNo"));
        }
        if (GameConstants.LevelFailed)
        {
            GameConstants.LevelFailed = false;
            Ads_Analytics.Instance.LevelFailRestart_Analytics(PlayerPrefs.GetInt("LevelNo"));
        }
    }

    private void QuitAnalytics()
    {
        if (GameConstants.LevelComplete)
        {
            GameConstants.LevelComplete = false;
            Ads_Analytics.Instance.LevelCompleteQuit_Analytics(PlayerPrefs.GetInt("LevelNo"));
        }
        if (GameConstants.LevelFailed)
        {
            GameConstants.LevelFailed = false;
            Ads_Analytics.Instance.LevelFailQuit_Analytics(PlayerPrefs.GetInt("LevelNo"));
        }
    }

    public void OnBtnMainMenu()
    {
        MuteAudio(false);
        SoundManager.Instance.PlayBtnClickSound();
        SoundManager.Instance.StopLevelEndSound();
        Time.timeScale = 1;
        SceneManager.LoadScene(1);
        QuitAnalytics();
    }

    /// <summary>
    /// Pausing freezes time, mutes every audio source and turns off the audio listener; OnBtnResume
    /// undoes each step.
    /// </summary>
    public void OnBtnPause()
    {
        foreach (var go in controls)
        {
            go.SetActive(false);
        }
        SoundManager.Instance.EnableAudioListener(false);
        SoundManager.Instance.StopLoop();
        MuteAudio(true);
        Time.timeScale = 0;
        pauseDailogue.SetActive(true);
        GameConstants.Paused = true;
        Ads_Analytics.Instance.Pause_Analytics();
    }

    /// <summary>
    /// Resume also hides the post-background prompt, so it serves both that prompt and the pause
    /// dialogue.
    /// </summary>
    public void OnBtnResume()
    {
        MuteAudio(false);
        foreach (var go in controls)
        {
            go.SetActive(true);
        }
        if (PlayerPrefs.GetInt("LevelNo") > 1)
        {
            controls[2].SetActive(false);
        }
        SoundManager.Instance.EnableAudioListener(true);
        SoundManager.Instance.PlayBtnClickSound();

        Time.timeScale = 1;
        pauseDailogue.SetActive(false);
        pauseOnApplicationResume.SetActive(false);
        GameConstants.Paused = false;
        Ads_Analytics.Instance.PauseResume_Analytics();
    }

    /// <summary>
    /// Continue reloads build index 2 without changing LevelNo or showing the loading panel.
    /// </summary>
    public void OnBtnContinue()
    {
        MuteAudio(false);
        SoundManager.Instance.PlayBtnClickSound();
        SoundManager.Instance.StopLevelEndSound();
        Time.timeScale = 1;

        SceneManager.LoadScene(2);
    }

    void ResetAllStatics()
    {
        GameConstants.LevelComplete = false;
        GameConstants.LevelFailed = false;
    }

    IEnumerator OnApplicationPause(bool pauseStatus)
    {
        // On return to the foreground, after the first 1.5 seconds of the level and before it has
        // ended, play is frozen behind the resume prompt instead of the regular pause dialogue.
        if (!pauseStatus)
        {
            Ads_Analytics.Instance.OnApplicationPauseAd();
            if (Time.timeSinceLevelLoad >= 1.5f && !GameConstants.LevelComplete && !GameConstants.LevelFailed)
            {
                MuteAudio(true);
                pauseDailogue.SetActive(false);
                foreach (var go in controls)
                {
                    go.SetActive(false);
                }
                pauseOnApplicationResume.SetActive(true);
                Time.timeScale = 0;
            }

        }
        yield return null;
    }

    private void MuteAudio(bool mute)
    {
        // Find all objects in the scene that have AudioSource components and stop their audio
        AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audioSource in audioSources)
        {
            audioSource.mute = mute;
            audioSource.enabled = !mute;
        }
    }
}
