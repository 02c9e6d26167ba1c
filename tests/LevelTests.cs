/*
 * Jobs 5-10: a level's start, countdown, completion, failure, pause and what follows it, played
 * through the player's gameplay scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit builds a new instance for every test, so the PlayTest constructor boots a fresh game each
/// time; tests that need other PlayerPrefs call Boot or StartLevel, which start over again.
/// </summary>
public class LevelTests : PlayTest
{
    [Fact]
    public void LevelOneShowsItsCutsceneThenTheLevelWithoutFade()
    {
        // By 1.5 seconds the one-second loading is over, so the cutscene and its fade are up while
        // the level is not; 2.5 more seconds, 4 in all, the same wait StartLevel uses, ends the
        // cutscene.
        Play("click Play", "click Level1", "wait 1.5");
        Assert.True(Shown("Cutscene"));
        Assert.False(Shown("Level1"));
        Assert.True(Shown("Fade"));
        Play("wait 2.5");
        Assert.False(Shown("Cutscene"));
        Assert.True(Shown("Level1"));
        Assert.False(Shown("Fade"));
    }

    [Fact]
    public void OtherLevelsPlayMusicApplySteeringAndShowTheObjective()
    {
        // Controls 1 turns on tilt steering, 2 turns on the wheel and 0 turns on neither; each
        // pass boots afresh, so nothing carries over from the pass before.
        foreach (var (controls, tilt, wheel) in new[] { (1, true, false), (2, false, true), (0, false, false) })
        {
            Boot(("LevelOpened", 10), ("Controls", controls));
            Play("click Play", "click Level2", "wait 2");
            Assert.Equal((tilt, wheel), (RCC_Settings.Instance.useAccelerometerForSteering, RCC_Settings.Instance.useSteeringWheelForSteering));
        }
        // From here on the checks read the game left by the last pass, the one with Controls 0.
        Assert.Equal("gameplay music", SoundManager.Instance.music.clip.name);
        Assert.True(Shown("Level2"));
        Assert.Equal("Fill the truck and park in the bay.", Get<Text>("ObjectiveText").text);
        // The driving controls stay hidden until the objective is dismissed with Ok.
        Assert.False(Shown("DrivingControls"));
        Play("click Ok");
        Assert.True(Shown("DrivingControls") && Shown("CameraButton"));
        Assert.False(Shown("Hint"));
    }

    [Fact]
    public void CountdownShowsWhatIsLeftAndFailsOnceAtZero()
    {
        StartLevel(2);
        // The clock shows the time left as minutes and seconds: 107 seconds here, and 46 seconds
        // later 107 - 46 = 61, which shows as 01:01.
        Assert.Equal("01:47", Get<Text>("Time").text);
        Play("wait 46");
        Assert.Equal("01:01", Get<Text>("Time").text);
        // 61 seconds reach zero, and the extra 5 check that the clock stays at 00:00 and that the
        // fail is logged once, not again on every later frame.
        Play("wait 61", "wait 5");
        Assert.Equal("00:00", Get<Text>("Time").text);
        Assert.True(Shown("LevelFail"));
        Assert.Equal(1, Logged("Ads_Analytics.LevelFailAd_Analytics level 2"));
    }

    [Fact]
    public void LevelCompleteFreezesSilencesAndUnlocksTheNextLevel()
    {
        // With LevelOpened at 1, finishing level 1 must raise it to 2; the 5 seconds cover the end
        // camera that follows the third rock.
        StartLevel(1, 1);
        Play("enter Rock1 Truck", "enter Rock2 Truck", "enter Rock3 Truck", "wait 5");
        Assert.True(Shown("LevelComplete"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Shown("DrivingControls") || Shown("CameraButton") || Shown("ExcavatorControls"));
        Assert.False(SoundManager.Instance.music.enabled);
        Assert.True(SoundManager.Instance.levelEndSound.isPlaying);
        Assert.Equal("level complete", SoundManager.Instance.levelEndSound.clip.name);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelOpened"));
    }

    [Theory]
    [InlineData(2, 3, 3)]
    [InlineData(10, 10, 10)]
    public void LevelCompleteUnlocksOnlyFromTheHighestAndNeverPastTen(int level, int opened, int after)
    {
        StartLevel(level, opened);
        // Both ends must sit in the bay for about two seconds, so 2.1 seconds is just enough to
        // complete.
        Play("enter Front BayFront", "enter Back BayBack", "wait 2.1");
        Assert.True(Shown("LevelComplete"));
        Assert.Equal(after, PlayerPrefs.GetInt("LevelOpened"));
    }

    [Fact]
    public void WaterFailsTheLevel()
    {
        StartLevel(3, 3);
        Play("enter Car Water");
        Assert.True(Shown("LevelFail"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Shown("DrivingControls"));
        Assert.Equal("level failed", SoundManager.Instance.levelEndSound.clip.name);
        // A failed level leaves LevelOpened unchanged.
        Assert.Equal(3, PlayerPrefs.GetInt("LevelOpened"));
    }

    [Fact]
    public void PauseResumeAndThePromptAfterTheBackground()
    {
        StartLevel(2);
        // The panel is held as a reference so that its activeSelf can be read while it is hidden
        // as well as while it is shown.
        var pause = Object.FindObjectOfType<GamePlayUIManager>().pauseDailogue;
        Play("click Pause");
        Assert.True(pause.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // Pausing also silences the game by turning off the SoundManager's AudioListener.
        Assert.False(SoundManager.Instance.GetComponent<AudioListener>().enabled);
        Play("click Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("DrivingControls"));
        Assert.False(pause.activeSelf || Shown("Hint"));
        // Going to the background and back simulates the app being paused, and the prompt freezes
        // time until Resume.
        Play("background", "foreground");
        Assert.True(Shown("ResumePrompt"));
        Assert.Equal(0, Time.timeScale);
        Play("click Resume");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NoResumePromptInTheFirstSecondsNorAfterTheEnd()
    {
        Boot(("LevelOpened", 2));
        // Boot is used instead of StartLevel so the trip to the background falls 1.2 seconds after
        // the click, while the level has only just loaded.
        Play("click Play", "click Level2", "wait 1.2", "background", "foreground");
        Assert.False(Shown("ResumePrompt"));
        Play("wait 1", "click Ok", "enter Car Water", "background", "foreground");
        Assert.False(Shown("ResumePrompt"));
        // Each of the two trips to the background logs the pause ad once, even though no prompt
        // follows either of them.
        Assert.Equal(2, Logged("Ads_Analytics.OnApplicationPauseAd"));
    }

    [Fact]
    public void AfterALevelNextRestartMainMenuAndContinue()
    {
        StartLevel(2);
        // Continue after a fail reloads the same level, back at its objective and running at
        // normal speed.
        Play("enter Car Water", "click Continue", "wait 1");
        Assert.True(Shown("Level2") && Shown("Objective"));
        Assert.Equal(1, Time.timeScale);
        Play("click Ok", "enter Front BayFront", "enter Back BayBack", "wait 2.1", "click Restart", "wait 0.1");
        Assert.True(Shown("Level2") && Shown("Objective"));
        Assert.Equal(1, Logged("Ads_Analytics.LevelCompleteRestart_Analytics level 2"));
        // NextLevel stores the following level number and loads it.
        Play("wait 1", "click Ok", "enter Front BayFront", "enter Back BayBack", "wait 2.1", "click NextLevel", "wait 1");
        Assert.Equal(3, PlayerPrefs.GetInt("LevelNo"));
        Assert.True(Shown("Level3"));
        Play("click Ok", "enter Car Water", "click MainMenu", "wait 1");
        Assert.True(Shown("Menu"));
        Assert.Equal(1, Logged("Ads_Analytics.LevelFailQuit_Analytics level 3"));
    }

    [Fact]
    public void NextLevelAfterLevelTenGoesBackToTheStart()
    {
        StartLevel(10);
        Play("enter Front BayFront", "enter Back BayBack", "wait 2.1", "click NextLevel", "wait 1");
        // After level 10, NextLevel returns to the menu instead, leaves LevelNo at 10 and restores
        // normal time.
        Assert.True(Shown("Menu"));
        Assert.Equal(10, PlayerPrefs.GetInt("LevelNo"));
        Assert.Equal(1, Time.timeScale);
    }
}
