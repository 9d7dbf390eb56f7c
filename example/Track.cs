// The track's prefabs: blocks with their level-design markers and colliders, and the enemy waves.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds one prefab per enemy wave through Wave, so each is registered in a.Waves under its
    /// own name. BuildBlocks reads a.Waves and looks up "ArenaWave", "HedgehogWave" and "BeesWave"
    /// by these exact strings, so this method must run first and those names must stay in step.
    /// </summary>
    private static void BuildWaves(Assets a)
    {
        // Each Wave call passes a difficulty (here 1) and a duration (8f), then one or more enemy
        // descriptions. The description's fields are set in an object initializer after its
        // constructor has picked the enemy type.
        Wave(a, "HedgehogWave", 1, 8f, new DodoEnemyInterface(DodoEnemyInterface.EnemyType.Hedgehog)
        {
            _sName = "Hedgehog", _vPosition = new Vector3(0f, 0f, 14f), _fActivationTime = 0.5f, _fTimeToReachDestination = 1.5f,
            _vDisplacementVector = new Vector3(0f, 0f, -4f), _ShootCount = 2, _FirstChargingTime = 1f, _ChargingTimeBetweenShots = 1f,
            _SpikeCount = 8, _SpikeSpeed = 4, _SpikeLifeTime = 3f, _TimeToRelease = 1f, _TimeToLeaveArea = 2f,
        });
        GameObject bees = Wave(a, "BeesWave", 1, 8f, new DodoEnemyInterface(DodoEnemyInterface.EnemyType.Bees)
        {
            _sName = "Bees", _vPosition = new Vector3(-4f, 0.5f, 12f), _ActivationType = DodoEnemyBehaviour.ActivationType.triggerByPlayer,
            _BeeCount = 4, _fBeeTimeBeforeEscape = 4f, _bDisplayWarning = true,
        });
        // The bees start by player trigger, so the wave gets a trigger zone. Rect takes x, y,
        // width and height, so this zone spans -4 to 4 on its first axis and 6 to 8 on its second.
        bees.GetComponent<DodoEnemyWave>()._TriggerZoneList.Add(new Rect(-4f, 6f, 8f, 2f));
        GameObject tatou = Wave(a, "TatouWave", 2, 8f, new DodoEnemyInterface(DodoEnemyInterface.EnemyType.Tatou)
        {
            _sName = "Tatou", _vPosition = new Vector3(0f, 0f, 25f), _ActivationType = DodoEnemyBehaviour.ActivationType.triggerByMap,
            _fTatouSpeed = 6f, _bDisplayWarning = true,
        });
        // The tatou starts by map trigger instead, with a zone of the same width placed at 12 to
        // 14.
        tatou.GetComponent<DodoEnemyWave>()._TriggerZoneList.Add(new Rect(-4f, 12f, 8f, 2f));
        Wave(a, "MoleWave", 2, 8f, new DodoEnemyInterface(DodoEnemyInterface.EnemyType.Mole)
        {
            _sName = "Mole", _vPosition = new Vector3(2f, 0f, 12f), _fActivationTime = 0.5f, _MoleShootNumber = 2,
            _MoleShootFrequency = 1f, _MoleShootSpeed = 4f, _MoleShootLifeTime = 3f, _TimeBeforeShoot = 1f,
        });
        // Through params, one wave can hold several enemies. This one holds two anteaters at
        // mirrored x positions (-3 and 3): one locks on the player, the other fires automatically
        // in a spread.
        Wave(a, "AnteaterWave", 3, 8f, new DodoEnemyInterface(DodoEnemyInterface.EnemyType.Anteater)
        {
            _sName = "AnteaterLock", _vPosition = new Vector3(-3f, 0f, 14f), _fActivationTime = 0.5f,
            _AntBehaviourType = AnteaterBehaviour.BehaviourType.LockPlayer, _AntType = AnteaterBehaviour.AntType.Black,
            _AntShootNumber = 2, _AntRotationSpeed = 60f, _AntTimeBetweenShoot = 1.5f, _AntBurstCount = 3, _AntBurstFrequency = 0.3f, _AntSpeed = 5f, _AntLifeTime = 4f,
        }, new DodoEnemyInterface(DodoEnemyInterface.EnemyType.Anteater)
        {
            _sName = "AnteaterSweep", _vPosition = new Vector3(3f, 0f, 14f), _fActivationTime = 0.5f,
            _AntBehaviourType = AnteaterBehaviour.BehaviourType.Automatic, _AntType = AnteaterBehaviour.AntType.Red,
            _AntShootNumber = 3, _AntAngleBetweenShoot = 20f, _AntTimeBetweenShoot = 1f, _AntBurstCount = 1, _AntSpeed = 4f, _AntLifeTime = 3f, _AntExplosionRange = 2f,
        });
        Wave(a, "TurnBeesWave", 3, 8f, new DodoEnemyInterface(DodoEnemyInterface.EnemyType.TurnBees)
        {
            _sName = "TurnBees", _vPosition = new Vector3(0f, 0.5f, 14f), _fActivationTime = 0.5f, _fBeeSpeed = 2f, _TurnBeeRadius = 1.5f,
            _TurnBeeCircleFactor = 1.2f, _TurnBeeGoDown = true, _BeeCount = 3, _TurnBeeTimeBetweenBee = 0.4f,
        });
        // The arena wave is shorter (5f) and mixes a hedgehog with bees. BuildBlocks keeps it out
        // of the classic blocks' pool and gives it only to the arena block.
        Wave(a, "ArenaWave", 1, 5f, new DodoEnemyInterface(DodoEnemyInterface.EnemyType.Hedgehog)
        {
            _sName = "ArenaHedgehog", _vPosition = new Vector3(-2f, 0f, 10f), _fActivationTime = 0.2f, _fTimeToReachDestination = 1f,
            _vDisplacementVector = new Vector3(0f, 0f, -3f), _FirstChargingTime = 1f, _SpikeCount = 6, _TimeToRelease = 0.5f,
        }, new DodoEnemyInterface(DodoEnemyInterface.EnemyType.Bees)
        {
            _sName = "ArenaBees", _vPosition = new Vector3(4f, 0.5f, 10f), _fActivationTime = 1f, _BeeCount = 3, _fBeeTimeBeforeEscape = 3f,
        });
    }

    /// <summary>
    /// Adds the wave component to a fresh prefab, fills it in, records it under name in a.Waves and
    /// returns the GameObject so callers can add trigger zones.
    /// </summary>
    private static GameObject Wave(Assets a, string name, int difficulty, float duration, params DodoEnemyInterface[] enemies)
    {
        GameObject go = Prefab(name);
        DodoEnemyWave wave = go.AddComponent<DodoEnemyWave>();
        wave._Difficulty = difficulty;
        wave._WaveDuration = duration;
        // Every wave is given the same a.Enemies object.
        wave._EnemyParams = a.Enemies;
        // Enemies are appended in the order they were passed.
        wave._EnemyList.AddRange(enemies);
        a.Waves[name] = go;
        return go;
    }

    /// <summary>
    /// Builds the track blocks, fills them with eggs, markers, colliders and waves, then links them
    /// with spawn weights. It relies on BuildWaves having already filled a.Waves.
    /// </summary>
    private static void BuildBlocks(Assets a)
    {
        // Takes a copy of every wave prefab and removes the arena wave by reference; what is left
        // is the wave pool for the two classic blocks.
        List<GameObject> waves = new List<GameObject>(a.Waves.Values);
        waves.Remove(a.Waves["ArenaWave"]);

        // BeginBlock gets no content, no waves and no next blocks here, and it is not added to
        // AllBlocks.
        a.BeginBlock = Block<DodoClassicGameBlock>("BeginBlock", 20f);
        a.StartBlock = Block<DodoClassicGameBlock>("StartBlock", 30f);
        Eggs(a.StartBlock, new Vector3(0f, 0f, 8f), 5, false);

        GameObject classicA = Block<DodoClassicGameBlock>("ClassicA", 30f);
        Eggs(classicA, new Vector3(0f, 0f, 4f), 5, true);
        Eggs(classicA, new Vector3(-2f, 0f, 18f), 4, false);
        // A solid box (not a trigger) tagged DODO_COL_BLOCK. Unity reports an error when a tag is
        // set that is not defined in the project, so every tag used with Box must exist there.
        Box(classicA, "Rock", "DODO_COL_BLOCK", new Vector3(3f, 0.5f, 15f), new Vector3(1.5f, 1f, 1.5f), false);
        Marker(classicA, DodoLDBonusItem.BonusType.random, new Vector3(-2f, 0f, 10f), false);
        Marker(classicA, DodoLDBonusItem.BonusType.Jump, new Vector3(2f, 0f, 24f), false);
        // Only this last jump marker is permanent.
        Marker(classicA, DodoLDBonusItem.BonusType.Jump, new Vector3(0f, 0f, 27f), true);
        // Each block gets its own copy of the pool, so changing one block's list leaves the
        // other's untouched.
        classicA.GetComponent<DodoGameBlock>()._WaveList = new List<GameObject>(waves);
        // Decor meshes sit under their own node, which carries the VPaintGroup.
        GameObject decor = Node("Decor", classicA);
        decor.AddComponent<VPaintGroup>();
        Mesh(decor, "Palm1", "DODO_Palm", true);
        Mesh(decor, "Palm2", "DODO_Palm", true);
        Mesh(decor, "Rock1", "DODO_Rock", true);
        Mesh(decor, "Grass1", "DODO_Grass", false);

        GameObject classicB = Block<DodoClassicGameBlock>("ClassicB", 30f);
        Eggs(classicB, new Vector3(1f, 0f, 6f), 6, false);
        Box(classicB, "Stump", "DODO_COL_KILL", new Vector3(-3.5f, 0.5f, 20f), new Vector3(1f, 1f, 1f), false);
        Box(classicB, "EndRound", "DODO_END_ROUND", new Vector3(0f, 1f, 28f), new Vector3(10f, 2f, 1f), true);
        // All six bonus markers go to the same spot (0, 0, 16). Each is a separate child, named
        // after its bonus type, for example "SpeedyMarker".
        DodoLDBonusItem.BonusType[] bonuses = { DodoLDBonusItem.BonusType.Speedy, DodoLDBonusItem.BonusType.TopGun, DodoLDBonusItem.BonusType.IndianaJones,
            DodoLDBonusItem.BonusType.Leonidas, DodoLDBonusItem.BonusType.Grenade, DodoLDBonusItem.BonusType.Watermelon };
        foreach (DodoLDBonusItem.BonusType bonus in bonuses)
        {
            Marker(classicB, bonus, new Vector3(0f, 0f, 16f), false);
        }
        classicB.GetComponent<DodoGameBlock>()._WaveList = new List<GameObject>(waves);

        GameObject arena = Block<DodoArenaGameBlock>("Arena", 30f);
        DodoArenaGameBlock arenaBlock = arena.GetComponent<DodoArenaGameBlock>();
        // The pause position at z 15 lies halfway along the arena's 30-unit length.
        arenaBlock._PausePosition = new Vector3(0f, 0f, 15f);
        arenaBlock._fCameraOffset = 2f;
        arenaBlock._CameraCurve = Linear();
        arenaBlock._WaveList = new List<GameObject> { a.Waves["ArenaWave"] };
        // The eggs start at z 20, after the pause position.
        Eggs(arena, new Vector3(-1f, 0f, 20f), 4, false);

        GameObject trunk = Block<DodoClassicGameBlock>("Trunk", 30f);
        // The door is a plain empty child node; the block only keeps a reference to it.
        trunk.GetComponent<DodoGameBlock>()._HollowLogDoor = Node("HollowLogDoor", trunk);
        // Enter and exit triggers sit at z 10 and 20. Five eggs from z 12, spaced 1.5 apart, end
        // at 18, so the group lies wholly between the triggers and is flagged as in the trunk.
        Box(trunk, "TrunkEnter", "DODO_TRUNK_ENTER", new Vector3(0f, 1f, 10f), new Vector3(8f, 3f, 1f), true);
        Box(trunk, "TrunkExit", "DODO_TRUNK_EXIT", new Vector3(0f, 1f, 20f), new Vector3(8f, 3f, 1f), true);
        Eggs(trunk, new Vector3(0f, 0f, 12f), 5, false).GetComponent<DodoLDEggGroup>()._bGroupInTrunk = true;
        trunk.GetComponent<DodoGameBlock>()._WaveList = new List<GameObject> { a.Waves["HedgehogWave"], a.Waves["BeesWave"] };

        // At 40 units, this block is longer than the others. Its first group of eight eggs covers
        // z 5 to 15.5 and ends in a gold egg; the second covers 25 to 35.5.
        a.SpeedBlock = Block<DodoClassicGameBlock>("SpeedBlock", 40f);
        Eggs(a.SpeedBlock, new Vector3(0f, 0f, 5f), 8, true);
        Eggs(a.SpeedBlock, new Vector3(-2f, 0f, 25f), 8, false);

        // Next takes block/weight pairs. Within each block the weights add up to 100: 50+50 here,
        // 40+30+30 for ClassicA, 50+25+25 for ClassicB.
        Next(a.StartBlock, classicA, 50f, classicB, 50f);
        Next(classicA, classicB, 40f, arena, 30f, trunk, 30f);
        Next(classicB, classicA, 50f, arena, 25f, trunk, 25f);
        Next(arena, classicA, 100f);
        Next(trunk, classicB, 100f);
        Next(a.SpeedBlock, classicA, 100f);
        // AllBlocks leaves out BeginBlock and SpeedBlock, which are reached only through their own
        // fields on a.
        a.AllBlocks.AddRange(new[] { a.StartBlock, classicA, classicB, arena, trunk });
    }

    /// <summary>
    /// The exit position (0, 0, length) sets how far along z the block reaches. The constraint
    /// makes sure later GetComponent&lt;DodoGameBlock&gt; calls find the added block.
    /// </summary>
    private static GameObject Block<T>(string name, float length) where T : DodoGameBlock
    {
        GameObject go = Prefab(name);
        T block = go.AddComponent<T>();
        block._ExitPosition = new Vector3(0f, 0f, length);
        return go;
    }

    /// <summary>
    /// next must alternate GameObject and float. An odd count fails on next[i + 1], and a weight
    /// written as an int literal such as 100 fails the (float) unboxing cast, which is why every
    /// call uses 100f.
    /// </summary>
    private static void Next(GameObject block, params object[] next)
    {
        for (int i = 0; i < next.Length; i += 2)
        {
            // Each entry stores both the prefab and its name, taken from the GameObject.
            block.GetComponent<DodoGameBlock>()._NextBlockList.Add(new DodoGameBlock.DodoNextBlock
            {
                _sBlockName = ((GameObject)next[i]).name, _GameBlock = (GameObject)next[i], _fSpawnPercentage = (float)next[i + 1],
            });
        }
    }

    /// <summary>
    /// Adds an egg group child at 'at'. Eggs are laid along z at 0, 1.5, 3 and so on; with
    /// goldLast, only the final one (for count 5, the one at 6) is gold. A count of 0 leaves the
    /// group empty.
    /// </summary>
    private static GameObject Eggs(GameObject block, Vector3 at, int count, bool goldLast)
    {
        DodoLDEggGroup group = Node<DodoLDEggGroup>("Eggs", block);
        group.transform.localPosition = at;
        for (int i = 0; i < count; ++i)
        {
            group._EggDescriptors.Add(new DodoLDEggGroup.DodoLDEggItemDescriptor(new Vector3(0f, 0f, i * 1.5f), goldLast && i == count - 1));
        }
        return group.gameObject;
    }

    private static void Marker(GameObject block, DodoLDBonusItem.BonusType type, Vector3 at, bool permanent)
    {
        // The marker's name is the enum name followed by "Marker".
        DodoLDBonusItem marker = Node<DodoLDBonusItem>(type + "Marker", block);
        marker.transform.localPosition = at;
        marker._bonusType = type;
        marker._Permanent = permanent;
    }

    /// <summary>
    /// Creates a child node with a tagged box collider. Center is relative to that new node, which
    /// stays at its default place under the parent.
    /// </summary>
    private static GameObject Box(GameObject parent, string name, string tag, Vector3 center, Vector3 size, bool trigger)
    {
        GameObject go = Node(name, parent);
        go.tag = tag;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    // A blank mesh (a quad) with its material, for the editor's compressor.
    private static void Mesh(GameObject parent, string name, string material, bool shadows)
    {
        GameObject go = Node(name, parent);
        Mesh mesh = new Mesh();
        // The four vertices form a unit square on the XZ plane. The two triangles 0-2-1 and 1-2-3
        // share the diagonal from 1 to 2.
        mesh.vertices = new[] { Vector3.zero, Vector3.right, Vector3.forward, new Vector3(1f, 0f, 1f) };
        mesh.triangles = new[] { 0, 2, 1, 1, 2, 3 };
        go.AddComponent<MeshFilter>().sharedMesh = mesh;
        MeshRenderer renderer = go.AddComponent<MeshRenderer>();
        // Each mesh gets its own new material whose name is the given material string; the shader
        // is looked up by name.
        renderer.sharedMaterials = new[] { new Material(Shader.Find("Diffuse")) { name = material } };
        renderer.castShadows = shadows;
    }
}
