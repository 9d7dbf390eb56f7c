using System;
using System.IO;
using TELVOVIO.Engine;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs a scene of the example as its host does: typed commands, frames, the printed screen changes.
public class GameRun
{
    public readonly StringWriter Output = new StringWriter();
    public readonly ExampleHost Host;

    public GameRun(string scene = "DodoGame", int seed = 1)
    {
        EngineHost.PrefsPath = Path.Combine(Path.GetTempPath(), "dodo-tests-prefs-" + Environment.ProcessId + ".txt");
        File.Delete(EngineHost.PrefsPath);
        Host = new ExampleHost(Output);
        UnityEngine.Random.seed = seed;
        Host.Start(scene);
    }

    public DodoGameManager Manager { get { return DodoGameManager.instance; } }
    public DodoGameplayBehaviour Player { get { return Manager._Player; } }
    public DodoGameBlockManager Blocks { get { return DodoGameBlockManager.instance; } }

    public GameRun Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.True(Host.Do(command), command);
        }
        return this;
    }

    // Lines printed since the last call.
    private int _Read;
    public string Printed()
    {
        string all = Output.ToString();
        string news = all.Substring(_Read);
        _Read = all.Length;
        return news;
    }

    // Ends the tutorial with a tap and waits through the HUD intro and the countdown.
    public GameRun UntilInGame()
    {
        Do("wait 2", "tap 640 400");
        Assert.True(Until(() => Manager.isInGame, 10f));
        return this;
    }

    // Runs frames until the condition holds, at most the given seconds.
    public bool Until(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 60f && !condition(); ++i)
        {
            Host.Do("wait 0.0166");
        }
        return condition();
    }
}
