// Steering, jumps, eggs, bonuses, hits and lives, in the example's DodoGame scene.
using System;
using TELVOVIO.Engine;
using UnityEngine;
using Xunit;
using Death = DodoGameplayBehaviour.DeathReason;

public class DodoTests
{
    /// <summary>
    /// Every fact except the booster one starts this way: a fresh GameRun that has been run until
    /// it is in game.
    /// </summary>
    private static GameRun Run()
    {
        return new GameRun().UntilInGame();
    }

    // Steers the dodo to x = 3.5, a lane the first blocks leave free (no egg, bonus or obstacle).
    private static GameRun Aside(GameRun run)
    {
        // Both screen points share y 400, so only the dodo's x changes. The one-second wait before
        // the release gives the dodo time to settle, as in the steer test, where At checks it
        // after the same wait.
        return run.Do("down 640 400", "move 850 400", "wait 1", "up");
    }

    // Puts an object on the current block, at that offset from the dodo: the track brings it to the dodo.
    private static T Put<T>(GameRun run, T item, float x, float z) where T : Component
    {
        // The world position is set after the reparenting. The position setter turns it into the
        // block's local space, so the offset is measured from where the dodo is now and the item
        // then moves with the block.
        item.transform.parent = run.Blocks.CurrentBlock.transform;
        item.transform.position = run.Player.transform.position + new Vector3(x, 0f, z);
        return item;
    }

    // A pooled pickup (the example's prefab name) 2 ahead, set up as a level marker spawns one.
    private static void Pickup(GameRun run, string name)
    {
        // An offset of x 0 and z 2 puts the pickup straight ahead on the dodo's own lane. Init is
        // called only once the item sits in its final place.
        Put(run, ObjectPool.Instance.GetObjectForType(name).GetComponent<DodoPickableItem>(), 0f, 2f).Init();
    }

    // An egg group on the current block: one slot a unit apart per character (n normal, g gold, . none).
    private static DodoEggItem[] Eggs(GameRun run, float x, float z, string slots)
    {
        DodoLDEggGroup group = Put(run, new GameObject("Eggs").AddComponent<DodoLDEggGroup>(), x, z);
        // Taken before SpawnEggs so that GetRange can cut out just the eggs this group adds, on
        // the assumption that they are appended at the end of _ActiveEggs.
        int spawned = run.Blocks._ActiveEggs.Count;
        for (int i = 0; i < slots.Length; ++i)
        {
            if (slots[i] != '.')
            {
                // The slot index becomes the local z offset, and a dot still uses up its index.
                // "nnngg......n" gives eggs at z 0 to 4 and one at z 11, seven units after the
                // last gold.
                group._EggDescriptors.Add(new DodoLDEggGroup.DodoLDEggItemDescriptor(new Vector3(0f, 0f, i), slots[i] == 'g'));
            }
        }
        group.SpawnEggs();
        return run.Blocks._ActiveEggs.GetRange(spawned, run.Blocks._ActiveEggs.Count - spawned).ToArray();
    }

    // A box collider with that tag on the current block, 3 ahead.
    private static void Box(GameRun run, string tag)
    {
        BoxCollider box = Put(run, new GameObject(tag).AddComponent<BoxCollider>(), 0f, 3f);
        box.tag = tag;
        // Raised half a unit in y, the height at which the slide test's wall also sits.
        box.center = new Vector3(0f, 0.5f, 0f);
    }

    // The hedgehog of a wave spawned on the current block (as the block manager spawns one), once it walks in.
    private static DodoEnemyBehaviour Hedgehog(GameRun run)
    {
        // The wave is also stored as the current block's _ActiveWave, as the block manager does
        // for waves it spawns itself.
        GameObject wave = run.Blocks.CurrentBlock._ActiveWave = run.Manager.InstantiateNewWave(Scenes._Assets.Waves["HedgehogWave"], run.Blocks.gameObject);
        DodoEnemyWave enemies = wave.GetComponent<DodoEnemyWave>();
        // Asserting here makes a hedgehog that never turns up fail with a clear message, not with
        // an index error on the next line.
        Assert.True(run.Until(() => enemies._InGameEnemyList.Count > 0 && enemies._InGameEnemyList[0].Activated, 2f));
        return enemies._InGameEnemyList[0];
    }

