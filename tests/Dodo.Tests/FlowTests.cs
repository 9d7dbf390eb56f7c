/*
 * Drives whole runs through their flow outside the play itself: the opening cover and tutorial,
 * pause and resume by button, back key or backgrounding, the boosters chosen in the menu, the
 * game-over tally, leaving to the menu or quitting, and the help pop-ups. Play starts from the
 * menu with boosters selected, Die forces the final hit, and InOrder checks that printed UI lines
 * appear as whole lines in a given order. Some tests carry state across scenes through
 * AccountManager and ObscuredPrefs, which is what the record and help checks rely on.
 */
using System.Globalization;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using TELVOVIO.Engine;
using UnityEngine;
using Xunit;

// The run's flow around the play: start, pause, boosters, game over, restart and quit, help.
public class FlowTests
{
    // A run started from the menu, with the boosters chosen there.
    private static GameRun Play(params string[] boosters)
    {
        GameRun run = new GameRun("DodoMenu");
        foreach (string booster in boosters)
        {
            // Boosters have to be selected before "click Play" for the run to start with them.
            BoosterManager.Instance.Select(booster);
        }
        return run.Do("wait 1", "click Play", "wait 1").UntilInGame();
    }

    // The last life lost to an enemy: the dodo falls, crawls, and the end screen comes.
    private static void Die(GameRun run)
    {
        // Bonuses and boost bonuses are turned off, and life is set to 1, before the one hit that
        // is meant to end the run.
        run.Manager.DeactivateBonus();
        run.Manager.DeactivateBoostBonus();
        run.Player.Life = 1;
        run.Player.PlayerGotHit();
        Assert.True(run.Until(() => run.Manager._HUD._GameOverPanel.activeSelf, 5f));
    }

    private static string Thousands(int n)
    {
        // "#,0" with the invariant culture groups thousands with commas, so 1500 becomes "1,500".
        return n.ToString("#,0", CultureInfo.InvariantCulture);
    }

    private static void InOrder(string printed, params string[] lines)
    {
        int at = 0;
        foreach (string line in lines)
        {
            // Adding "\n" on both sides matches only whole lines, and searching from the previous
            // match's index makes each line come after the one before it.
            at = ("\n" + printed).IndexOf("\n" + line + "\n", at);
            Assert.True(at >= 0, line + " missing or out of order in:\n" + printed);
        }
    }

    [Fact]
    public void RunStartsThroughCoverTutorialHudIntroAndCountdown()
    {
        GameRun run = new GameRun();
        Assert.Equal(Color.white, GraphicsUtilities.CoverColor);
        run.Do("wait 1.1");
        // The cover starts fully white, is partly faded at 1.1 s and fully clear by 2.1 s.
        Assert.InRange(GraphicsUtilities.CoverColor.a, 0.01f, 0.99f);
        run.Do("wait 1");
        Assert.Equal(0f, GraphicsUtilities.CoverColor.a);

        // The tutorial holds everything until a tap.
        Vector3 track = run.Blocks.CurrentBlock.transform.position;
        // Ten seconds on the tutorial leave the state at Pause, the track where it was and the
        // pause button disabled.
        run.Do("wait 10");
        Assert.Equal(DodoGameManager.GameState.Pause, run.Manager.State);
        Assert.Equal(track, run.Blocks.CurrentBlock.transform.position);
        Assert.False(run.Manager._HUD._PauseButton.GetComponent<UIButton>().isEnabled);

        run.Do("tap 640 400");
        Assert.True(run.Until(() => run.Manager.isInGame, 10f));
        string printed = run.Printed();
        Assert.Contains("Feathers: 3", printed);
        InOrder(printed, "Tutorial: shown", "Tutorial: hidden", "HUDPanel: shown", "Lives: 2", "Countdown3: shown", "Countdown2: shown", "Countdown1: shown", "PauseButton: enabled", "Countdown1: hidden", "State: InGame");
    }

