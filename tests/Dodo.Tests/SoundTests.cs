/*
 * Checks the example's audio by driving a fresh GameRun per test and inspecting live AudioSource
 * copies and the "Music: " lines the host prints. Each test waits into the game, triggers a bonus,
 * hit, kill or wave through the manager, player or block manager, then advances time with "wait"
 * commands and asserts volume, time and isPlaying. MusicLines consumes Printed, so it sees only
 * output since the previous Printed or MusicLines call, and the order of those calls decides what
 * a later assert compares.
 */
using System;
using System.Linq;
using TELVOVIO.Engine;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Music cross-fades and duck, the global mute settings, the enemy sound loops.
public class SoundTests
{
    /// <summary>
    /// Only instantiated copies match, since their names end in "(Clone)"; Array.Find gives null
    /// when no such source exists.
    /// </summary>
    private static AudioSource Source(string name)
    {
        return Array.Find(Object.FindObjectsOfType<AudioSource>(), s => s.name == name + "(Clone)");
    }

    // The "Music" lines printed since the last call, joined by '|'.
    private static string MusicLines(GameRun run)
    {
        return string.Join("|", run.Printed().Split('\n').Where(line => line.StartsWith("Music: ")));
    }

    [Fact]
    public void SpeedyCrossFadesToTheMexicoTracksAndBack()
    {
        GameRun run = new GameRun().UntilInGame();
        AudioSource normal = Source("Music_Normal"), percs = Source("Music_Mexico_Percs"), voice = Source("Music_Mexico_Voice");
        // Drops everything printed so far, so the MusicLines check below sees only lines from the
        // bonus on.
        run.Printed();
        run.Manager.ActivateBoostBonus();
        run.Do("wait 0.2");
        // The Mexico tracks join at the normal track's position while it fades out.
        Assert.True(percs.isPlaying && voice.isPlaying && normal.isPlaying);
        Assert.Equal(normal.time, percs.time, 3);
        Assert.Equal(normal.time, voice.time, 3);
        // About 0.6 after 0.2 s fits a linear fade from 1 to 0 over 0.5 s, so by 0.6 s the normal
        // track has stopped.
        Assert.InRange(normal.volume, 0.55f, 0.65f);
        run.Do("wait 0.4");
        Assert.False(normal.isPlaying);
        // The stopped track is back at full volume, ready for its next start.
        Assert.Equal(1f, normal.volume);
        // The first line lists all three tracks during the fade, the second the two left once the
        // normal track stops.
        Assert.Equal("Music: Music_Mexico_Percs, Music_Mexico_Voice, Music_Normal|Music: Music_Mexico_Percs, Music_Mexico_Voice", MusicLines(run));

        // When the dodo leaves the speed block, the same cross-fade the other way.
        Assert.True(run.Until(() => !run.Manager.SpeedBonusActivated, 20f));
        run.Do("wait 0.2");
        Assert.True(percs.isPlaying && normal.isPlaying);
        Assert.Equal(percs.time, normal.time, 3);
        Assert.InRange(percs.volume, 0.55f, 0.65f);
        run.Do("wait 0.4");
        Assert.False(percs.isPlaying || voice.isPlaying);
        Assert.Equal("Music: Music_Mexico_Percs, Music_Mexico_Voice, Music_Normal|Music: Music_Normal", MusicLines(run));
    }

    [Fact]
    public void ACrossFadeCutShortLeavesTheMusicAtFullVolume()
    {
        GameRun run = new GameRun().UntilInGame();
        AudioSource normal = Source("Music_Normal");
        run.Manager.ActivateBoostBonus();
        // At 0.25 s the normal track is about half faded.
        run.Do("wait 0.25");
        // A hit ends Speedy while the normal track is half faded.
        run.Player.PlayerGotHit();
        Assert.False(run.Manager.SpeedBonusActivated);
        run.Do("wait 1");
        Assert.True(normal.isPlaying);
        Assert.Equal(1f, normal.volume);
        // Only the last line is checked, since the cut-short fade may print lines before it.
        Assert.EndsWith("Music: Music_Normal", MusicLines(run));
    }

    [Fact]
    public void AKillOutsideSpeedyLeavesTheNormalMusicPlayingOnThroughARevive()
    {
        GameRun run = new GameRun().UntilInGame();
        AudioSource normal = Source("Music_Normal");
        // The example's clips last 1 s: the kill comes half-way through the track.
        Assert.True(run.Until(() => normal.time > 0.5f, 1f));
        run.Player.KillByCollisionHit();
        run.Do("wait 0.2");
        // The music keeps running through the kill: a time just past 0.5 plus 0.2 s lands between
        // 0.7 and 0.75.
        Assert.InRange(normal.time, 0.7f, 0.75f);
        // A revive (as a paid offer would answer) plays on.
        run.Manager.ReviveDodo();
        run.Do("wait 1");
        Assert.True(normal.isPlaying);
        Assert.Equal(1f, normal.volume);
    }

