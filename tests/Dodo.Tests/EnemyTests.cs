/*
 * Exercises the enemy side of a running game: how waves are chosen and spaced along the track, how
 * each enemy type moves, attacks and leaves, and how spent effects and projectile folders remove
 * themselves. Most tests start a GameRun, place a wave prefab on the current block with Spawn,
 * then advance time with Do and Until while they read positions, enemy lists, player lives and
 * printed UI lines. Live counts components under the block hierarchy, and Explosions counts ant
 * explosions across the whole scene. Tests that change a prefab setting or a run flag do so before
 * the spawn that should pick it up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Enemy waves, each enemy, and effects that clean themselves up.
public class EnemyTests
{
    // Spawns a wave prefab on the current block as SpawnWave does; a frozen track keeps the enemies in view.
    static DodoEnemyWave Spawn(GameRun run, string name, bool frozen = true)
    {
        // A speed modificator of 0 stops the blocks from moving, so the enemies stay where the
        // assertions expect them; 1 lets the track run normally.
        run.Blocks._fSpeedModificator = frozen ? 0f : 1f;
        run.Manager.NeedWaveSpawn = false;
        DodoGameBlock block = run.Blocks.CurrentBlock;
        // The wave is created under the block's GameObject and stored as the block's _ActiveWave,
        // which is where the tests later read its enemies from.
        block._ActiveWave = run.Manager.InstantiateNewWave(Scenes._Assets.Waves[name], block.gameObject);
        // A short wait lets the new wave fill _InGameEnemyList before the caller indexes into it.
        run.Do("wait 0.02");
        return block._ActiveWave.GetComponent<DodoEnemyWave>();
    }

    /// <summary>
    /// Counts only components under run.Blocks, so spikes, ants and projectile folders count only
    /// while they are parented somewhere in the track.
    /// </summary>
    static int Live<T>(GameRun run) where T : Component
    {
        return run.Blocks.GetComponentsInChildren<T>().Length;
    }

    [Fact]
    public void WavesSpawnAfterADistanceAndTheirEnemiesActivate()
    {
        GameRun run = new GameRun().UntilInGame();
        Dictionary<DodoEnemyWave, float> waves = new Dictionary<DodoEnemyWave, float>();
        HashSet<DodoEnemyWave> activated = new HashSet<DodoEnemyWave>();
        List<string> spawned = new List<string>();
        float last = 0f;
        // 60 × 90 = 5400 steps of 0.0166 s, which is about 90 seconds of play.
        for (int i = 0; i < 60 * 90; i++)
        {
            run.Player.Life = 3; // lives topped up so the run lasts
            run.Do("wait 0.0166");
            GameObject active = run.Blocks.CurrentBlock._ActiveWave;
            DodoEnemyWave wave = active != null ? active.GetComponent<DodoEnemyWave>() : null;
            // Each wave instance is checked once, on the first frame it shows up as the active
            // wave.
            if (wave != null && !waves.ContainsKey(wave))
            {
                float distance = run.Manager._Score.DistanceTraveled;
                Assert.True(wave._Difficulty <= run.Manager.WaveDifficulty);
                // When fewer than five waves have spawned, Skip gets a negative count and skips
                // nothing, so with 3 spawned all 3 are in lastFive.
                List<string> lastFive = spawned.Skip(spawned.Count - 5).ToList();
                if (!(run.Blocks.CurrentBlock is DodoArenaGameBlock))
                {
                    // Arena blocks are exempt; on other blocks two waves must be at least 20 units
                    // of distance apart.
                    Assert.True(distance - last >= 20f);
                }
                // Not one of the last five, unless the block offers no other wave.
                if (run.Blocks.CurrentBlock._WaveList.Any(w => w.GetComponent<DodoEnemyWave>()._Difficulty <= run.Manager.WaveDifficulty && !lastFive.Contains(w.name)))
                {
                    // Unity appends "(Clone)" to instantiated objects, so it is removed before
                    // comparing with prefab names.
                    Assert.DoesNotContain(wave.name.Replace("(Clone)", ""), lastFive);
                }
                spawned.Add(wave.name.Replace("(Clone)", ""));
                last = distance;
                // Records the time of the first sighting, which the final check uses to decide
                // whether the wave has had time to activate.
                waves[wave] = Time.time;
            }
            // A destroyed wave compares equal to null under Unity's equality, so it is filtered
            // out before its enemy list is read.
            activated.UnionWith(waves.Keys.Where(w => w != null && w._InGameEnemyList.Any(e => e.Activated)));
        }
        Assert.True(waves.Count >= 8);
        // Only waves first seen more than 5 s before the end must have had an activated enemy;
        // newer ones may not have reached the player yet.
        Assert.All(waves.Where(w => w.Value < Time.time - 5f), w => Assert.Contains(w.Key, activated));
        Assert.Contains("WarningSigns: 1", run.Printed());
    }

    [Fact]
    public void WavesAreDrawnByDifficultyOrInOrder()
    {
        GameRun run = new GameRun().UntilInGame();
        // Picks a block whose list holds six waves.
        DodoGameBlock block = run.Blocks.BlockList.First(b => b._WaveList.Count == 6);
        // Fifty random draws at the starting difficulty give only BeesWave and HedgehogWave; the
        // names are sorted so the comparison does not depend on draw order.
        Assert.Equal(new[] { "BeesWave", "HedgehogWave" }, Enumerable.Range(0, 50).Select(i => block.GetRandomWave().name).Distinct().OrderBy(n => n));
        run.Blocks._OrderWave = true;
        // With _OrderWave set, twelve draws walk the six-wave list twice in order, starting again
        // from the first after the sixth.
        Assert.Equal(block._WaveList.Concat(block._WaveList), Enumerable.Range(0, 12).Select(i => block.GetRandomWave()));
    }

    [Fact]
    public void ANewWaveIsNoneOfTheLastFive()
    {
        GameRun run = new GameRun().UntilInGame();
        // Two raises of difficulty make more of the six waves eligible.
        run.Manager.UpdateDifficulty();
        run.Manager.UpdateDifficulty();
        Assert.True(run.Until(() => run.Blocks.CurrentBlock._WaveList.Count == 6, 20f));
        run.Blocks._LastWaves = new List<string> { "HedgehogWave", "BeesWave", "TatouWave", "MoleWave", "AnteaterWave" };
        run.Blocks.SpawnWave();
        // Each of the five listed names is excluded, which leaves TurnBeesWave as the only pick.
        Assert.Equal("TurnBeesWave(Clone)", run.Blocks.CurrentBlock._ActiveWave.name);
        // The history holds five names: the oldest, HedgehogWave, drops out and the new wave is
        // added at the end.
        Assert.Equal(new[] { "BeesWave", "TatouWave", "MoleWave", "AnteaterWave", "TurnBeesWave" }, run.Blocks._LastWaves);
    }

    [Fact]
    public void NoWaveSpawnsDuringTopGun()
    {
        GameRun run = new GameRun().UntilInGame();
        // A wave is requested while the top-gun bonus starts. No wave is recorded on the next
        // block, and one is recorded only after the bonus has ended.
        run.Manager.NeedWaveSpawn = true;
        run.Manager.ActivateTopGunBonus();
        DodoGameBlock block = run.Blocks.CurrentBlock;
        Assert.True(run.Until(() => run.Blocks.CurrentBlock != block, 10f));
        Assert.True(run.Manager.TopGunBonusActivated);
        Assert.Empty(run.Blocks._LastWaves);
        Assert.True(run.Until(() => run.Blocks._LastWaves.Count > 0, 20f));
        Assert.False(run.Manager.TopGunBonusActivated);
    }

    [Fact]
    public void HedgehogWalksInThrowsItsSpikesAndLeaves()
    {
        GameRun run = new GameRun().UntilInGame();
        DodoEnemyWave wave = Spawn(run, "HedgehogWave");
        DodoEnemyBehaviour hedgehog = wave._InGameEnemyList[0];
        // At 0.4 s the hedgehog is still inactive; after a further 1.8 s it has walked in to z ≈
        // 10, checked to one decimal place.
        run.Do("wait 0.4");
        Assert.False(hedgehog.gameObject.activeSelf);
        run.Do("wait 1.8");
        Assert.Equal(10f, hedgehog.transform.position.z, 1);
        // Each volley adds one DodoProjectileFolder; the first holds 8 spikes, and the second
        // raises the count above 8.
        Assert.True(run.Until(() => Live<DodoProjectileFolder>(run) == 1, 1.5f));
        Assert.Equal(8, Live<HedgehogSpike>(run));
        Assert.True(run.Until(() => Live<DodoProjectileFolder>(run) == 2, 1.5f));
        Assert.True(Live<HedgehogSpike>(run) > 8);
        Assert.True(run.Until(() => run.Player.Life == 2, 2f));
        run.Do("wait 0.5");
        // After hitting the player the hedgehog backs off below z 9.5, and both folders are still
        // present.
        Assert.True(hedgehog.gameObject.activeSelf && hedgehog.transform.position.z < 9.5f);
        Assert.Equal(2, Live<DodoProjectileFolder>(run));
        Assert.True(run.Until(() => !hedgehog.gameObject.activeSelf, 2f));
        Assert.Empty(wave._InGameEnemyList);
    }

    [Fact]
    public void BeesChaseInASquadronBiteAndEscape()
    {
        GameRun run = new GameRun().UntilInGame();
        DodoEnemyWave wave = Spawn(run, "BeesWave", false);
        // Pointer down and move inputs steer the dodo while the bees come in, since the track is
        // not frozen here.
        run.Do("down 640 500", "move 560 500");
        Assert.True(run.Until(() => wave._InGameEnemyList.Count > 0 && wave._InGameEnemyList[0].Activated, 2f));
        // The spawned trigger's collider reaches past the player's z.
        Assert.True(wave._SpawnedTriggerList[0].collider.bounds.max.z > run.Player.transform.position.z);
        Assert.Equal(4, wave._InGameEnemyList.Count);
        Assert.Contains("Idle", run.Printed());
        // An attacking bee's clip bites, with its sound.
        Assert.True(run.Until(() => run.Manager._EnemySounds.BeeAttackBitesSound.GetCurrentAudioSource().isPlaying, 2f));
        Assert.True(run.Until(() => run.Player.Life == 2, 2f));
        Assert.True(run.Until(() => wave._InGameEnemyList.Count == 0, 6f));
        // The last "Music:" line no longer holds "Idle" once the bees are gone.
        Assert.DoesNotContain("Idle", run.Printed().Split('\n').Last(l => l.StartsWith("Music:")));
    }

    [Fact]
    public void TurnBeesLoopAlongTheTrackAttackAndEscapeWhenCleared()
    {
        GameRun run = new GameRun().UntilInGame();
        DodoEnemyWave wave = Spawn(run, "TurnBeesWave");
        run.Do("wait 0.6");
        Assert.Equal(3, wave._InGameEnemyList.Count);
        Transform bee = wave._InGameEnemyList[0].transform;
        float minX = 0f, maxX = 0f;
        // The loop runs until the first hit. On every 0.05 s step the bee's z must fall, and its x
        // range is tracked.
        while (run.Player.Life == 3)
        {
            float z = bee.position.z;
            run.Do("wait 0.05");
            Assert.True(bee.position.z < z);
            minX = Mathf.Min(minX, bee.position.x);
            maxX = Mathf.Max(maxX, bee.position.x);
        }
        // The bee must have swung past x −1.4 on one side and x 1.4 on the other.
        Assert.True(minX < -1.4f && maxX > 1.4f);
        run.Manager.ActivateTopGunBonus();
        Assert.True(run.Until(() => wave._InGameEnemyList.Count == 0, 3f));
        // Under the top-gun bonus the bees clear within 3 s while the tracked bee is still above z
        // −5.
        Assert.True(bee.position.z > -5f);
    }

    [Fact]
    public void AnteatersSweepOrLockAndFireAnts()
    {
        GameRun run = new GameRun().UntilInGame();
        DodoEnemyWave wave = Spawn(run, "AnteaterWave");
        Transform locker = wave._InGameEnemyList[0].transform, sweeper = wave._InGameEnemyList[1].transform;
        run.Do("wait 2");
        // After 2 s the locking anteater's −forward points within 5° of the player.
        Assert.InRange(Vector3.Angle(-locker.forward, run.Player.transform.position - locker.position), 0f, 5f);
        Assert.True(run.Until(() => Live<BlackAntBehaviour>(run) > 0, 1f));
        Assert.True(run.Until(() => run.Player.Life == 2, 3f));
        Assert.Equal(1, Explosions());
        run.Do("wait 3");
        // By 5 s the sweeping anteater's yaw reads 61°, compared to whole degrees.
        Assert.Equal(61f, sweeper.eulerAngles.y, 0);
        Assert.Equal(0, Live<RedAntBehaviour>(run));
        Assert.True(run.Until(() => Explosions() == 0, 2f));
    }

    static int Explosions()
    {
        // Searches the whole scene by name prefix, so explosions count wherever they are parented.
        return Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name.StartsWith("AntExplosion"));
    }

    [Fact]
    public void TatouRollsAtTheDodoAcceleratesThenStops()
    {
        GameRun run = new GameRun().UntilInGame();
        DodoEnemyWave wave = Spawn(run, "TatouWave", false);
        Transform tatou = wave._InGameEnemyList[0].transform;
        Assert.True(run.Until(() => wave._InGameEnemyList[0].Activated, 3f));
        Assert.Contains("WarningSigns: 1", run.Printed());
        // Two 0.1 s displacements, one taken 0.5 s in and one 1.0 s in, are compared; the later
        // one must exceed the earlier by more than 0.15, which shows acceleration.
        run.Do("wait 0.5");
        float z = tatou.position.z;
        run.Do("wait 0.1");
        float early = z - tatou.position.z;
        run.Do("wait 0.4");
        z = tatou.position.z;
        run.Do("wait 0.1");
        Assert.True(z - tatou.position.z > early + 0.15f);
        // Uses the full Output and not Printed when looking for "Stunned" and the halo.
        Assert.True(run.Until(() => run.Output.ToString().Contains("Stunned"), 4f));
        Assert.Contains("Halo: shown", run.Output.ToString());
    }

    [Fact]
    public void TatouStopsAtItsSetDistanceOrAtOnceOnABlock()
    {
        GameRun run = new GameRun().UntilInGame();
        // The setting lives on the wave prefab itself, so it affects every later spawn until it is
        // reset before the second spawn.
        DodoEnemyInterface setting = Scenes._Assets.Waves["TatouWave"].GetComponent<DodoEnemyWave>()._EnemyList[0];
        setting._TatouStopAtDistance = true;
        setting._TatouDistanceBeforeStop = 4f;
        DodoEnemyWave wave = Spawn(run, "TatouWave", false);
        Transform tatou = wave._InGameEnemyList[0].transform;
        // The tatou's z offset from its wave at spawn. The later check subtracts the offset when
        // it stops, so starting at 12 and stopping at 9 means 3 units rolled, inside the 1–4
        // range.
        float along = tatou.position.z - wave.transform.position.z;
        Assert.True(run.Until(() => run.Output.ToString().Contains("Stunned"), 5f));
        Assert.InRange(along - tatou.position.z + wave.transform.position.z, 1f, 4f);
        setting._TatouStopAtDistance = false;
        tatou = Spawn(run, "TatouWave", false)._InGameEnemyList[0].transform;
        // A collider tagged DODO_COL_BLOCK at z 22 on the current block acts as the obstacle. The
        // tatou must come within 1.15 of it, then stay more than 1 away after 0.3 s.
        Transform rock = new GameObject("Rock") { tag = "DODO_COL_BLOCK" }.transform;
        rock.gameObject.AddComponent<BoxCollider>();
        rock.parent = run.Blocks.CurrentBlock.transform;
        rock.position = new Vector3(0f, 0.5f, 22f);
        Assert.True(run.Until(() => tatou.position.z - rock.position.z < 1.15f, 3f));
        run.Do("wait 0.3");
        Assert.True(tatou.position.z - rock.position.z > 1f);
    }

    [Fact]
    public void MoleDigsOutAndShootsOnTheAnimationEvent()
    {
        GameRun run = new GameRun().UntilInGame();
        DodoEnemyWave wave = Spawn(run, "MoleWave");
        MoleBehaviour mole = (MoleBehaviour)wave._InGameEnemyList[0];
        // The mole is placed just ahead of the player at x −0.3, z 6, so its shot is aimed close
        // in.
        mole.transform.position = new Vector3(-0.3f, 0f, 6f);
        Assert.True(run.Until(() => mole._MoleHand.childCount > 0, 4f));
        Transform spike = mole._MoleHand.GetChild(0);
        Vector3 held = spike.position;
        // The spike stays still in the hand for 0.25 s and has moved toward −z by 0.45 s, so the
        // throw waits for the animation event.
        run.Do("wait 0.25");
        Assert.Equal(held, spike.position);
        run.Do("wait 0.2");
        Assert.True(spike.position.z < held.z);
        run.Manager.ActivateGrenadeBonus();
        // The grenade bonus kills the mole within 1.1 s, but the spike already thrown still costs
        // a life.
        Assert.True(run.Until(() => run.Manager._Score.EnemiesKilled == 1, 1.1f));
        Assert.True(run.Until(() => run.Player.Life == 2, 2f));
        Assert.False(mole.gameObject.activeSelf);
    }

    [Theory]
    [InlineData("HedgehogWave")]
    [InlineData("BeesWave")]
    [InlineData("TurnBeesWave")]
    [InlineData("AnteaterWave")]
    [InlineData("TatouWave")]
    [InlineData("MoleWave")]
    public void EachEnemyDiesForScoreOnTheShield(string name)
    {
        GameRun run = new GameRun().UntilInGame();
        DodoEnemyWave wave = Spawn(run, name);
        // While the Sparta bonus is active, touching the player kills each enemy without costing a
        // life.
        run.Manager.ActivateSpartaBonus();
        HashSet<DodoEnemyBehaviour> seen = new HashSet<DodoEnemyBehaviour>();
        // Up to 20 rounds of 0.05 s. Each round moves every remaining enemy onto the player and
        // activates sleeping ones first.
        for (int i = 0; i < 20 && wave._InGameEnemyList.Count > 0; i++)
        {
            // ToArray copies the list, because enemies leave _InGameEnemyList as they die during
            // the loop.
            foreach (DodoEnemyBehaviour enemy in wave._InGameEnemyList.ToArray())
            {
                if (!enemy.Activated)
                {
                    enemy.ActivateElement(false);
                }
                enemy.transform.position = run.Player.transform.position;
                seen.Add(enemy);
            }
            run.Do("wait 0.05");
        }
        Assert.Empty(wave._InGameEnemyList);
        // Every distinct enemy touched must count exactly once as a kill.
        Assert.Equal(seen.Count, run.Manager._Score.EnemiesKilled);
        Assert.Equal(3, run.Player.Life);
        // No looping enemy sound may be left playing once all enemies are dead.
        Assert.DoesNotContain(run.Manager._EnemySounds.GetComponentsInChildren<AudioSource>(), s => s.isPlaying && s.loop);
    }

    [Fact]
    public void EffectsAndProjectileFoldersCleanThemselvesUp()
    {
        GameRun run = new GameRun().UntilInGame();
        DodoEnemyWave wave = Spawn(run, "HedgehogWave");
        // After 4.5 s the hedgehog has thrown both volleys, so two folders exist.
        run.Do("wait 4.5");
        Assert.Equal(2, Live<DodoProjectileFolder>(run));
        run.Manager.ActivateSpartaBonus();
        wave._InGameEnemyList[0].transform.position = run.Player.transform.position;
        run.Do("wait 0.1");
        // Killing the hedgehog on the shield leaves a self-destroying particle effect.
        Assert.NotEmpty(Object.FindObjectsOfType<JD_SelfDestroyParticle>());
        run.Do("wait 4");
        Assert.Equal(0, Live<DodoProjectileFolder>(run));
        // After 4 s only particle systems whose grandparent is the player, or whose parent has a
        // DodoEggItem, are left; the failure message names any other.
        Assert.All(Object.FindObjectsOfType<ParticleSystem>(), p => Assert.True(p.transform.parent.parent == run.Player.transform || p.transform.parent.GetComponent<DodoEggItem>() != null, p.name));
    }
}