    [Fact]
    public void GameOverTalliesTheScoreAndValidateHandsItOnToTheMenu()
    {
        GameRun run = new GameRun().UntilInGame().Do("wait 3");
        // Thirty kills are added before dying; the tally shows them as "30", then as "1,500"
        // points.
        run.Manager._Score.AddEnemyKilled(30);
        Die(run);
        Assert.Equal(DodoGameManager.GameState.GameOver, run.Manager.State);
        Assert.True(run.Until(() => run.Manager._HUD._GameOverValidateButton.activeSelf, 20f));
        DodoGameScore score = run.Manager._Score;
        Assert.True(score.EggCounter > 0 && score.DistanceTraveled > 0);
        // The tally shows each count, then the total, then the per-item scores, then the record
        // line, and only then the Validate button.
        InOrder(run.Printed(), "GameOverPanel: shown", "GameOverEggs: " + score.EggCounter, "GameOverDistance: " + (int)score.DistanceTraveled,
            "GameOverEnemies: 30", "GameOverTotal: " + Thousands(score.GetFinalScore()), "GameOverEggs: " + score.GetEggScore(),
            "GameOverEnemies: 1,500", "NewRecord: New record!", "Validate: shown");

        run.Do("click Validate", "wait 1");
        Assert.Equal("DodoMenu", EngineHost.SceneName);
        // Validating stores the final score as the account's best.
        Assert.Equal(score.GetFinalScore(), AccountManager.Instance.userAccount.bestScore);
    }

    [Fact]
    public void ATapSkipsTheTallyAndABeatenScoreShowsTheBest()
    {
        GameRun run = new GameRun("DodoMenu");
        // The best score is set before the run, so this run's score stays below it.
        AccountManager.Instance.userAccount.bestScore = 123456;
        run.Do("wait 1", "click Play", "wait 1").UntilInGame();
        Die(run);
        run.Do("wait 1");
        Assert.False(run.Manager._HUD._GameOverValidateButton.activeSelf);
        // One tap during the tally shows Validate at once, and the final total still gets printed.
        run.Do("tap 640 400");
        Assert.True(run.Manager._HUD._GameOverValidateButton.activeSelf);
        string printed = run.Printed();
        Assert.Contains("GameOverTotal: " + Thousands(run.Manager._Score.GetFinalScore()), printed);
        Assert.Contains("NotNewRecord: Best score: 123,456", printed);
        Assert.DoesNotContain("Trophy: shown", printed);

        run.Do("click Validate", "wait 1");
        Assert.Equal("DodoMenu", EngineHost.SceneName);
        // An unbeaten score leaves the stored best unchanged.
        Assert.Equal(123456, AccountManager.Instance.userAccount.bestScore);
    }

