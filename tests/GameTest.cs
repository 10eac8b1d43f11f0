using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from nothing: the main object of SPLASH, then the scene under test, driven by
// the start's own commands.
public abstract class GameTest : IDisposable
{
    protected List<string> log = new List<string>();

    static GameTest()
    {
        Scenes.register();
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception) throw new Exception(text);
        };
    }

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Screen.height = 1920;
        Application.logMessageReceived += record;
    }

    public void Dispose() { Application.logMessageReceived -= record; }

    void record(string text, string stack, LogType type) { log.Add(text); }

    protected static void run(params string[] commands)
    {
        foreach (string c in commands) Program.command(c);
    }

    protected static void open(string scene, Action builder = null)
    {
        if (builder != null) Engine.Register(scene, builder);
        Engine.Reset();
        Engine.Build("SPLASH");
        Engine.Run(1 / 60f);
        SceneManager.LoadScene(scene);
        Engine.Run(2 / 60f);
    }

    // A level of the given layout with an exit aside and the extra blocks, its hero started (a tap
    // returns the camera at once).
    protected static pHero play(string layout, params (Type kind, float x, float y, float z)[] blocks)
    {
        open("T", () =>
        {
            Scenes.level(2, (layout + ",,,E").Split(','));
            foreach (var b in blocks) Scenes.block(b.kind, GameObject.Find("level"), b.x, b.y, b.z);
        });
        run("tap");
        return pHero.HERO;
    }

    protected static void until(Func<bool> condition)
    {
        for (int i = 0; i < 900 && !condition(); i++) Engine.Run(1 / 60f);
        Assert.True(condition());
    }

    protected static string scene() { return SceneManager.GetActiveScene().name; }

    protected static T find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected int count(string line) { return log.Count(l => l == line); }
}
