/*
 * Shows the level buttons, unlocks those up to the saved LevelOpened count, and stores the chosen
 * level in LevelNo before showing the loading object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{
    public Transform levels;
    public Image highlight;
    public GameObject loading;
    public AudioClip bgMusic;
    public GameObject mainMenuPanel;
    private int levelOpened;
    void OnEnable()
    {
        // LevelNo is reset to 1 each time the panel is shown, before any level is picked.
        PlayerPrefs.SetInt("LevelNo", 1);
        Ads_Analytics.Instance.LevelSelectionAd_Analytics();
    }
    void Start()
    {
        if (!PlayerPrefs.HasKey("LevelOpened"))
        {
            PlayerPrefs.SetInt("LevelOpened", 1);
        }
        if (!PlayerPrefs.HasKey("LevelNo"))
        {
            PlayerPrefs.SetInt("LevelNo", 1);
        }
        levelOpened = PlayerPrefs.GetInt("LevelOpened");
        Debug.Log("opened: " + levelOpened);
        // Makes the first LevelOpened buttons clickable and hides each one's first child; e.g.
        // LevelOpened 3 unlocks children 0 to 2, so levels needs at least that many children.
        for (int i = 0; i < levelOpened; i++)
        {
            levels.GetChild(i).GetComponent<Button>().interactable = true;
            levels.GetChild(i).GetChild(0).gameObject.SetActive(false);
        }
    }

    public void SelectLevel(int level)
    {
        SoundManager.Instance.PlayBtnClickSound();
        PlayerPrefs.SetInt("LevelNo", level);
        OnBtnSelect();
    }


    public void OnBtnSelect()
    {
        loading.SetActive(true);
    }

    public void OnBtnBack()
    {
        SoundManager.Instance.PlayBtnClickSound();
        mainMenuPanel.SetActive(true);
        this.gameObject.SetActive(false);
    }
}
