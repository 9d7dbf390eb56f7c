// DodoGame: the run, with its parameter assets, prefabs and the inspector's wiring, built in code.
using System;
using System.Collections.Generic;
using System.Reflection;
using TELVOVIO.Engine;
using UnityEngine;

public static partial class Scenes
{
    // The project's assets: parameter objects and prefabs, shared by the scenes that use them.
    public class Assets
    {
        /// <summary>
        /// Parameter assets that BuildAssets creates with ScriptableObject.CreateInstance and
        /// BuildGame hands to the game manager; none of them is loaded from disk.
        /// </summary>
        public DodoGameParameters Game;
        public DodoEnemyParameters Enemies;
        public DodoSoundParameters Sounds;
        public DodoFXParameters Fx;
        /// <summary>
        /// The ObjectPool receives a copy of this list in BuildGame. Pickup adds to it while the
        /// pickups are built, and BuildAssets later adds enemies, projectiles, the trigger zone and
        /// the bee death effect in one batch.
        /// </summary>
        public List<GameObject> Pooled = new List<GameObject>();
        /// <summary>
        /// These are read only after BuildWaves and BuildBlocks have run. BeginBlock goes into the
        /// wave parameters, and StartBlock and SpeedBlock go into the block manager.
        /// </summary>
        public GameObject BeginBlock, StartBlock, SpeedBlock;
        /// <summary>
        /// Every block prefab. BuildGame copies this list into the block manager, and the blocks
        /// test scene lists each prefab's DodoGameBlock.
        /// </summary>
        public List<GameObject> AllBlocks = new List<GameObject>();
        public Dictionary<string, GameObject> Waves = new Dictionary<string, GameObject>();
    }

    /// <summary>
    /// The most recently built set. BuildGame and BuildTestingBlocks each replace it by calling
    /// BuildAssets, and the helpers below read it while the set is still being built.
    /// </summary>
    public static Assets _Assets;

