using UnityEngine;
using Xunit;

public class WelcomeTests
{
    [Fact]
    public void MenuLoadsTheGameAndPlayStartsTheRun()
    {
        GameRun run = new GameRun("DodoMenu");
        run.Do("wait 1");
        string printed = run.Printed();
        Assert.Contains("LoadingPanel: shown", printed);
        Assert.Contains("TitlePanel: shown", printed);
        Assert.Equal("DodoMenu", EngineHost.SceneName);

        run.Do("click Play", "wait 2");
        Assert.Equal("DodoGame", EngineHost.SceneName);
        run.UntilInGame();
        Assert.Contains("State: InGame", run.Printed());
    }
}