    private static void Touch(GameRun run, Component enemy)
    {
        // The enemy is moved onto the dodo. The tenth of a second that follows lets frames run so
        // that the contact's effects are in place before the caller's assertions.
        enemy.transform.position = run.Player.transform.position;
        run.Do("wait 0.1");
    }

    // Runs until the screen shows that line, within the time; returns what it printed meanwhile.
    private static string Shows(GameRun run, string line, float seconds)
    {
        string printed = "";
        // Printed is added up on every check because the tests use it to drain what was printed
        // since the last call, as the calls that ignore its result show. The result of Until is
        // ignored so that Assert.Contains can report everything collected.
        run.Until(() => (printed += run.Printed()).Contains(line), seconds);
        Assert.Contains(line, printed);
        return printed;
    }

    private static void At(GameRun run, float x, float z)
    {
        // A precision of 1 rounds both values to one decimal before comparing. So 1.04 passes for
        // 1, while 1.06 rounds to 1.1 and fails.
        Assert.Equal(x, run.Player.transform.position.x, 1);
        Assert.Equal(z, run.Player.transform.position.z, 1);
    }

    private static int Count<T>(Func<T, bool> which) where T : Component
    {
        // The filter runs over every live object of the type, so pooled bullets count only while
        // they are active in the scene.
        return Array.FindAll(UnityEngine.Object.FindObjectsOfType<T>(), t => which(t)).Length;
    }

    // ---- 3. Steer

    [Fact]
    public void DragSteersTheDodoInsideThePlayableZone()
    {
        GameRun run = Run();
        // A zone from z 1 to 6: a drag is scaled by its height, 5 (72 px of 720 -> 72 / 720 * 5 * sensibility 2 = 1).
        run.Manager._GameParams._GameplayParam._PlayableZone.bottomZLimit = 1f;
        run.Do("down 640 300", "move 712 300", "wait 1");
        At(run, 1f, 1.5f);
        // A finger going up the screen takes the dodo toward topZLimit, going down toward bottomZLimit.
        run.Do("move 1280 720", "wait 1");
        // Both coordinates are clamped here. The 640 px to the right would be 640 / 720 × 5 × 2 ≈
        // 8.9 units, yet x stops at 4, and z stops at the top of the zone, 6. The opposite corner
        // gives -4 and the new bottom, 1.
        At(run, 4f, 6f);
        run.Do("move 0 0", "wait 1", "up");
        At(run, -4f, 1f);
    }

    [Fact]
    public void DodoSlidesAlongABlockCollider()
    {
        GameRun run = Run();
        BoxCollider wall = new GameObject("Wall").AddComponent<BoxCollider>();
        wall.tag = "DODO_COL_BLOCK";
        wall.size = new Vector3(1f, 1f, 10f);
        // The wall covers x 1 to 2 and z -2 to 8. The diagonal drag stops the dodo in x at 0.5,
        // half a unit short of the wall's face, while z goes on to 3.5.
        wall.transform.position = new Vector3(1.5f, 0.5f, 3f);
        run.Do("down 640 400", "move 760 520", "wait 1", "up");
        At(run, 0.5f, 3.5f);
    }

    // ---- 4. Jump

    [Fact]
    public void DoubleTapJumpsSpendingAFeatherAndLandsOnTheGround()
    {
        GameRun run = Run();
        // Taps half a second apart do not count as a double tap, so the counter stays at 3.
        run.Do("tap 640 400", "wait 0.5", "tap 640 400", "wait 0.3");
        Assert.Equal(3, run.Player.JumpCounter);
        // Drains the earlier output, so the next Printed holds only what the jump printed.
        run.Printed();
        run.Do("tap 640 400", "tap 640 400");
        Assert.True(run.Until(() => run.Player.transform.position.y > 1f, 0.5f));
        Assert.Contains("Feathers: 2", run.Printed());
        Assert.True(run.Until(() => !run.Player.PlayerJump(), 2f));
        Assert.Equal(0f, run.Player.transform.position.y, 1);
        // Spending a feather hides the first feather icon.
        Assert.False(run.Player._DodoFeather[0].activeSelf);
    }

