/*
 * Runs one level of play. It reads the chosen level from PlayerPrefs, shows the opening cutscene
 * on level 1 or starts music otherwise, activates that level's child object, applies the saved
 * steering mode and counts down the time limit. Level-complete and level-failed events land here
 * while enabled; both freeze time, hide controls, silence audio except the level-end source and
 * report to Ads_Analytics. GameConstants holds static flags that outlive scene loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Playables;

public static class GameConstants
{
    private static int level = 1;
    /// <summary>
    /// Values of 10 or more are stored as 10, e.g. setting 12 yields 10; lower values, including
    /// zero or negatives, pass through unchanged.
    /// </summary>
    public static int Level
    {
        get { return level; }
        set
        {
            level = value;
            if (level >= 10)
            {
                level = 10;
            }
        }
    }

    private static bool paused;
    public static bool Paused
    {
        get { return paused; }
        set { paused = value; }
    }

    private static bool levelComplete;
    public static bool LevelComplete
    {
        get { return levelComplete; }
        set { levelComplete = value; }
    }
    private static bool levelFailed;
    public static bool LevelFailed
    {
        get { return levelFailed; }
        set { levelFailed = value; }
    }

}

public class GamePlayManager : MonoBehaviour
{
    public GameObject gameStartCutscene;
    public Transform levels;
    public GameObject[] controls;
    public GamePlayUIManager gpuic;
    public Transform[] vehiclePosition;
    public GameObject gameEndCamera;
    public Transform[] gameEndCameraPosition;
    public AudioClip levelCompleteSound, levelFailSound, bgMusic;

    public float[] levelTime;

    public GameObject[] fadingImage;

    private int level;
    private float timer;

    [HideInInspector]
    private Camera mainCamera;
    bool gameEnd;

    private void Awake()
    {
        // LevelNo is 1-based and indexes levelTime and the children of levels, so both need at
        // least that many entries.
        level = PlayerPrefs.GetInt("LevelNo");
        // For level 1, its child object is switched on only when the cutscene coroutine ends, not
        // in SetupLevel.
        if (level == 1)
        {
            gameStartCutscene.SetActive(true);
            SoundManager.Instance.StopMusic();
            StartCoroutine(nameof(DisableGameStartCutScene));
        }
        else
        {
            SoundManager.Instance.PlayMusic(bgMusic);
        }
        mainCamera = Camera.main;
       
    }
    void Start()
    {
        SetupLevel();
    }

    private void OnEnable()
    {
        // Subscribing in OnEnable and removing in OnDisable keeps the static events from calling
        // into this manager after it is disabled or destroyed.
        EventManager.OnLevelComplete += LevelComplete;
        EventManager.OnLevelFailed += LevelFail;
    }

    private void OnDisable()
    {
        EventManager.OnLevelComplete -= LevelComplete;
        EventManager.OnLevelFailed -= LevelFail;
    }

    private void LevelComplete()
    {
        gameEnd = true;
        Time.timeScale = 0;
        foreach (var go in controls)
        {
            go.SetActive(false);
        }
        gpuic.levelCompleteDialogue.SetActive(true);
        // Audio is silenced before the end sound plays, because StopAllAudio re-enables only the
        // level-end source.
        StopAllAudio();
        SoundManager.Instance.PlayLevelEndSound(levelCompleteSound);
        // Unlocks the next level only when the player just beat their highest unlocked one and it
        // is below 10: LevelNo 3 with LevelOpened 3 gives 4, while replaying level 2 leaves it at
        // 3.
        if (PlayerPrefs.GetInt("LevelNo") == PlayerPrefs.GetInt("LevelOpened") && PlayerPrefs.GetInt("LevelOpened") < 10)
        {
            PlayerPrefs.SetInt("LevelOpened", PlayerPrefs.GetInt("LevelOpened") + 1);
            Debug.Log("Level Opened: " + PlayerPrefs.GetInt("LevelOpened"));
        }
        Debug.Log("Level Played: " + PlayerPrefs.GetInt("LevelNo"));

        GameConstants.LevelComplete = true;
        Ads_Analytics.Instance.LevelCompleteAd_Analytics(level);
    }
    IEnumerator GameEnd()
    {
        yield return new WaitForSeconds(2);

        Time.timeScale = 0;
        gpuic.levelCompleteDialogue.SetActive(true);
        SoundManager.Instance.PlayLevelEndSound(levelCompleteSound);
        if (PlayerPrefs.GetInt("LevelNo") == PlayerPrefs.GetInt("LevelOpened") && PlayerPrefs.GetInt("LevelOpened") < 10)
        {
            PlayerPrefs.SetInt("LevelOpened", PlayerPrefs.GetInt("LevelOpened") + 1);
            Debug.Log("Level Opened: " + PlayerPrefs.GetInt("LevelOpened"));
        }
        Debug.Log("Level Played: " + PlayerPrefs.GetInt("LevelNo"));
        GetComponent<AudioSource>().mute = true;
        GameConstants.LevelComplete = true;
        Ads_Analytics.Instance.LevelCompleteAd_Analytics(level);
    }

    private void LevelFail()
    {
        gameEnd = true;
        Time.timeScale = 0;
        foreach (var go in controls)
        {
            go.SetActive(false);
        }
        gpuic.levelFailDialogue.SetActive(true);
        StopAllAudio();
        SoundManager.Instance.PlayLevelEndSound(levelFailSound);
        GameConstants.LevelFailed = true;
        Ads_Analytics.Instance.LevelFailAd_Analytics(level);
    }


    void SetupLevel()
    {
        timer = levelTime[level - 1];
        if (level != 1)
        {
            levels.GetChild(level - 1).gameObject.SetActive(true);
        }
        // Values 0, 1 and 2 select touch, tilt and wheel steering; any other value leaves the RCC
        // settings as they were.
        if (PlayerPrefs.GetInt("Controls") == 0)    //touch
        {
            RCC_Settings.Instance.useAccelerometerForSteering = false;
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
        }
        else if (PlayerPrefs.GetInt("Controls") == 1)   //tilt
        {
            RCC_Settings.Instance.useAccelerometerForSteering = true;
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
        }
        else if (PlayerPrefs.GetInt("Controls") == 2)   //stearing
        {
            RCC_Settings.Instance.useAccelerometerForSteering = false;
            RCC_Settings.Instance.useSteeringWheelForSteering = true;
        }
    }

    void Update()
    {
        // Time.deltaTime is 0 while timeScale is 0, so the countdown holds while paused or after
        // the level ends.
        timer -= Time.deltaTime;
        int minutes = Mathf.FloorToInt(timer / 60);
        // With 125.7 seconds left, minutes is 2 and seconds is 125 % 60 = 5, shown as "02:05".
        int seconds = (int)timer % 60;

        gpuic.timeText.text = string.Format("{0:D2}:{1:D2}", minutes, seconds);

        // gameEnd stops the fail from firing again each frame once the level has ended either way.
        if (timer <= 0 && !gameEnd)
        {
            timer = 0;
            LevelFail();
        }
    }

    private void StopAllAudio()
    {
        // Find all objects in the scene that have AudioSource components and stop their audio
        AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audioSource in audioSources)
        {
            audioSource.mute = true;
            audioSource.enabled = false;
        }
        SoundManager.Instance.levelEndSound.enabled = true;
    }

    IEnumerator DisableGameStartCutScene()
    {
        // Ends half a second before the timeline's full duration, then shows the level and stops
        // the director; one frame later it hides the fading images.
        yield return new WaitForSeconds((float)gameStartCutscene.GetComponent<PlayableDirector>().duration - 0.5f);
        levels.GetChild(level - 1).gameObject.SetActive(true);
        gameStartCutscene.GetComponent<PlayableDirector>().Stop();
        gameStartCutscene.SetActive(false);
        yield return new WaitForEndOfFrame();
        foreach (var item in fadingImage)
        {
            item.SetActive(false);
        }

    }

}