    [Fact]
    public void IndianaDucksTheMusicEvenlyAndLosingItMidDuckRestoresIt()
    {
        GameRun run = new GameRun().UntilInGame();
        AudioSource normal = Source("Music_Normal");
        // The example's duck: down by 0.3 over 0.5 s, and back up the same way.
        run.Manager.ActivateIndianaBonus();
        run.Do("wait 0.25");
        // A quarter second into a 0.5 s duck of 0.3 gives 1 - 0.3 × 0.25 / 0.5 = 0.85; the last
        // argument is decimal places.
        Assert.Equal(0.85f, normal.volume, 2);
        run.Player.PlayerGotHit();
        Assert.False(run.Manager.IndyBonusActivated);
        run.Do("wait 0.25");
        // These two checks pin 0.85 again 0.25 s after the hit and full volume 0.55 s after it.
        Assert.Equal(0.85f, normal.volume, 2);
        run.Do("wait 0.3");
        Assert.Equal(1f, normal.volume);
        // A duck left to run ends 0.3 down.
        run.Manager.ActivateIndianaBonus();
        run.Do("wait 0.55");
        Assert.Equal(0.7f, normal.volume, 2);
    }

    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void GlobalSettingsMuteTheMusicOrTheEffects(bool music, bool effects)
    {
        // Starting from the menu makes the settings object exist before the game scene;
        // DontDestroyOnLoad below keeps it, with these values, through the load.
        GameRun run = new GameRun("DodoMenu");
        GlobalGameSettingsManager settings = GlobalGameSettingsManager.Instance;
        settings.m_enableMusic = music;
        settings.m_enableSoundEffects = effects;
        Object.DontDestroyOnLoad(settings.gameObject);
        // One second of loading, Play, four seconds of transition and tutorial, then a tap ends
        // the tutorial.
        run.Do("wait 1", "click Play", "wait 4", "tap 640 400");
        // The countdown's digits each play their sound.
        Assert.Equal(effects, run.Until(() => run.Player._SoundBehaviour.CountdownSound.GetCurrentAudioSource().isPlaying, 8f));
        Assert.True(run.Until(() => run.Manager.isInGame, 8f));
        run.Do("wait 1");
        // Nothing called Printed before, so this searches everything printed since the run began.
        Assert.Equal(music, MusicLines(run).Contains("Music_Normal"));
    }

    [Fact]
    public void TheBeesLoopFollowsTheSquadronAndStopsWithTheLastBee()
    {
        GameRun run = new GameRun().UntilInGame();
        AudioSource idle = Source("Idle");
        Assert.False(idle.isPlaying);
        // The wave is put into the current block directly rather than waiting for one to spawn.
        run.Blocks.CurrentBlock._ActiveWave = run.Manager.InstantiateNewWave(Scenes._Assets.Waves["BeesWave"], run.Blocks.gameObject);
        DodoEnemyWave wave = run.Blocks.CurrentBlock._ActiveWave.GetComponent<DodoEnemyWave>();
        run.Do("wait 1");
        for (int i = 0; i < 10; ++i)
        {
            run.Do("wait 0.2");
            Assert.True(idle.isPlaying);
            // The loop source sits at the bees' mean x and z within 0.3; height is not checked.
            Assert.Equal(wave._InGameEnemyList.Average(bee => bee.transform.position.x), idle.transform.position.x, 0.3f);
            Assert.Equal(wave._InGameEnemyList.Average(bee => bee.transform.position.z), idle.transform.position.z, 0.3f);
        }
        Assert.True(run.Until(() => wave._InGameEnemyList.Count == 0, 20f));
        run.Do("wait 0.1");
        Assert.False(idle.isPlaying);
    }

    [Fact]
    public void TheBlackAntsLoopFollowsTheAntsAndStopsWithTheLastAnt()
    {
        GameRun run = new GameRun().UntilInGame();
        AudioSource loop = Source("Projectile");
        run.Blocks.CurrentBlock._ActiveWave = run.Manager.InstantiateNewWave(Scenes._Assets.Waves["AnteaterWave"], run.Blocks.gameObject);
        Func<BlackAntBehaviour[]> ants = () => Object.FindObjectsOfType<BlackAntBehaviour>();
        Assert.True(run.Until(() => ants().Length > 0, 5f));
        // Frame by frame until the last ant is gone; the position is checked when no ant came or went.
        for (int n = ants().Length, frames = 0; n > 0 && frames < 1200; n = ants().Length, ++frames)
        {
            run.Do("wait 0.0166");
            BlackAntBehaviour[] now = ants();
            // The loop plays exactly while at least one ant exists.
            Assert.Equal(now.Length > 0, loop.isPlaying);
            if (now.Length == n)
            {
                Assert.Equal(now.Average(ant => ant.transform.position.x), loop.transform.position.x, 0.2f);
                Assert.Equal(now.Average(ant => ant.transform.position.z), loop.transform.position.z, 0.2f);
            }
        }
        Assert.Empty(ants());
    }
}
