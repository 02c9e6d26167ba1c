/*
 * What every test shares: the game started afresh by the player's own start, driven by the
 * player's commands, with what it logs kept to be read. The engine's state is static, so the
 * tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class PlayTest
{
    private StringWriter log;

    protected PlayTest()
    {
        Boot();
    }

    /// <summary>Starts the game afresh, as on a new device, with the given PlayerPrefs.</summary>
    protected void Boot(params (string key, int value)[] prefs)
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        GameConstants.Paused = false;
        foreach (var pref in prefs)
        {
            PlayerPrefs.SetInt(pref.key, pref.value);
        }
        log = new StringWriter();
        Console.SetOut(log);
        Player.Start();
    }

    protected static void Play(params string[] commands)
    {
        foreach (var command in commands)
        {
            Player.Command(command);
        }
    }

    /// <summary>From the menu into a level, past its cutscene and its objective.</summary>
    protected void StartLevel(int level, int opened = 10)
    {
        Boot(("LevelOpened", opened));
        Play("click Play", "click Level" + level, "wait 4", "click Ok");
    }

    protected int Logged(string line) => log.ToString().Split(Environment.NewLine).Count(l => l == line);

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static Vector3 Angles(string name) => GameObject.Find(name).transform.localEulerAngles;
}
