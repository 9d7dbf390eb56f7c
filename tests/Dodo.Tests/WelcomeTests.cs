using UnityEngine;
using Xunit;

public class WelcomeTests
{
    [Fact]
    public void MenuLoadsTheGameAndPlayStartsTheRun()
    {
        GameRun run = new GameRun("DodoMenu");
        run.Do("wait 3");
        string printed = run.Printed();
        Assert.Contains("LoadingPanel: shown", printed);
        Assert.True(printed.IndexOf("Loading: 67%") < printed.IndexOf("TitlePanel: shown"), printed);
        // The level waits, loaded, until Play.
        Assert.Equal("DodoMenu", EngineHost.SceneName);

        // Play hands the load to the transition, which lets it through at the end of its fade.
        run.Do("click Play", "wait 0.2");
        Assert.Equal("DodoMenu", EngineHost.SceneName);
        run.Do("wait 1");
        Assert.Equal("DodoGame", EngineHost.SceneName);
        run.UntilInGame();
        Assert.Contains("State: InGame", run.Printed());
    }
}