    [Fact]
    public void FeatherPickupGivesAJumpBack()
    {
        GameRun run = Aside(Run());
        run.Do("tap 640 400", "tap 640 400");
        // The feather is given only once the jump is over, so the refill can be told apart from
        // the dodo landing.
        Assert.True(run.Until(() => run.Player.JumpCounter == 2 && !run.Player.PlayerJump(), 2f));
        Pickup(run, "Feather");
        Assert.True(run.Until(() => run.Player.JumpCounter == 3, 1f));
        Assert.True(run.Player._DodoFeather[0].activeSelf);
        Shows(run, "Feathers: 3", 1f);
    }

    [Fact]
    public void TrunkForbidsJumping()
    {
        GameRun run = Run();
        // Seed 1: the trunk block comes second.
        Assert.True(run.Until(() => !run.Manager._InputManager._EnableJump, 10f));
        run.Do("tap 640 400", "tap 640 400", "wait 0.5");
        Assert.Equal(3, run.Player.JumpCounter);
        Assert.True(run.Until(() => run.Manager._InputManager._EnableJump, 5f));
        run.Do("tap 640 400", "tap 640 400", "wait 0.5");
        // Once the trunk is past, the same double tap spends one jump, 3 to 2.
        Assert.Equal(2, run.Player.JumpCounter);
    }

    // ---- 6. Eggs

    [Fact]
    public void EggPickupsScoreChainWithTheirSoundsAndGoldCountsDouble()
    {
        GameRun run = Run();
        // Checks that every block after the current one already holds eggs of its own. Aside then
        // moves the dodo off their lane so that only the test's eggs are picked up.
        for (DodoGameBlock block = run.Blocks.CurrentBlock.NextBlock; block != null; block = block.NextBlock)
        {
            Assert.NotEmpty(block.GetComponentsInChildren<DodoEggItem>());
        }
        Aside(run);
        int eggs = run.Manager._Score.EggCounter;
        SoundElement gem = run.Player._SoundBehaviour.GemSound, gold = run.Player._SoundBehaviour.GoldGemSound;
        // Chain 0 to 4, then a pause; the gold sound has 3 clips.
        Eggs(run, 0f, 4f, "nnngg......n");
        Assert.True(run.Until(() => run.Player.EggComboChain == 5, 2f));
        // 3 normal eggs count 1 each and 2 gold eggs count 2 each: 3 + 4 = 7.
        Assert.Equal(eggs + 3 + 2 * 2, run.Manager._Score.EggCounter);
        // The third egg of the chain plays the normal sound's third clip, and the second gold egg
        // plays the gold sound's second clip.
        Assert.Same(gem._Clips[2], gem.GetCurrentAudioSource().clip);
        Assert.Same(gold._Clips[1], gold.GetCurrentAudioSource().clip);
        // After a pause the chain starts again.
        Assert.True(run.Until(() => run.Manager._Score.EggCounter == eggs + 8, 2f));
        Assert.Equal(1, run.Player.EggComboChain);
        Assert.Same(gem._Clips[0], gem.GetCurrentAudioSource().clip);
        Shows(run, "Eggs: " + (eggs + 8), 0.1f);
    }

    [Fact]
    public void BoosterEggsFlyToTheDodoAndCountOnce()
    {
        // Chosen in the menu, before the run.
        GameRun run = new GameRun("DodoMenu");
        // The booster is selected before Play is clicked, in the menu scene, so it is in force
        // from the start of the run.
        BoosterManager.Instance.Select("Egg");
        Aside(run.Do("wait 1", "click Play", "wait 2").UntilInGame());
        int eggs = run.Manager._Score.EggCounter;
        // At x 1.2 the row is off the dodo's lane, so it can only be collected by flying to the
        // dodo.
        DodoEggItem[] row = Eggs(run, 1.2f, 4f, "nnn");
        Assert.True(run.Until(() => !row[0].collider.enabled, 1f));
        // A flying egg has its collider turned off and is taken off its block, so the block no
        // longer moves it.
        Assert.Null(row[0].transform.parent);
        Assert.True(run.Until(() => run.Manager._Score.EggCounter == eggs + 3, 2f));
        // The three flown eggs still chain: 3, not three chains of 1.
        Assert.Equal(3, run.Player.EggComboChain);
    }

