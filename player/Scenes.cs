/*
 * The game's scenes, built in code as its Unity scenes would hold them: the helpers that make
 * objects and buttons, scene 0 (the splash, which keeps the sound manager and the ad services and
 * goes on to the menu) and scene 1 (the main menu, level selection and loading). Scene 2 is in
 * Gameplay.cs.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// LoadNow calls scenes[index] directly, so loading an index missing here throws
    /// KeyNotFoundException.
    /// </summary>
    public static void Register()
    {
        Engine.scenes[0] = Splash;
        Engine.scenes[1] = Menu;
        Engine.scenes[2] = Gameplay;
    }

    /// <summary>
    /// The parent is set before any deactivation, so the object's activeInHierarchy already follows
    /// its parent; SetActive(false) on a fresh object finds no behaviours to notify.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        if (!active)
        {
            go.SetActive(false);
        }
        return go;
    }

    /// <summary>
    /// The component is added after Make returns, so on an inactive object it sleeps until
    /// activation, and on an active one until the next frame.
    /// </summary>
    public static T Make<T>(string name, Transform parent = null, bool active = true, string tag = "Untagged") where T : Component, new()
    {
        return Make(name, parent, active, tag).AddComponent<T>();
    }

    /// <summary>
    /// A null call leaves the button with no listener, so clicking it does nothing.
    /// </summary>
    public static Button MakeButton(string name, Transform parent, UnityAction call)
    {
        var button = Make<Button>(name, parent);
        if (call != null)
        {
            button.onClick.AddListener(call);
        }
        return button;
    }

    /// <summary>Sets a field that the scene gives in the inspector, private ones included.</summary>
    public static void Set(object target, string field, object value)
    {
        // GetField returns null for a name the type does not declare, or for a private field
        // declared only in a base class, and SetValue then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// SoundManager and Ads_Analytics call DontDestroyOnLoad in Awake, which runs in the first
    /// frame before the end-of-frame load of scene 1, so both survive into the menu. The
    /// AudioListener is there for EnableAudioListener, which fetches it with GetComponent.
    /// </summary>
    private static void Splash()
    {
        var sound = Make<SoundManager>("SoundManager");
        var go = sound.gameObject;
        sound.music = go.AddComponent<AudioSource>();
        sound.levelEndSound = go.AddComponent<AudioSource>();
        sound.btnClick = go.AddComponent<AudioSource>();
        // Only the click and loop sources get clips here; music and the level-end sound get theirs
        // when played.
        sound.btnClick.clip = new AudioClip("click");
        sound.loop = go.AddComponent<AudioSource>();
        sound.loop.clip = new AudioClip("loop");
        go.AddComponent<AudioListener>();
        Make<Ads_Analytics>("Ads_Analytics");
        SceneManager.LoadScene(1);
    }

    private static void Menu()
    {
        var menu = Make<MainMenuController>("Menu");
        menu.bgMusic = new AudioClip("menu music");
        menu.mainPanel = Make("MainPanel", menu.transform);
        menu.settingsPanel = Make("SettingsPanel", menu.transform, false);
        menu.exitPanel = Make("ExitPanel", menu.transform, false);
        var privacy = Make("PrivacyPanel", menu.transform, false);
        var main = menu.mainPanel.transform;
        MakeButton("Play", main, menu.OnBtnPlay);
        MakeButton("Settings", main, menu.OnBtnSettings);
        MakeButton("Exit", main, menu.OnBtnExit);
        MakeButton("MoreApps", main, menu.OnBtnMoreApps);
        MakeButton("RateUs", main, menu.OnBtnRateUs);
        // The privacy panel is shown after OnBtnPrivacyPolicy returns, and hidden again by Agree
        // after OnBtnAgree.
        MakeButton("PrivacyPolicy", main, () => { menu.OnBtnPrivacyPolicy(); privacy.SetActive(true); });
        menu.removeAdsBtn = MakeButton("RemoveAds", main, null).gameObject;
        MakeButton("Back", menu.settingsPanel.transform, () => { menu.mainPanel.SetActive(true); menu.settingsPanel.SetActive(false); });
        MakeButton("Yes", menu.exitPanel.transform, menu.OnBtnYes);
        MakeButton("No", menu.exitPanel.transform, menu.OnBtnNo);
        MakeButton("Agree", privacy.transform, () => { menu.OnBtnAgree(); privacy.SetActive(false); });

        // Level selection and loading are root objects, not children of the menu, and both start
        // inactive.
        var selection = Make<LevelSelection>("LevelSelection", null, false);
        menu.levelSelectionPanel = selection.gameObject;
        selection.mainMenuPanel = menu.gameObject;
        selection.levels = Make("Levels", selection.transform).transform;
        foreach (int n in Enumerable.Range(1, 10))
        {
            // The foreach variable is new in each pass, so Level3 calls SelectLevel(3). Every
            // button starts not interactable, with a Lock child.
            var button = MakeButton("Level" + n, selection.levels, () => selection.SelectLevel(n));
            button.interactable = false;
            Make("Lock", button.transform);
        }
        MakeButton("Back", selection.transform, selection.OnBtnBack);

        var loading = Make<Loading>("Loading", null, false);
        selection.loading = loading.gameObject;
        loading.loadFillImage = Make<Image>("Fill", loading.transform);
        loading.loadFillImage.fillAmount = 0;
        loading.loadingCircle = Make("Circle", loading.transform).transform;
    }
}