    [Fact]
    public void PauseFreezesTheRunAndResumeGoesOn()
    {
        GameRun run = new GameRun().UntilInGame();
        // Waits until an enemy exists, so that enemy's movement and animation can be checked while
        // paused.
        Assert.True(run.Until(() => Object.FindObjectsOfType<DodoEnemyBehaviour>().Length > 0, 60f));
        // Not while invincible after a hit: its end re-enables the collider, and landing plays the run effect.
        Assert.True(run.Until(() => run.Player._TerrainCollider.enabled, 5f));
        // The looping sounds playing before the pause are recorded so that the test can check they
        // play again after resume.
        AudioSource[] loops = Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying && s.loop).ToArray();
        Assert.NotEmpty(loops);
        run.Do("click Pause");
        DodoEnemyBehaviour enemy = Object.FindObjectsOfType<DodoEnemyBehaviour>()[0];
        Vector3 at = enemy.transform.position;
        float distance = run.Manager._Score.DistanceTraveled;
        run.Do("wait 2");
        Assert.Equal(DodoGameManager.GameState.Pause, run.Manager.State);
        Assert.True(PopupPause.isOpen);
        // While paused, distance, enemy position, animators, sounds and particles are all frozen.
        Assert.Equal(distance, run.Manager._Score.DistanceTraveled);
        Assert.Equal(at, enemy.transform.position);
        Assert.False(run.Player._Animator.enabled || enemy._Render.GetComponent<Animator>().enabled);
        Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying);
        Assert.DoesNotContain(Object.FindObjectsOfType<ParticleSystem>(), p => p.isPlaying);

        run.Do("click Resume", "wait 1");
        Assert.True(run.Manager.isInGame && run.Player._Animator.enabled);
        Assert.True(run.Manager._Score.DistanceTraveled > distance);
        Assert.All(loops, s => Assert.True(s.isPlaying, s.name));
    }

    [Fact]
    public void BackKeyPausesAndResumes()
    {
        GameRun run = new GameRun().UntilInGame();
        run.Do("key Escape");
        Assert.True(run.Manager.isInPause && PopupPause.isOpen);
        run.Do("key Escape");
        Assert.True(run.Manager.isInGame && !PopupPause.isOpen);
    }

    [Fact]
    public void BackgroundPausesOnceAndNotOverTheTutorial()
    {
        // Backgrounding while the tutorial is up opens no pause popup.
        GameRun run = new GameRun().Do("wait 2.5", "background", "foreground");
        Assert.False(PopupPause.isOpen);
        Assert.True(TutorialScreenActions.isTutorialShowing);
        run.UntilInGame();

        // Two background/foreground cycles leave one pause with the popup open, and one Resume is
        // enough to continue.
        run.Do("background", "foreground", "background", "foreground", "wait 1");
        Assert.True(run.Manager.isInPause && PopupPause.isOpen);
        run.Do("click Resume");
        Assert.True(run.Manager.isInGame);
    }

    [Fact]
    public void BoosterShopClosesUnboughtAndTheRunGoesOn()
    {
        GameRun run = new GameRun().UntilInGame();
        int life = run.Player.Life;
        // Opening the booster shop neither pauses the run nor changes lives, and distance keeps
        // growing until the app goes to the background.
        run.Do("click BoosterShop");
        Assert.True(run.Manager.isInGame);
        Assert.True(run.Manager._HUD._PauseButton.GetComponent<UIButton>().isEnabled);
        Assert.Equal(life, run.Player.Life);
        float distance = run.Manager._Score.DistanceTraveled;
        run.Do("wait 1", "background");
        Assert.True(run.Manager._Score.DistanceTraveled > distance);
        Assert.True(run.Manager.isInPause);
    }

    [Fact]
    public void JumpAndLifeBoostersGiveUnlimitedJumpsAndShowTheirHelp()
    {
        GameRun run = Play("Jump", "Life");
        string printed = run.Printed();
        Assert.Contains("GoldFeatherSprite: shown", printed);
        Assert.Contains("JumpsHelpLabel: Double tap to jump! Your booster gives you unlimited jumps.", printed);
        Assert.Contains("LivesHelpLabel: Your booster gives you extra lives!", printed);

        // Two taps make a double-tap jump; with the Jump booster another jump still succeeds and
        // the counter reads 3.
        run.Do("tap 640 400", "tap 640 400", "wait 0.3");
        Assert.True(run.Player.PlayerJump());
        Assert.Equal(3, run.Player.JumpCounter);
    }

    [Fact]
    public void EggBoosterWidensEggPickupAndShowsItsEffect()
    {
        GameRun run = Play("Egg");
        DodoEggItem[] eggs = Object.FindObjectsOfType<DodoEggItem>();
        Assert.NotEmpty(eggs);
        Assert.All(eggs, egg => Assert.True(egg._BoosterEgg));
        // Every egg's pickup sphere uses the booster's m_EggsPickupRadius.
        Assert.All(eggs, egg => Assert.Equal(run.Manager._BoosterParams.m_EggsPickupRadius, egg.GetComponent<SphereCollider>().radius));
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name.StartsWith("Dodo_BoosterEgg") && p.isPlaying);
    }

    [Fact]
    public void FruitBoostersShootTheWholeRun()
    {
        GameRun run = Play("Grenade", "WaterMelon");
        Assert.True(run.Manager.GrenadeBonusActivated && run.Manager.WatermelonBonusActivated);
        // Both fruit bonuses are still on after 10 s, and watermelon bullets are present in the
        // scene.
        run.Do("wait 10");
        Assert.True(run.Manager.GrenadeBonusActivated && run.Manager.WatermelonBonusActivated);
        Assert.Contains(Object.FindObjectsOfType<DodoBullet>(), b => b.name.StartsWith("WatermelonBullet"));
    }

    [Fact]
    public void QuitOpensTheOtherAppAndRestartGoesBackToTheMenu()
    {
        GameRun run = new GameRun().UntilInGame();
        Die(run);
        run.Do("click Quit");
        Assert.True(EngineHost.QuitRequested);
        // Restart loads DodoGame first, then reaches DodoMenu within 2 s.
        run.Do("click Restart");
        Assert.Equal("DodoGame", EngineHost.SceneName);
        Assert.True(run.Until(() => EngineHost.SceneName == "DodoMenu", 2f));
    }

    [Fact]
    public void HelpPopUpsShowOncePerPlayer()
    {
        GameRun run = new GameRun().UntilInGame();
        Assert.Contains("JumpsHelpLabel: Double tap to jump! Each jump uses a feather.", run.Printed());
        Die(run);
        // The first run's help clears the stored "localDodoInGameHelp" flag.
        Assert.False(ObscuredPrefs.GetBool("localDodoInGameHelp", true));

        run.Do("click Restart", "wait 2", "click Play", "wait 1").UntilInGame().Do("wait 3");
        Assert.DoesNotContain("JumpsHelp: shown", run.Printed());

        Die(run);
        // With another gamerID the jump help shows again, so the once-only rule applies per
        // player.
        AccountManager.Instance.userAccount.gamerID = "other";
        run.Do("click Restart", "wait 2", "click Play", "wait 1").UntilInGame();
        Assert.Contains("JumpsHelp: shown", run.Printed());
    }

    [Fact]
    public void LivesHelpShowsAtTheFirstLifePickedUpOnly()
    {
        GameRun run = new GameRun().UntilInGame();
        run.Do("wait 6");
        // Called for its effect only, before the pickups whose output is checked afterwards.
        run.Printed();
        for (int i = 0; i < 2; ++i)
        {
            // A life taken, then time for its help to close.
            Assert.True(run.Until(() => run.Player._TerrainCollider.enabled, 5f));
            // A Life pickup is taken from the pool and placed on the dodo. Six seconds later it
            // must be inactive, which means it was picked up.
            GameObject life = ObjectPool.Instance.GetObjectForType("Life");
            life.transform.position = run.Player.transform.position;
            run.Do("wait 6");
            Assert.False(life.activeSelf);
        }
        string printed = run.Printed();
        // Two lives were picked up, yet "LivesHelp: shown" appears exactly once.
        Assert.Single(printed.Split('\n'), line => line == "LivesHelp: shown");
        Assert.Contains("LivesHelpLabel: Watch your lives! Each hit costs one.", printed);
    }

    [Fact]
    public void ShortHelpFillsEveryLabelFromLocalization()
    {
        GameRun run = new GameRun("DodoShortHelp").Do("wait 0.1");
        string[] labels = run.Printed().Split('\n').Where(line => line.StartsWith("Section")).ToArray();
        // All 15 section labels are filled in, and none still holds the raw "DodoHelp" text.
        Assert.Equal(15, labels.Length);
        Assert.DoesNotContain(labels, line => line.Contains("DodoHelp"));
        Assert.Contains("Section1Title: HOW TO PLAY", labels);
        Assert.Contains("Section2Title: BOOSTERS", labels);
        Assert.Contains("Section3Title: BONUSES", labels);
        Assert.Contains("Section1GoldenEggs: Golden eggs are worth more.", labels);
    }
}
