using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The track.
public class TrackTests
{
    // Keeps the dodo alive through a long run: nothing touches it.
    static void GodMode(GameRun run)
    {
        run.Manager._TestingParams.m_godModeIgnoreCollisions = true;
        run.Player.ActivateGodMode();
    }

    [Fact]
    public void BlocksChainRecycleAndCountTheDistance()
    {
        GameRun run = new GameRun().UntilInGame();
        List<DodoGameBlock> last = new List<DodoGameBlock>(run.Blocks.BlockList);
        HashSet<DodoGameBlock> seen = new HashSet<DodoGameBlock>(last);
        int placed = last.Count;
        for (int i = 0; i < 60 * 40; i++)
        {
            run.Player.Life = 3; // lives topped up so the run lasts
            run.Do("wait 0.0166");
            List<DodoGameBlock> chain = run.Blocks.BlockList;
            Assert.True(chain.Count >= 4 && (chain.Count <= 5 || chain.Any(b => b._bSpeedBlock)));
            for (int b = 1; b < chain.Count; b++)
            {
                DodoGameBlock prev = chain[b - 1], next = chain[b];
                Assert.True(Vector3.Distance(prev.transform.position + prev._ExitPosition, next.transform.position + next._EntryPosition) < 1e-3f);
                Assert.True(prev.name == "BeginBlock" || prev._bSpeedBlock || next._bSpeedBlock || prev._NextBlockList.Any(n => n._sBlockName == next.name));
            }
            foreach (DodoGameBlock gone in last.Except(chain))
            {
                Assert.False(gone.gameObject.activeSelf);
            }
            placed += chain.Except(last).Count();
            seen.UnionWith(chain);
            last = new List<DodoGameBlock>(chain);
        }
        Assert.True(seen.Count < placed);
        int distance = (int)run.Manager._Score.DistanceTraveled;
        Assert.True(distance > 200);
        Assert.Equal("Distance: " + distance, run.Printed().Split('\n').Last(l => l.StartsWith("Distance: ")));
    }

    [Fact]
    public void ArenaBlocksPauseForTheirWaveWithTheCameraPulledBack()
    {
        GameRun run = new GameRun().UntilInGame();
        Transform camera = Camera.main.transform;
        Vector3 home = camera.localPosition;
        GodMode(run);
        // Arena after arena, until one comes back from the pool.
        HashSet<DodoGameBlock> seen = new HashSet<DodoGameBlock>();
        for (bool reused = false; !reused; )
        {
            Assert.True(seen.Count < 5);
            run.Blocks.BlockList.Last()._NextBlockList = new List<DodoGameBlock.DodoNextBlock>
            {
                new DodoGameBlock.DodoNextBlock { _sBlockName = "Arena", _GameBlock = Scenes._Assets.AllBlocks.First(b => b.name == "Arena"), _fSpawnPercentage = 100f },
            };
            Assert.True(run.Until(() => run.Blocks.CurrentBlock is DodoArenaGameBlock && run.Blocks.CurrentBlock._ActiveWave != null, 40f));
            DodoGameBlock arena = run.Blocks.CurrentBlock;
            reused = !seen.Add(arena);
            Assert.Equal("ArenaWave(Clone)", arena._ActiveWave.name);
            Assert.True(Vector3.Dot(camera.localPosition - home, camera.forward) < -1.5f);
            Vector3 at = arena.transform.position;
            run.Do("wait 4");
            Assert.Equal(at, arena.transform.position);
            Assert.True(run.Until(() => run.Blocks.CurrentBlock != arena, 10f));
            Assert.True(Vector3.Distance(camera.localPosition, home) < 0.1f);
        }
    }

    [Fact]
    public void SpeedAndDifficultyRiseOncePerRound()
    {
        GameRun run = new GameRun().UntilInGame();
        float speed = run.Blocks._fTargetSpeed;
        Assert.True(run.Until(() => run.Manager.WaveDifficulty > 1, 60f));
        Assert.Equal(speed, run.Blocks._fTargetSpeed);
        DodoGameBlock block = run.Blocks.CurrentBlock;
        Assert.True(run.Until(() => run.Blocks.CurrentBlock != block, 2f));
        Assert.Equal(2, run.Manager.WaveDifficulty);
        Assert.Equal(speed + speed * 0.1f / 13f, run.Blocks._fTargetSpeed, 4);
    }

    [Fact]
    public void SpeedyPutsASpeedBlockAheadThatEndsTheBonus()
    {
        GameRun run = new GameRun().UntilInGame();
        run.Manager.ActivateBoostBonus();
        List<DodoGameBlock> chain = run.Blocks.BlockList;
        DodoGameBlock speed = chain[chain.IndexOf(run.Blocks.CurrentBlock) + 2];
        Assert.Equal("SpeedBlock", speed.name);
        Assert.True(speed._bSpeedBlock);
        Assert.True(run.Until(() => run.Blocks.CurrentBlock == speed, 10f));
        Assert.True(run.Manager.SpeedBonusActivated);
        Assert.True(run.Until(() => run.Blocks.CurrentBlock != speed, 10f));
        Assert.False(run.Manager.SpeedBonusActivated);
    }

    [Fact]
    public void ALifeIsOfferedAfterADistanceWhenLow()
    {
        GameRun run = new GameRun().UntilInGame();
        GodMode(run);
        run.Player.Life = 1;
        Assert.True(run.Until(() => run.Blocks.GetComponentsInChildren<DodoLifeItem>().Length > 0, 60f));
        Assert.True(run.Manager._Score.DistanceTraveled >= 15);
        Assert.False(run.Blocks._canSpawnLife);
    }
}