    // ---- 7. Bonuses

    [Fact]
    public void SpeedyRunsASpeedBlockWithSombreroAndMexicoMusic()
    {
        GameRun run = Aside(Run());
        Pickup(run, "SpeedyBonus");
        Assert.True(run.Until(() => run.Manager.SpeedBonusActivated, 1f));
        // The bonus adds a speed block to the block list.
        Assert.Contains(run.Blocks.BlockList, block => block._bSpeedBlock);
        run.Do("tap 640 400", "tap 640 400", "wait 1.5");
        AudioSource loop = run.Player._SoundBehaviour.MexicoLoop.GetCurrentAudioSource();
        Assert.True(loop.isPlaying);
        string printed = run.Printed();
        Assert.Contains("Hat: Sombrero", printed);
        Assert.Contains("Music_Mexico_Percs, Music_Mexico_Voice", printed);
        // It lasts until the dodo leaves the speed block.
        Assert.True(run.Until(() => !run.Manager.SpeedBonusActivated, 20f));
        Assert.False(loop.isPlaying);
        Shows(run, "Music: Music_Normal", 1f);
        Assert.False(run.Player._DodoHat_Sombrero.activeSelf);
    }

    [Fact]
    public void TopGunFliesAboveHitsAndLands()
    {
        GameRun run = Aside(Run());
        DodoEnemyBehaviour hedgehog = Hedgehog(run);
        Pickup(run, "TopGunBonus");
        // Above 1.9 in y the dodo is over the hedgehog, so the touch below costs no life.
        Assert.True(run.Until(() => run.Player.transform.position.y > 1.9f, 2f));
        Assert.Contains("Hat: TopGunHelmet", run.Printed());
        Touch(run, hedgehog);
        Assert.Equal(3, run.Player.Life);
        Assert.True(run.Until(() => !run.Manager.TopGunBonusActivated, 5f));
        Assert.True(run.Until(() => run.Player.transform.position.y < 0.01f, 1f));
        // After landing, gravity is back on the rigidbody.
        Assert.True(run.Player.rigidbody.useGravity);
        Assert.Contains("Hat: none", run.Printed());
    }

    [Fact]
    public void IndianaTurnsEggsGoldPullsThemInAndDucksTheMusic()
    {
        GameRun run = Aside(Run());
        // The normal music is found by name prefix among all audio sources, so that its volume can
        // be followed.
        AudioSource music = Array.Find(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.name.StartsWith("Music_Normal"));
        // At x -3 and 12 ahead, the egg is neither on the dodo's lane nor reached soon, so only
        // the bonus's pull can collect it.
        DodoEggItem egg = Eggs(run, -3f, 12f, "n")[0];
        Pickup(run, "IndianaBonus");
        Assert.True(run.Until(() => run.Manager.IndyBonusActivated, 1f));
        run.Do("wait 0.5");
        Assert.True(egg._GoldRender.activeSelf && !egg._NormalRender.activeSelf);
        // Half a second into the bonus the egg shows its gold render, and the music is lowered to
        // 0.7.
        Assert.Equal(0.7f, music.volume, 2);
        int eggs = run.Manager._Score.EggCounter;
        Assert.True(run.Until(() => !egg.gameObject.activeSelf, 2f));
        // The pulled egg counts 2 because it has turned gold.
        Assert.Equal(eggs + 2, run.Manager._Score.EggCounter);
        Assert.True(run.Until(() => !run.Manager.IndyBonusActivated, 6f));
        // The volume gets back to 1 only some time after the bonus ends, hence the wait of 0.6.
        run.Do("wait 0.6");
        Assert.Equal(1f, music.volume, 2);
        Assert.Contains("Hat: none", run.Printed());
    }

