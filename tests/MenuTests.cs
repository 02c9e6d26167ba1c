/*
 * Jobs 1-4: the start and the main menu, its panels, level selection and loading, played through
 * the player's splash and menu scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test starts in the menu that the constructor's Boot leaves, with no PlayerPrefs set unless
/// the test boots again.
/// </summary>
public class MenuTests : PlayTest
{
    [Fact]
    public void StartPlaysMusicLoadsAdsAndReportsAPausedReturnOnce()
    {
        // No command has run yet, so this checks only what the start itself does, and each start
        // line must be logged exactly once.
        Assert.Equal("menu music", SoundManager.Instance.music.clip.name);
        Assert.True(SoundManager.Instance.music.isPlaying);
        Assert.Equal(1, Logged("Ads_Analytics.LoadMainSceneAds"));
        Assert.Equal(1, Logged("Ads_Analytics.MainMenuScreen"));
        // With no RemoveAds key stored, the button to buy it is shown.
        Assert.True(Shown("RemoveAds"));

        StartLevel(1);
        // The game returns to the menu twice, once from the pause panel and once from the fail
        // panel, yet the menu ad line for level 1 is logged only once.
        Play("click Pause", "click MainMenu", "wait 1", "click Play", "click Level1", "wait 4", "enter Car Water", "click MainMenu", "wait 1");
        Assert.True(Shown("Menu"));
        Assert.Equal(1, Logged("Ads_Analytics.MainMenuAd_Analytics level 1"));
    }

    [Fact]
    public void RemoveAdsButtonHidesOncePaid()
    {
        // Boot stores the key with SetInt, which puts it straight into memory.
        Boot(("RemoveAds", 1));
        Assert.True(Shown("Play"));
        Assert.False(Shown("RemoveAds"));
    }

    [Fact]
    public void PanelsSwitchAndEscapeOpensTheExitPanelOnce()
    {
        Play("click Settings");
        Assert.True(Shown("SettingsPanel"));
        Assert.False(Shown("MainPanel"));
        // The second Escape finds the exit panel already open, so the exit ad is logged once.
        Play("click Back", "key Escape", "key Escape");
        Assert.True(Shown("ExitPanel"));
        Assert.Equal(1, Logged("Ads_Analytics.AppExitAd_Analytics"));
        Play("click No");
        Assert.True(Shown("MainPanel"));
        Assert.False(Shown("ExitPanel"));
        Assert.Equal(1, Logged("Ads_Analytics.ExitNoBtn_Analytics"));

        // Each button is pressed once, and only the privacy policy hides the banner, which Agree
        // shows again.
        Play("click MoreApps", "click RateUs", "click PrivacyPolicy");
        Assert.Equal(1, Logged("Application.OpenURL: https://play.google.com/store/apps/developer?id=ZenneBex+Apps"));
        Assert.Equal(1, Logged("Application.OpenURL: https://play.google.com/store/apps/details?id=com.mm.zoo.craft.construction.sim"));
        Assert.Equal(1, Logged("Ads_Analytics.HideBanner"));
        Assert.True(Shown("PrivacyPanel"));
        Play("click Agree");
        Assert.Equal(1, Logged("Ads_Analytics.ShowBanner"));
        Assert.False(Shown("PrivacyPanel"));

        Play("click Exit", "click Yes");
        Assert.True(Application.hasQuit);
        Assert.Equal(1, Logged("Ads_Analytics.ExitYesBtn_Analytics"));
    }

    [Fact]
    public void LevelSelectionUnlocksUpToLevelOpenedAndStoresThePick()
    {
        // With LevelOpened at 3, levels up to 3 can be clicked; a button's first child is its
        // lock, active only on locked levels.
        Boot(("LevelOpened", 3));
        Play("click Play", "click Back");
        Assert.True(Shown("Menu"));
        Assert.False(Shown("LevelSelection"));
        Play("click Play");
        Assert.True(Get<Button>("Level3").interactable);
        Assert.False(Get<Button>("Level3").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Get<Button>("Level4").interactable);
        Assert.True(Get<Button>("Level4").transform.GetChild(0).gameObject.activeSelf);

        // A locked level only logs that it is not interactable and does not start loading.
        Play("click Level4");
        Assert.Equal(1, Logged("Level4 is not interactable"));
        Assert.False(Shown("Loading"));
        Play("click Level3");
        Assert.Equal(3, PlayerPrefs.GetInt("LevelNo"));
        Assert.True(Shown("Loading"));
    }

    [Fact]
    public void LoadingWaitsASecondThenLoadsGameplayWithTheBarRising()
    {
        // During the first second the bar stays at 0; at 1.04 seconds it is partway and the circle
        // has turned; by 1.14 seconds gameplay has replaced the menu.
        Play("click Play", "click Level1", "wait 0.9");
        Assert.Equal(0, Get<Image>("Fill").fillAmount);
        Play("wait 0.14");
        Assert.InRange(Get<Image>("Fill").fillAmount, 0.1f, 0.9f);
        Assert.NotEqual(0, Angles("Circle").z);
        Assert.False(Shown("GamePlayManager"));
        Play("wait 0.1");
        Assert.True(Shown("GamePlayManager"));
        Assert.False(Shown("Menu"));
    }

    [Fact]
    public void UnknownCommandIsAnsweredAndPlayGoesOn()
    {
        // An unknown command and a missing button are each reported once, and the commands after
        // them still run.
        Play("jump high", "click Nowhere", "click Settings");
        Assert.Equal(1, Logged("unknown command: jump high"));
        Assert.Equal(1, Logged("no active button Nowhere"));
        Assert.True(Shown("SettingsPanel"));
    }
}