    /// <summary>
    /// Builds every parameter asset and prefab into a new Assets object. The order of steps matters
    /// because later steps read objects made earlier: FX prefabs come before their self-destroy
    /// scripts, pickups before the item lists, and blocks before the wave parameters.
    /// </summary>
    public static void BuildAssets()
    {
        // This is assigned to _Assets before anything else because Pickup adds to _Assets.Pooled
        // while this method is still running. Otherwise those adds would land in the previous set,
        // or on a null reference on the first build.
        Assets a = _Assets = new Assets();
        a.Fx = ScriptableObject.CreateInstance<DodoFXParameters>();
        // FillAssets replaces every GameObject and GameObject[] field of the effect parameters
        // with a blank particle prefab. Class-typed groups inside this asset are left as they are,
        // because only the sound pass recurses.
        FillAssets(a.Fx, false);
        // This is set after the fill, which touches only GameObject-typed fields, so the value is
        // kept.
        a.Fx.Dodo_TopGunPosition = new Vector3(0.5f, 0.5f, 0f);
        // The one-shot effects the scripts leave behind carry their self-destroy script on the prefab.
        foreach (GameObject fx in new[] { a.Fx.Item_Sparkle, a.Fx.FeatherPick, a.Fx.Projectile_Hit })
        {
            // These three fields hold prefabs that FillAssets has just made, so this loop must
            // come after it. Item_Sparkle is reused below as the item particle.
            fx.AddComponent<JD_SelfDestroyParticle>();
        }
        a.Sounds = ScriptableObject.CreateInstance<DodoSoundParameters>();
        // The sound pass also creates each class-typed group field and fills it the same way. That
        // is why Music is not null on the next lines.
        FillAssets(a.Sounds, true);
        a.Sounds.Music.MusicTransitionTime = 0.5f;
        a.Sounds.Music.MusicTurnDownTime = 0.5f;
        a.Sounds.Music.MusicTurnDownStrength = 0.3f;

        a.Game = ScriptableObject.CreateInstance<DodoGameParameters>();
        // Plain gameplay values. The hit camera curve is Flat(0f), which stays at zero across its
        // whole range.
        a.Game._GameplayParam = new DodoGameplayParameters
        {
            _Life = 3, _HitTime = 1f, _OnGroundTime = 1f, _HitCameraTime = 0.5f, _HitCameraCurve = Flat(0f),
            _DodoJumpForce = 9f, _DodoMoveFactor = 1f, _DodoJumpFactor = 1f, _DodoMoveSmooth = 8f, _DodoJumpSmooth = 6f,
            _DodoMoveDrag = 0.1f, _Gravity = new Vector3(0f, -30f, 0f), _DistanceBeforeDying = -3f,
            _LevelSpeed = 6f, _LevelMaxSpeed = 14f, _DistanceDisplayFactor = 1f, _TouchSensibility = 2f,
            _DifficultyIncreaseSpeedPourcent = 10f, _MaxFeatherCount = 3, _PointPerEgg = 10, _PointPerMeter = 1,
            _PointPerEnemyKilled = 50, _TimeToBreakEggComboChain = 1f,
            _PlayableZone = new PlayableZoneParameters { bottomZLimit = 0f, topZLimit = 6f, width = 8f },
        };
        // Kept in a local because the pickup and projectile prefabs built below are stored into it
        // afterwards.
        ItemParameters items = a.Game._ItemParam = new ItemParameters
        {
            _fDistanceToNextItem_Min = 60f, _fDistanceToNextItem_Max = 90f,
            _SpeedBonusLevelEffect = 50f, _SpeedBonusPlayerEffect = 50f, _SpeedBonusDuration = 8f, _SpeedBonusTransitionPower = 2f,
            _TopGunBonusDuration = 3f, _TopGunAltitude = 2f, _TopGunSpeed = 6f, _TopGunTakeOffDuration = 0.5f, _TopGunLandingDuration = 0.5f,
            _TopGunSpeedCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.2f, 1f), new Keyframe(0.8f, 1f), new Keyframe(1f, 0f)),
            _TopGunTakeOffCurve = Linear(), _TopGunLandingCurve = new AnimationCurve(new Keyframe(0f, 1f, -1f, -1f), new Keyframe(1f, 0f, -1f, -1f)),
            _HatFlickAnimation = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.25f, 0f), new Keyframe(0.5f, 1f), new Keyframe(0.75f, 0f), new Keyframe(1f, 1f)),
            _IndianaBonusRange = 25f, _IndianaBonusMultiplier = 2, _IndianaBonusDuration = 6f, _LeonidasBonusDuration = 6f,
            _EggTransitionCurve = Linear(), _EggTransitionTime = 0.3f,
            _RandomBonusIndianaChance = 1f, _RandomBonusLeonidasChance = 1f, _RandomBonusSpeedyChance = 1f, _RandomBonusTopGunChance = 1f,
            _shoot = new ShootParameters
            {
                _bulletDuration = 8f, _bulletGrenadeShootInterval = 0.5f, _bulletWatermelonShootInterval = 0.7f, _bulletComboShootInterval = 0.5f,
                _bulletGrenadeSpeed = 12f, _bulletGrenadeLifeTime = 1.5f, _bulletWatermelonShootCount = 3, _bulletWatermelonSpreadAngle = 60f,
                _bulletWatermelonSpeed = 10f, _bulletWatermelonLifeTime = 1.5f,
            },
        };
        // The UISprite is added to the same prefab object that the GUI parameters already
        // reference.
        a.Game._GUIParam = new GUIParameters { _WarningSignPrefab = Prefab("WarningSign"), _WarningSignCount = 5 };
        a.Game._GUIParam._WarningSignPrefab.AddComponent<UISprite>();

        // Pickups.
        GameObject egg = Pickup<DodoEggItem>("Egg");
        // Pickup has already added DodoEggItem, so GetComponent finds it. The two render nodes
        // become children inside the egg prefab.
        DodoEggItem eggItem = egg.GetComponent<DodoEggItem>();
        eggItem._NormalRender = Node("NormalRender", egg);
        eggItem._GoldRender = Node("GoldRender", egg);
        eggItem._GoldDisparitionCurve = Linear();
        items._EggPrefab = egg;
        // Each pickup is a static trigger sphere of radius 0.5 carrying its item script, and
        // Pickup has already put it in the pooled list. The jump bonus prefab is named Feather.
        items._LifePrefab = Pickup<DodoLifeItem>("Life");
        items._RandomBonusPrefab = Pickup<DodoRandomBonusItem>("RandomBonus");
        items._SpeedyBonusPrefab = Pickup<DodoBoostBonusItem>("SpeedyBonus");
        items._TopGunBonusPrefab = Pickup<DodoTopGunBonusItem>("TopGunBonus");
        items._IndianaBonusPrefab = Pickup<DodoIndianaBonusItem>("IndianaBonus");
        items._LeonidasBonusPrefab = Pickup<DodoSpartaBonusItem>("LeonidasBonus");
        items._GrenadeBonusPrefab = Pickup<DodoGrenadeBonusItem>("GrenadeBonus");
        items._WatermelonBonusPrefab = Pickup<DodoWatermelonBonusItem>("WatermelonBonus");
        items._JumpBonusPrefab = Pickup<DodoJumpBonusItem>("Feather");
        items._ItemParticle = a.Fx.Item_Sparkle;
        // The spawn list holds only the random bonus prefab. The other bonus prefabs are still
        // built and assigned to their own fields.
        items._ItemToSpawn = new[] { items._RandomBonusPrefab };
        // Projectile does not add to Pooled, so both bullets are added in the batch below.
        items._shoot._bulletGrenadePrefab = Projectile<DodoBullet>("GrenadeBullet", 0.3f);
        items._shoot._bulletWatermelonPrefab = Projectile<DodoBullet>("WatermelonBullet", 0.4f);

        // Enemies and their projectiles.
        DodoEnemyParameters e = a.Enemies = ScriptableObject.CreateInstance<DodoEnemyParameters>();
        // Enemy gives each prefab a moving trigger sphere of radius 0.6 and a Render child with an
        // Animator. The mole and bee wiring below depends on that Animator.
        e._HedgehogPrefab = Enemy<HedgehogBehaviour>("Hedgehog");
        e._HedgehogPrefab.GetComponent<HedgehogBehaviour>()._StingsGameObject = Node("Stings", e._HedgehogPrefab);
        e._BeesPrefab = Enemy<BeesBehaviour>("Bee");
        // The bee prefab refers to itself as its following-bee prefab.
        e._BeesPrefab.GetComponent<BeesBehaviour>()._FollowingBeePrefab = e._BeesPrefab;
        e._TurnBeesPrefab = Enemy<TurnBeesBehaviour>("TurnBee");
        e._TatouPrefab = Enemy<TatouBehaviour>("Tatou");
        e._AnteaterPrefab = Enemy<AnteaterBehaviour>("Anteater");
        e._AnteaterPrefab.GetComponent<AnteaterBehaviour>()._AntInitPosition = new Vector3(0f, 0.5f, -1f);
        e._MolePrefab = Enemy<MoleBehaviour>("Mole");
        MoleBehaviour mole = e._MolePrefab.GetComponent<MoleBehaviour>();
        // Hand is a child of the mole prefab. It is placed after Node has zeroed its local
        // position.
        mole._MoleHand = Node("Hand", e._MolePrefab).transform;
        mole._MoleHand.localPosition = new Vector3(0.3f, 0.5f, 0f);
        // _Render is the Render child made by Enemy, so the Animator lookup on the next line finds
        // the one Enemy added. The catcher is given the mole behaviour.
        mole._Render.AddComponent<MoleAnimEventCatcher>()._MoleBvh = mole;
        // Adds a LaunchProjectile event at time 0.3 to the Shoot clip of that Animator.
        mole._Render.GetComponent<Animator>().AddClipEvent("Shoot", 0.3f, "LaunchProjectile");
        // Both bee kinds get the same catcher wiring on their Render child.
        foreach (GameObject bee in new[] { e._BeesPrefab, e._TurnBeesPrefab })
        {
            BeeAnimEventCatcher catcher = bee.GetComponent<DodoEnemyBehaviour>()._Render.AddComponent<BeeAnimEventCatcher>();
            // Both lookups run on either prefab, and a behaviour the prefab lacks comes back null.
            catcher._BeeBvh = bee.GetComponent<BeesBehaviour>();
            catcher._TurnBeeBvh = bee.GetComponent<TurnBeesBehaviour>();
            // The catcher sits on the Render child, whose Animator came from Enemy. The Attack
            // clip gets a Byte event at time 0.1.
            catcher.GetComponent<Animator>().AddClipEvent("Attack", 0.1f, "Byte");
        }
        // The hedgehog's spike is a moving trigger sphere of radius 0.25.
        e._HedgehogParam = new DodoEnemyParameters.DodoHedgehogParameters
        {
            _iLife = 1, _fSpeedFactor = 1f, _fScaleFactor = 1f, _fEntrySpeedVariation = Linear(), _fLeavingSpeedVariation = Linear(),
            _ProjectilePrefab = Projectile<HedgehogSpike>("HedgehogSpike", 0.25f),
        };
        e._BeesParam = new DodoEnemyParameters.DodoBeesParameters { _iLife = 1, _fSpeedFactor = 1f, _fScaleFactor = 1f, _DistanceToAttack = 1.5f };
        // _iLife is 2 for Tatou and the anteater, and 1 for the other enemies.
        e._TatouParam = new DodoEnemyParameters.DodoTatouParameters
        {
            _iLife = 2, _fSpeedFactor = 1f, _fScaleFactor = 1f, _AccelerationCurve = Linear(), _DecelerationCurve = Linear(),
            _AccelerationTime = 1f, _DecelerationTime = 1f,
        };
        e._AnteaterParam = new DodoEnemyParameters.DodoAnteaterParameters
        {
            _iLife = 2, _fSpeedFactor = 1f, _fScaleFactor = 1f,
            _BlackAntPrefab = Ant<BlackAntBehaviour>("BlackAnt"), _RedAntPrefab = Ant<RedAntBehaviour>("RedAnt"),
        };
        // The red ant's explosion gets the same self-destroy script as the FX assets above, but it
        // is not stored in the effect parameters.
        e._AnteaterParam._RedAntPrefab.GetComponent<RedAntBehaviour>().ExplosionFX = Fx("AntExplosion");
        e._AnteaterParam._RedAntPrefab.GetComponent<RedAntBehaviour>().ExplosionFX.AddComponent<JD_SelfDestroyParticle>();
        // The mole's spike is a separate prefab of the same HedgehogSpike type, with the same
        // radius.
        e._MoleParam = new DodoEnemyParameters.DodoMoleParameters { _iLife = 1, _fSpeedFactor = 1f, _fScaleFactor = 1f, _ProjectilePrefab = Projectile<HedgehogSpike>("MoleSpike", 0.25f) };
        // The default parameter groups keep the values their constructors give.
        e._DefaultHedgehogParam = new DodoEnemyParameters.DodoDefaultHedgehogParameters();
        e._DefaultBeesParam = new DodoEnemyParameters.DodoDefaultBeesParameters();
        e._DefaultTatouParam = new DodoEnemyParameters.DodoDefaultTatouParameters();
        e._DefaultAnteaterParam = new DodoEnemyParameters.DodoDefaultAnteaterParameters();
        e._DefaultMoleParam = new DodoEnemyParameters.DodoDefaultMoleParameters();
        // The trigger zone is a prefab with a trigger BoxCollider and the zone script. It has no
        // Rigidbody.
        e._TriggerZone = Prefab("TriggerZone");
        e._TriggerZone.AddComponent<BoxCollider>().isTrigger = true;
        e._TriggerZone.AddComponent<DodoEnemyZoneTrigger>();
        // Pickups are already in Pooled, so this batch adds only what Pickup did not: the enemies,
        // the trigger zone, both spikes, both ants, both bullets and the Bee_Die effect from the
        // FX fill.
        a.Pooled.AddRange(new[]
        {
            e._HedgehogPrefab, e._BeesPrefab, e._TurnBeesPrefab, e._TatouPrefab, e._AnteaterPrefab, e._MolePrefab, e._TriggerZone,
            e._HedgehogParam._ProjectilePrefab, e._MoleParam._ProjectilePrefab, e._AnteaterParam._BlackAntPrefab, e._AnteaterParam._RedAntPrefab,
            items._shoot._bulletGrenadePrefab, items._shoot._bulletWatermelonPrefab, a.Fx.Bee_Die,
        });

        // These run after Pooled is filled and before the wave parameters. Those parameters read
        // a.BeginBlock from whatever these builders stored there.
        BuildWaves(a);
        BuildBlocks(a);
        a.Game._WaveParam = new DodoWaveParameters { _BeginBlock = a.BeginBlock, _fDistanceToNextWave_Min = 20f, _fDistanceToNextWave_Max = 35f };
    }

    // Every GameObject field of a parameter asset (and of its groups) gets a blank sound or effect asset named like it.
    private static void FillAssets(object asset, bool sounds)
    {
        // GetFields() with no flags returns public fields only, so non-public fields are never
        // filled.
        foreach (FieldInfo field in asset.GetType().GetFields())
        {
            if (field.FieldType == typeof(GameObject))
            {
                string name = field.Name;
                // The clip count depends on the field name: Countdown gets 3, GemSound 5,
                // GoldGemSound 3, and every other field 1.
                int clips = name == "Countdown" ? 3 : name == "GemSound" ? 5 : name == "GoldGemSound" ? 3 : 1;
                // A sound loops when its name starts with Music, ends with Loop, or is Idle,
                // Projectile, Roll or Stunned. For example, a name starting with Music loops,
                // while Jump would play once.
                bool loop = name.StartsWith("Music") || name.EndsWith("Loop") || name == "Idle" || name == "Projectile" || name == "Roll" || name == "Stunned";
                // An effect loops when its name starts with Dodo_Run, ends with Aura, or is
                // Dodo_TopGun or Dodo_BoosterEgg. Every other effect plays once, for Fx's default
                // one second.
                field.SetValue(asset, sounds ? Sound(name, clips, loop) : Fx(name, name.StartsWith("Dodo_Run") || name.EndsWith("Aura") || name == "Dodo_TopGun" || name == "Dodo_BoosterEgg"));
            }
            else if (field.FieldType == typeof(GameObject[]))
            {
                // An array field gets two blank effects, named after the field with _0 and _1
                // appended.
                field.SetValue(asset, new[] { Fx(field.Name + "_0"), Fx(field.Name + "_1") });
            }
            else if (sounds && field.FieldType.IsClass && field.FieldType != typeof(string))
            {
                // Only the sound pass reaches this branch. A class-typed field other than string
                // is replaced by a new instance from its parameterless constructor and filled
                // recursively. The GameObject and GameObject[] checks come first, so those types
                // never land here.
                object group = Activator.CreateInstance(field.FieldType);
                FillAssets(group, true);
                field.SetValue(asset, group);
            }
        }
    }

    // A prefab with a trigger sphere; moving ones carry a Rigidbody without gravity, so their triggers fire.
    private static GameObject Body(string name, float radius, bool moving)
    {
        GameObject go = Prefab(name);
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = radius;
        // Centred half a unit up with radius 0.5, so the sphere spans y = 0 to 1 above the
        // prefab's origin.
        sphere.center = new Vector3(0f, 0.5f, 0f);
        if (moving)
        {
            // Static bodies, the pickups, get no Rigidbody.
            go.AddComponent<Rigidbody>().useGravity = false;
        }
        return go;
    }

    /// <summary>
    /// Builds a static pickup prefab and adds it to _Assets.Pooled right away. BuildAssets must
    /// therefore have set _Assets before calling this.
    /// </summary>
    private static GameObject Pickup<T>(string name) where T : DodoPickableItem
    {
        GameObject go = Body(name, 0.5f, false);
        go.AddComponent<T>();
        _Assets.Pooled.Add(go);
        return go;
    }

    /// <summary>
    /// A moving trigger body with its script attached. The caller decides whether it goes into
    /// Pooled.
    /// </summary>
    private static GameObject Projectile<T>(string name, float radius) where T : Component
    {
        GameObject go = Body(name, radius, true);
        go.AddComponent<T>();
        return go;
    }

    /// <summary>
    /// An ant is a moving body of radius 0.3 plus a Render child with an Animator, which is stored
    /// in the behaviour's _Render.
    /// </summary>
    private static GameObject Ant<T>(string name) where T : AntBehaviour
    {
        GameObject go = Projectile<T>(name, 0.3f);
        GameObject render = Node("Render", go);
        render.AddComponent<Animator>();
        go.GetComponent<T>()._Render = render;
        return go;
    }

    /// <summary>
    /// A moving trigger body of radius 0.6 with its behaviour and an animated Render child.
    /// </summary>
    private static GameObject Enemy<T>(string name) where T : DodoEnemyBehaviour
    {
        GameObject go = Body(name, 0.6f, true);
        // AddComponent returns the behaviour itself, so _Render is set on the prefab's own
        // instance.
        T enemy = go.AddComponent<T>();
        enemy._Render = Node("Render", go);
        enemy._Render.AddComponent<Animator>();
        return go;
    }

    // DodoGame: the run.
    private static void BuildGame()
    {
        // Builds a fresh asset set every time the scene loads, which replaces _Assets.
        BuildAssets();
        Assets a = _Assets;
        // The pool gets a copy of Pooled, so anything added to Pooled later does not reach it.
        Node<ObjectPool>("ObjectPool", null)._Prefabs = new List<GameObject>(a.Pooled);
        Node<TutorialScreenActions>("TutorialScreen", null).m_screen = Node("Tutorial", null);
        Node<PopupPause>("PausePopupHolder", null).m_popup = Node("PausePopup", null);
        // The Resume button lives inside the popup and calls PopupPause.Toggle with a null
        // argument.
        Button("Resume", PopupPause.Instance.m_popup, () => PopupPause.Toggle(null));
        // Both start hidden and are watched only afterwards. The host stores their first hidden
        // state without printing it, so only their appearance prints.
        PopupPause.Instance.m_popup.SetActive(false);
        TutorialScreenActions.Instance.m_screen.SetActive(false);
        WatchShown(TutorialScreenActions.Instance.m_screen);
        WatchShown(PopupPause.Instance.m_popup);

        GameObject ground = Box(null, "Ground", "DODO_COL_GROUND", new Vector3(0f, -0.5f, 0f), new Vector3(40f, 1f, 200f), false);
        // The dodo's feet (their own layer) touch only the ground (its layer).
        EngineHost.RegisterLayer(9, "Ground");
        // Layer 9 is Ground and layer 10 is DodoFeet. The ground is put on 9 so the loop below can
        // single it out.
        EngineHost.RegisterLayer(10, "DodoFeet");
        ground.layer = 9;
        // For each of the 32 layers, contacts between DodoFeet and that layer are ignored unless
        // the layer is Ground. Layer 9 passes false and keeps its contacts, while layer 10 itself
        // and all other layers pass true.
        for (int layer = 0; layer < 32; ++layer)
        {
            Physics.IgnoreLayerCollision(10, layer, layer != 9);
        }

        DodoGameManager manager = Node<DodoGameManager>("GameManager", null);
        manager.gameObject.AddComponent<InGameDebugLog>();
        // The testing, editor and booster parameters are fresh instances with default values. The
        // other four come from the asset set.
        manager._TestingParams = ScriptableObject.CreateInstance<DodoTestingParameters>();
        manager._GameParams = a.Game;
        manager._EnemyParams = a.Enemies;
        manager._SoundParams = a.Sounds;
        manager._FxParams = a.Fx;
        manager._EditorParams = ScriptableObject.CreateInstance<DodoEditorParameters>();
        manager._BoosterParams = ScriptableObject.CreateInstance<DodoBoosterParameters>();
        manager.m_transitionPrefab = SceneTransitionPrefab();
        // The camera is a child of the manager, 8 up and 6 back in local space, and pitched 50
        // degrees about x.
        Camera camera = Node<Camera>("Main Camera", manager.gameObject);
        camera.tag = "MainCamera";
        camera.fieldOfView = 60f;
        camera.transform.localPosition = new Vector3(0f, 8f, -6f);
        camera.transform.localRotation = Quaternion.Euler(50f, 0f, 0f);
        manager._GameCamera = camera;
        // Folder transforms handed to the manager. The escape points folder sits 5 units forward
        // on z.
        manager._EnemyFolder = Node("Enemies", manager.gameObject).transform;
        manager._ProjectileFolder = Node("Projectiles", manager.gameObject).transform;
        manager._EscapePointsFolder = Node("EscapePoints", manager.gameObject).transform;
        manager._EscapePointsFolder.localPosition = new Vector3(0f, 0f, 5f);
        manager._EnemySounds = Node<DodoEnemySoundManager>("EnemySounds", null);

        DodoGameBlockManager blocks = Node<DodoGameBlockManager>("Blocks", null);
        // The block manager receives the start block, a one-item speed list and a copy of all
        // block prefabs.
        blocks._InitialBlock = a.StartBlock;
        blocks._SpeedBlockList = new List<GameObject> { a.SpeedBlock };
        blocks._AllBlocksPrefabList = new List<GameObject>(a.AllBlocks);

        // BuildHud binds buttons and tween callbacks to the manager's methods, so the manager must
        // exist first.
        manager._Player = BuildDodo(manager);
        manager._HUD = BuildHud(manager);
        manager._InGameHelp = BuildHelp();

        // The host evaluates these closures every frame. They read live objects, so the values
        // follow the game without the game reporting anything.
        Watch("State", () => manager.State.ToString());
        Watch("Tweaker", () => InGameTweaker.Instance.IsShown ? "shown" : "hidden");
        // GetCurrentHat is called twice: once for the null test and once for the name.
        Watch("Hat", () => manager._Player.GetCurrentHat() == null ? "none" : manager._Player.GetCurrentHat().name);
        // Both the current block and its active wave are checked for null, so this prints none
        // between waves or before the first block.
        Watch("Wave", () => blocks.CurrentBlock != null && blocks.CurrentBlock._ActiveWave != null ? blocks.CurrentBlock._ActiveWave.name : "none");
        // Lists looping sources that are playing at a volume above 0.5, with (Clone) removed,
        // sorted and joined by Names. Quieter sources and one-shot sources are left out.
        Watch("Music", () => Names<AudioSource>(source => source.isPlaying && source.loop && source.volume > 0.5f, source => source.name.Replace("(Clone)", "")));
    }

    private static DodoGameplayBehaviour BuildDodo(DodoGameManager manager)
    {
        GameObject dodo = Node("Dodo", null);
        dodo.tag = "Player";
        dodo.transform.position = new Vector3(0f, 0f, 1.5f);
        // The terrain sphere has radius 0.5 and is centred 0.5 up, so it spans y = 0 to 1. Unlike
        // the prefab bodies, it is not a trigger.
        SphereCollider sphere = dodo.AddComponent<SphereCollider>();
        sphere.radius = 0.5f;
        sphere.center = new Vector3(0f, 0.5f, 0f);
        // This Rigidbody keeps its default gravity, unlike the moving prefab bodies.
        dodo.AddComponent<Rigidbody>();
        // The feet keep the dodo on the ground while its terrain collider is off (invincibility, god mode).
        SphereCollider feet = Node<SphereCollider>("Feet", dodo);
        // With radius 0.25 centred 0.25 up, the feet also reach down to y = 0, the same lowest
        // point as the terrain sphere.
        feet.radius = 0.25f;
        feet.center = new Vector3(0f, 0.25f, 0f);
        // Layer 10 is DodoFeet, which BuildGame lets collide only with the Ground layer.
        feet.gameObject.layer = 10;
        DodoGameplayBehaviour player = dodo.AddComponent<DodoGameplayBehaviour>();
        player._PlayerController = dodo.AddComponent<DodoPlayerController>();
        // The same sphere serves as both the controller's and the behaviour's terrain collider, so
        // disabling it through either one affects both.
        player._PlayerController._TerrainCollider = sphere;
        player._TerrainCollider = sphere;
        player._SoundBehaviour = dodo.AddComponent<DodoSoundBehaviour>();
        // Half a unit up and half a unit forward from the dodo's origin.
        player._ShootOffset = new Vector3(0f, 0.5f, 0.5f);

        GameObject render = Node("Render", dodo);
        // The Animator sits on the Render child, and the catcher beside it is given the player.
        player._Animator = render.AddComponent<Animator>();
        render.AddComponent<DodoAnimEventCatcher>()._Player = player;
        // The clips' animation events.
        player._Animator.AddClipEvent("Jump", 0.05f, "Dodo_DoJump");
        // Three Run events at 0.1, 0.2 and 0.3 send three different run-sound messages.
        player._Animator.AddClipEvent("Run", 0.1f, "Dodo_PlayRunSound_FS");
        player._Animator.AddClipEvent("Run", 0.2f, "Dodo_PlayRunSound_PA");
        player._Animator.AddClipEvent("Run", 0.3f, "Dodo_PlayRunSound_KA");
        player._Animator.AddClipEvent("Landing", 0.05f, "Dodo_PlayRunSound_FS");
        // The trailing argument differs between the two clips: the hit effect gets 0 from DieHit
        // and 1 from DieBlock.
        player._Animator.AddClipEvent("DieHit", 0.2f, "Dodo_PlayHitFX", 0);
        // DieHit's events follow in time order: the hit effect at 0.2, the life check at 0.4, then
        // the crawl steps from 0.6 to 2.0.
        player._Animator.AddClipEvent("DieHit", 0.4f, "CheckLives");
        player._Animator.AddClipEvent("DieHit", 0.6f, "BeginCrawl");
        player._Animator.AddClipEvent("DieHit", 0.8f, "FirstCrawl");
        player._Animator.AddClipEvent("DieHit", 1.3f, "SecondCrawl");
        player._Animator.AddClipEvent("DieHit", 2.0f, "EndCrawl");
        player._Animator.AddClipEvent("DieBlock", 0.2f, "Dodo_PlayHitFX", 1);
        player._Animator.AddClipEvent("DieBlock", 1.0f, "EndKillByCollisionHit");

        // A second Animator under Render, with its own catcher that points at the same player.
        GameObject feathers = Node("Feathers", render);
        player._FeatherAnimator = feathers.AddComponent<Animator>();
        feathers.AddComponent<DodoAnimEventCatcher>()._Player = player;
        // Six feather nodes, Feather0 to Feather5. Only indexes 0, 1 and 2 start active.
        player._DodoFeather = new GameObject[6];
        for (int i = 0; i < 6; ++i)
        {
            player._DodoFeather[i] = Node("Feather" + i, feathers);
            player._DodoFeather[i].SetActive(i < 3);
        }
        for (int i = 1; i <= 3; ++i)
        {
            // For i = 1 to 3, this adds a Dodo_DisableFeather event at 0.5 to clips Feather01,
            // Feather02 and Feather03, with arguments 3, 4 and 5.
            player._FeatherAnimator.AddClipEvent("Feather0" + i, 0.5f, "Dodo_DisableFeather", 2 + i);
        }
        player._DodoHeadFeather = Node("HeadFeather", render);
        // Every hat and the shield start inactive. Only the halo is watched.
        player._DodoHat_Sombrero = Hat("Sombrero", render);
        player._DodoHat_Indy = Hat("IndyHat", render);
        player._DodoHat_Sparta = Hat("SpartaHelmet", render);
        player._DodoShield_Sparta = Hat("SpartaShield", render);
        player._DodoHat_TopGun = Hat("TopGunHelmet", render);
        player._DodoHat_Holy = Hat("Halo", render);
        WatchShown(player._DodoHat_Holy);
        return player;
    }

    /// <summary>
    /// A child of the render with a MeshRenderer, inactive when built.
    /// </summary>
    private static GameObject Hat(string name, GameObject parent)
    {
        GameObject hat = Node(name, parent);
        hat.AddComponent<MeshRenderer>();
        hat.SetActive(false);
        return hat;
    }

    private static DodoGameHUDManager BuildHud(DodoGameManager manager)
    {
        // The HUD manager sits on the UI root, and every panel below hangs under that root.
        GameObject root = Node<UIRoot>("UI Root", null).gameObject;
        DodoGameHUDManager hud = root.AddComponent<DodoGameHUDManager>();

        hud._HUDPanel = Node("HUDPanel", root);
        // Label also registers a watch, so each label prints its text whenever it is shown and not
        // empty.
        hud._EggLabel = Label("Eggs", hud._HUDPanel);
        hud._DistanceLabel = Label("Distance", hud._HUDPanel);
        hud._FeatherSprites = Sprites("FeatherSprite", hud._HUDPanel);
        hud._GoldFeatherSprite = Node<UISprite>("GoldFeatherSprite", hud._HUDPanel);
        hud._LifeSprites = Sprites("LifeSprite", hud._HUDPanel);
        foreach (UISprite life in hud._LifeSprites)
        {
            // A life appears by its tween from nothing.
            life.transform.localScale = Vector3.zero;
        }
        hud._LifeBackground = Node<UISprite>("LifeBackground", hud._HUDPanel);
        WatchShown(hud._HUDPanel);
        WatchShown(hud._GoldFeatherSprite.gameObject);
        // These two print how many of the three sprites are on screen. They print nothing while
        // the HUD panel is hidden, because null is never printed.
        Watch("Feathers", () => hud._HUDPanel.activeInHierarchy ? Shown(hud._FeatherSprites).ToString() : null);
        Watch("Lives", () => hud._HUDPanel.activeInHierarchy ? Shown(hud._LifeSprites).ToString() : null);

        hud._PausePanel = Node("PausePanel", root);
        // The pause button calls manager.PauseGame. Its watch reports disabled when the button is
        // hidden or UIButton.isEnabled is false.
        hud._PauseButton = Button("Pause", root, manager.PauseGame).gameObject;
        Watch("PauseButton", () => hud._PauseButton.activeInHierarchy && hud._PauseButton.GetComponent<UIButton>().isEnabled ? "enabled" : "disabled");
        // The shop button asks the manager for the booster named Life.
        Button("BoosterShop", hud._HUDPanel, () => manager.OnClickAchatBooster("Life"));

        // Builds three countdown digits, Countdown1 to Countdown3. Each scales from 2 down to 1
        // over one second, reports its end to manager.CountDownUpdate, and starts hidden.
        hud._CountDownTween = new UITweener[3];
        for (int i = 0; i < 3; ++i)
        {
            GameObject digit = Node("Countdown" + (i + 1), root);
            hud._CountDownTween[i] = Tween(digit, Vector3.one * 2f, Vector3.one, 1f);
            hud._CountDownTween[i].onFinished.Add(new EventDelegate(manager.CountDownUpdate));
            digit.SetActive(false);
            WatchShown(digit);
        }

        GameObject over = hud._GameOverPanel = Node("GameOverPanel", root);
        over.AddComponent<Tweener>();
        hud._LocalizationGameOverTitle = Label("GameOverTitle", over);
        hud._GameOverEggsLabel = Label("GameOverEggs", over);
        hud._GameOverDistanceLabel = Label("GameOverDistance", over);
        hud._GameOverEnemiesKilledLabel = Label("GameOverEnemies", over);
        hud._GameOverTotalLabel = Label("GameOverTotal", over);
        hud._GameOverBestScoreTrophy = Node<UISprite>("Trophy", over);
        WatchShown(hud._GameOverBestScoreTrophy.gameObject);
        // A single label is both the best-score label and its localization target. The
        // not-best-score pair on the next line works the same way.
        hud._GameOverBestScoreLabel = hud._LocalizationGameOverNewRecord = Label("NewRecord", over);
        hud._GameOverNotBestScoreLabel = hud._LocalizationGameOverNotNewRecord = Label("NotNewRecord", over);
        hud._GameOverValidateButton = Button("Validate", over, hud.HideEndScreen).gameObject;
        WatchShown(hud._GameOverValidateButton);
        // Declared first and assigned afterwards so each lambda can capture its own button. A
        // lambda inside a variable's initializer cannot read that variable.
        UIButton restart = null, quit = null;
        restart = Button("Restart", over, () => manager.RestartGame(restart));
        quit = Button("Quit", over, () => manager.QuitGame(quit));
        // The quit label is a child of the quit button.
        hud._LocalizationGameOverQuit = Label("QuitLabel", quit.gameObject);
        hud._GameOverNewScoreSound = Node("NewScoreSound", over).AddComponent<SoundElement>();
        hud._GameOverIncreaseScoreSound = Node("IncreaseScoreSound", over).AddComponent<SoundElement>();
        WatchShown(over);

        hud._WarningSignPanel = Node("WarningSigns", root);
        // Counts sign children that are active themselves, regardless of their parent. For
        // example, two active signs print 2.
        Watch("WarningSigns", () =>
        {
            int count = 0;
            foreach (Transform sign in hud._WarningSignPanel.transform)
            {
                count += sign.gameObject.activeSelf ? 1 : 0;
            }
            return count.ToString();
        });
        return hud;
    }

    // Three HUD sprites that scale in and out with their tween.
    private static UISprite[] Sprites(string name, GameObject parent)
    {
        // Each sprite is named with its index appended, for example LifeSprite0 to LifeSprite2.
        UISprite[] sprites = new UISprite[3];
        for (int i = 0; i < 3; ++i)
        {
            sprites[i] = Node<UISprite>(name + i, parent);
            // The tween grows from zero to full scale in 0.2 seconds. It is disabled here, so
            // nothing plays until something enables it.
            Tween(sprites[i].gameObject, Vector3.zero, Vector3.one, 0.2f).enabled = false;
        }
        return sprites;
    }

    // Sprites shown on screen: active and scaled up by their tween.
    private static int Shown(UISprite[] sprites)
    {
        int count = 0;
        foreach (UISprite sprite in sprites)
        {
            // A sprite counts when it is active in the hierarchy and its x scale is above 0.5. A
            // life still at zero scale does not count, and neither does a sprite 0.3 of the way
            // into its grow.
            count += sprite.gameObject.activeInHierarchy && sprite.transform.localScale.x > 0.5f ? 1 : 0;
        }
        return count;
    }

    private static DodoInGameHelp BuildHelp()
    {
        DodoInGameHelp help = Node<DodoInGameHelp>("InGameHelp", null);
        help.localizationKeys = new DodoInGameHelp.LocalizationKeys();
        // Both pop-ups are scene roots built by HelpPopUp.
        help.m_jumpPopUp = HelpPopUp("JumpsHelp");
        help.m_livesPopUp = HelpPopUp("LivesHelp");
        return help;
    }

    private static DodoInGameHelp.DodoBoosterTutorialPopUp HelpPopUp(string name)
    {
        DodoInGameHelp.DodoBoosterTutorialPopUp popUp = new DodoInGameHelp.DodoBoosterTutorialPopUp();
        popUp.m_gameObject = Node(name, null);
        GameObject background = Node(name + "Background", popUp.m_gameObject);
        // The background grows along y only, from (1, 0, 1) to full size in 0.3 seconds. Its tween
        // starts disabled.
        popUp.m_backgroundTweener = Tween(background, new Vector3(1f, 0f, 1f), Vector3.one, 0.3f);
        popUp.m_backgroundTweener.enabled = false;
        // The label's text starts empty, so its watch prints nothing until text is set.
        popUp.m_label = Label(name + "Label", popUp.m_gameObject);
        WatchShown(popUp.m_gameObject);
        return popUp;
    }
}