    [Fact]
    public void SpartaShieldKillsEnemiesOnContactUntilItExpires()
    {
        GameRun run = Aside(Run());
        DodoEnemyBehaviour hedgehog = Hedgehog(run);
        Pickup(run, "LeonidasBonus");
        Assert.True(run.Until(() => run.Manager.SpartaBonusActivated, 1f));
        Touch(run, hedgehog);
        // The shield kills on contact: one kill and no life lost.
        Assert.Equal(1, run.Manager._Score.EnemiesKilled);
        Assert.Equal(3, run.Player.Life);
        Assert.True(run.Until(() => !run.Manager.SpartaBonusActivated, 6f));
        // When the bonus expires, the shield object is hidden again.
        Assert.False(run.Player._DodoShield_Sparta.activeSelf);
        string printed = run.Printed();
        Assert.Contains("Hat: SpartaHelmet", printed);
        Assert.Contains("Hat: none", printed);
    }

    [Fact]
    public void FruitBonusesShootBulletsThatKillEnemiesAloneAndCombined()
    {
        GameRun run = Aside(Run());
        DodoEnemyBehaviour hedgehog = Hedgehog(run);
        Pickup(run, "GrenadeBonus");
        Assert.True(run.Until(() => Count<DodoBullet>(b => b.name == "GrenadeBullet") == 1, 1f));
        // The hedgehog is placed 4 ahead, in the path of the grenade bullets, so it is the bullet
        // that kills it, not a contact.
        hedgehog.transform.position = run.Player.transform.position + new Vector3(0f, 0f, 4f);
        Assert.True(run.Until(() => run.Manager._Score.EnemiesKilled == 1, 1f));
        Assert.Equal(3, run.Player.Life);
        // Combined: volleys of the watermelon's three bullets only.
        Pickup(run, "WatermelonBonus");
        Assert.True(run.Until(() => Count<DodoBullet>(b => b.name == "WatermelonBullet") == 3, 1f));
        run.Do("wait 1.6");
        // With both fruits active, no grenade bullet is fired any longer, only the watermelon's
        // volleys.
        Assert.Equal(0, Count<DodoBullet>(b => b.name == "GrenadeBullet"));
        Assert.True(run.Until(() => !run.Manager.GrenadeBonusActivated && !run.Manager.WatermelonBonusActivated, 9f));
        run.Do("wait 2");
        // Two seconds after both bonuses end, no bullet is left in the scene.
        Assert.Equal(0, Count<DodoBullet>(b => true));
    }

    [Fact]
    public void OneMajorBonusAtATimeThenARandomOne()
    {
        GameRun run = Aside(Run());
        // Sparta is activated directly. While it lasts, the Indiana pickup and the random pickup
        // start none of the other major bonuses.
        run.Manager.ActivateSpartaBonus();
        Pickup(run, "IndianaBonus");
        run.Do("wait 1");
        Pickup(run, "RandomBonus");
        run.Do("wait 1");
        Assert.False(run.Manager.IndyBonusActivated || run.Manager.SpeedBonusActivated || run.Manager.TopGunBonusActivated);
        Assert.True(run.Until(() => !run.Manager.SpartaBonusActivated, 5f));
        Pickup(run, "RandomBonus");
        // Once Sparta has ended, a random pickup does take effect, as the dodo's hat shows.
        Assert.True(run.Until(() => run.Player.GetCurrentHat() != null, 1f));
    }

    [Fact]
    public void LifeAndSlowMoPickups()
    {
        GameRun run = Aside(Run());
        Pickup(run, "Life");
        // The life pickup takes the dodo from 3 lives to 4.
        Assert.True(run.Until(() => run.Player.Life == 4, 1f));
        Shows(run, "LivesHelp: shown", 1f);
        // No level marker spawns the SlowMo pickup: placed here, it gives the boost bonus.
        GameObject slowMo = new GameObject("SlowMo");
        slowMo.AddComponent<SphereCollider>().isTrigger = true;
        // The collider has to be a trigger before Init, as the other pickups come from the pool
        // already set up.
        Put(run, slowMo.AddComponent<DodoSlowMoBonusItem>(), 0f, 2f).Init();
        Assert.True(run.Until(() => run.Manager.SpeedBonusActivated, 1f));
    }

    // ---- 15. Hits and lives

