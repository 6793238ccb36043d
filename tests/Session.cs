// A fresh data folder and a scene loaded through the player's builder, driven by the player's commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Session
{
    public readonly string Data = Path.Combine(Path.GetTempPath(), "farmgame-test-" + Guid.NewGuid().ToString("N"));

    /// <summary>Sets the data folder up (prepare may write PlayerPrefs or copy a database first), then loads the scene.</summary>
    public Session(int scene, Action<Session> prepare = null, bool offline = false)
    {
        Game.Setup(Data, null, offline);
        prepare?.Invoke(this);
        PlayerPrefs.Save();
        Engine.LoadScene(scene);
        Engine.Frame();
    }

    public string Do(string command) { return Commands.Execute(command); }
    public GameObject Find(string path) { return Engine.Find(path); }

    /// <summary>Runs frames until the condition holds, at most the given seconds; returns whether it held.</summary>
    public bool RunUntil(Func<bool> condition, double seconds)
    {
        var watch = System.Diagnostics.Stopwatch.StartNew();
        while (!condition())
        {
            if (watch.Elapsed.TotalSeconds > seconds) return false;
            Engine.Run(0.02);
        }
        return true;
    }
}