    [Fact]
    public void EnemyContactCostsALifeWithInvincibilityAndTheHalo()
    {
        GameRun run = Aside(Run());
        DodoEnemyBehaviour hedgehog = Hedgehog(run);
        run.Printed();
        Touch(run, hedgehog);
        Assert.Equal(2, run.Player.Life);
        // The screen shows one less than Life: Life 2 prints as "Lives: 1". The halo appears with
        // the hit.
        Assert.Contains("Halo: shown", Shows(run, "Lives: 1", 0.5f));
        Touch(run, hedgehog);
        // A second touch during the invincibility after the hit costs nothing.
        Assert.Equal(2, run.Player.Life);
        Assert.True(run.Until(() => !run.Player._DodoHat_Holy.activeSelf, 3f));
        // Once the halo has gone, the terrain collider is on again and the dodo is back on the
        // ground.
        Assert.True(run.Player._TerrainCollider.enabled);
        Assert.Equal(0f, run.Player.transform.position.y, 1);
    }

    [Fact]
    public void SpeedyIndianaAndSpartaAbsorbAHit()
    {
        GameRun run = Aside(Run());
        run.Manager.ActivateBoostBonus();
        run.Player.PlayerGotHit();
        // Speedy absorbs the hit by ending, with no life lost.
        Assert.False(run.Manager.SpeedBonusActivated);
        // The waits keep the hits just over three seconds apart, longer than the halo lasted in
        // the previous test.
        run.Do("wait 3.1");
        run.Manager.ActivateIndianaBonus();
        run.Player.PlayerGotHit();
        Assert.False(run.Manager.IndyBonusActivated);
        run.Do("wait 3.1");
        run.Manager.ActivateSpartaBonus();
        run.Player.PlayerGotHit();
        // Sparta absorbs the hit without ending, and the life count stays at 3.
        Assert.True(run.Manager.SpartaBonusActivated);
        Assert.Equal(3, run.Player.Life);
    }

    [Fact]
    public void LastLifeLostToAnEnemyCrawlsThenShowsTheEndScreen()
    {
        GameRun run = Aside(Run());
        DodoEnemyBehaviour hedgehog = Hedgehog(run);
        run.Player.Life = 1;
        Touch(run, hedgehog);
        // With no life left, the dodo stays on the ground. It then crawls 0.7 forward before the
        // end screen shows.
        Assert.True(run.Player.PlayerOnGround());
        float z = run.Player.transform.position.z;
        Shows(run, "GameOverPanel: shown", 3f);
        Assert.Equal(z + 0.7f, run.Player.transform.position.z, 1);
        Assert.Equal(Death.HitByEnemy, run.Player._DeathReason);
        Assert.True(run.Manager.GameIsOver);
    }

    [Fact]
    public void ColliderHitWhileOnTheGroundEndsTheRun()
    {
        GameRun run = Aside(Run());
        DodoEnemyBehaviour hedgehog = Hedgehog(run);
        // The kill box 3 ahead is reached after the last life is lost to the hedgehog. The
        // recorded reason is the collision, not the enemy.
        Box(run, "DODO_COL_KILL");
        run.Player.Life = 1;
        Touch(run, hedgehog);
        Shows(run, "GameOverPanel: shown", 2f);
        Assert.Equal(Death.HitByCollision, run.Player._DeathReason);
    }

    [Fact]
    public void PushedOutOfTheZoneOnTheLastLifeEndsTheRun()
    {
        GameRun run = Aside(Run());
        run.Player.Life = 1;
        // A block box on the dodo's lane, 3 ahead, pushes the dodo back until it leaves the zone.
        Box(run, "DODO_COL_BLOCK");
        Assert.True(run.Until(() => run.Player.PlayerOnGround(), 3f));
        Shows(run, "GameOverPanel: shown", 3f);
        Assert.Equal(Death.ExitZone, run.Player._DeathReason);
    }

    [Fact]
    public void ExplosionOnTheLastLifeEndsTheRun()
    {
        GameRun run = Aside(Run());
        run.Player.Life = 1;
        // A pooled red ant set right at the dodo with a range of 2, so its explosion reaches the
        // dodo.
        RedAntBehaviour ant = ObjectPool.Instance.GetObjectForType("RedAnt").GetComponent<RedAntBehaviour>();
        ant.ExplosionRange = 2f;
        ant.transform.position = run.Player.transform.position;
        Shows(run, "GameOverPanel: shown", 1f);
        Assert.Equal(Death.Explosion, run.Player._DeathReason);
    }
}
