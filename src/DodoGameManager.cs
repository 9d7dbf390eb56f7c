/*
 * Runs one endless-runner play session: a per-frame loop advances a state machine (loading,
 * pre-game countdown, in game, pause, game over), spaces enemy waves by distance travelled, times
 * bonuses kept as bit flags, and maintains the playable rectangle on the ground plane. Start sets
 * up the HUD, camera, gameplay parameters, escape points and tweak entries, then a coroutine fades
 * in from white and shows the tutorial before the HUD starts the game. Update does nothing until
 * that coroutine raises the started flag, and skips everything while paused. All pausing (popups,
 * application pause, tweak panel, tutorial) goes through PauseAllElements and UnpauseAllElements,
 * which freeze audio, registered animators, particle effects and the block manager together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TELVOVIO;
using TELVOVIO.Engine;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Implements the tweaker listener so that opening or closing the tweak panel calls back into
/// onDisplayTweak and onHideTweak; other scripts reach the game through the static instance.
/// </summary>
public class DodoGameManager : DodoGameScript, InGameTweaker.Listener
{
    // Private Members
    private float _fGameTime;
    /// <summary>
    /// Starting level speed copied into the block manager's speed fields; forced to 0 when the
    /// block manager is set to stop on start.
    /// </summary>
    private float _fSpeed;
    /// <summary>
    /// Speed-bonus ramp kept between 0 and 1 by UpdateSpeedModification, used to scale the level
    /// and player speed percentages.
    /// </summary>
    private float _fSpeedModifier;
    /// <summary>
    /// Starts at 1 in InitGameplayParam and only grows, by one per UpdateDifficulty call.
    /// </summary>
    private int _iWaveDifficulty;
    [HideInInspector]
    public bool Failure;

    // Public Members
    #region public members

    public DodoTestingParameters _TestingParams;
    public DodoGameParameters _GameParams;
    public DodoEnemyParameters _EnemyParams;
    public DodoSoundParameters _SoundParams;
    public DodoFXParameters _FxParams;
    public DodoEditorParameters _EditorParams;
    public DodoBoosterParameters _BoosterParams;
    public DodoGameplayBehaviour _Player;
    public DodoEnemySoundManager _EnemySounds;
    public DodoGameScore _Score;
    public DodoGameHUDManager _HUD;
    public DodoInput _InputManager;
    public Transform _EnemyFolder;
    public Transform _ProjectileFolder;
    public Transform _EscapePointsFolder;
    [HideInInspector]
    public float _fPlayableZoneOffset;
    [HideInInspector]
    public Vector2 _vPlayableZoneSize;
    public GameObject m_transitionPrefab;
    public Camera _GameCamera;
    [HideInInspector]
    public Rect _PlayableZone;
    /// <summary>
    /// Same rectangle widened by 1 unit on each x side and 1.5 units on each z side; see
    /// ComputePlayableZone.
    /// </summary>
    public Rect _PlayableHitboxZone;

    public DodoInGameHelp _InGameHelp;

    #endregion

    // Member var
    private bool m_bStart = false;
    /// <summary>
    /// Starts at LoadingGame, the enum's zero value, until code assigns another state.
    /// </summary>
    private GameState _State;
    /// <summary>
    /// Bit set of DodoBonusState values; several bonuses can be held at once, e.g. Grenade together
    /// with Indy.
    /// </summary>
    private DodoBonusState _bonusState;
    /// <summary>
    /// Timer shared by the Grenade and Watermelon bonuses; each new pickup of either restarts it.
    /// </summary>
    private float _fShootEllapsedTime = 0;
    /// <summary>
    /// Timer shared by the timed bonuses; Sparta and Indy activation reset it to 0, and UpdateBonus
    /// compares it with GetCurrentBonusDuration.
    /// </summary>
    private float _fBonusEllapsedTime = 0;

    // Waves management
    private float _fWaveTravelledDistance = 0;       //< The total distance travelled from the last wave
    /// <summary>
    /// Drawn at random between the wave parameters' minimum and maximum by SelectNextWaveTime.
    /// </summary>
    private float _fWaveInterval = 0;                //< The distance to travel certique without wave
    private bool _bNeedWaveSpawn;                     //< Indicate that wave spawn is required
    private InGameTweaker _InGameTweak = null;      //< Ingame Tweak
    /// <summary>
    /// Set in Awake by the first manager to wake; later ones leave it pointing at that first one.
    /// </summary>
    private static DodoGameManager _instance;       //< Directly access the GameManager
    private InGameDebugLog _InGameDebug = null;     //< display ingame Log box

    private float _fDodoAnimSpeed = 1f;
    /// <summary>
    /// Three points created by InstantiateEscapePoint at Start and returned by GetEscapePoint and
    /// GetClosestEscapePoint.
    /// </summary>
    private GameObject[] _EscapePoints = new GameObject[3];
    /// <summary>
    /// Particle systems to freeze during pause; RegisterFX keeps each entry unique.
    /// </summary>
    List<ParticleSystem> _FXList = new List<ParticleSystem>();
    /// <summary>
    /// Animators disabled during pause; RegisterAnimator keeps each entry unique.
    /// </summary>
    List<Animator> _AnimatorList = new List<Animator>();

    /// <summary>
    /// True while a pause or booster popup is open; OnApplicationPause checks it so it does not
    /// pause a second time.
    /// </summary>
    private bool _pauseState = false;

    /// <summary>
    /// Remaining seconds of in-game time during which FrameRateManager.OnUpdate is called each
    /// frame; counts down only in the InGame state.
    /// </summary>
    private float _fBenchmarkDuration = 10f;

    #region GetterPublic Members

    ////////////////////
    //Getter Accesor///
    ////////////////////

    enum DodoBonusState
    {
        /// <summary>
        /// Each value is a single bit so values can be OR-ed into _bonusState; asking
        /// ContainsBonusState for None always returns true, since masking with zero gives zero.
        /// </summary>
        None = 0,
        Speedy = (1 << 0),
        TopGun = (1 << 1),
        Indy = (1 << 2),
        Leonidas = (1 << 3),
        Grenade = (1 << 4),
        Watermelon= (1 << 5),
    }

    /// <summary>
    /// The current state lives in _State; Pause is entered only through PauseAllElements, and
    /// Onboarding is never assigned by this class.
    /// </summary>
    public enum GameState
    {
        LoadingGame = 0,
        PreGame = 1,
        InGame = 2,
        GameOver = 3,
        Pause = 4,
        Onboarding = 5,
    }

    /// <summary>
    /// Ranges from 0 (no speed bonus) to 1 (fully ramped in).
    /// </summary>
    public float SpeedModifier
    {
        get
        {
            return _fSpeedModifier;
        }
    }
    public int WaveDifficulty
    {
        get
        {
            return _iWaveDifficulty;
        }
    }
    public bool Started
    {
        get { return m_bStart; }
    }
    public GameState State
    {
        get { return _State; }
    }
    public bool GameIsOver
    {
        get { return _State == GameState.GameOver; }
    }
    public bool isLoadingGame
    {
        get { return _State == GameState.LoadingGame; }
    }
    public bool isInPreGame
    {
        get { return _State == GameState.PreGame; }
    }
    public bool isInGame
    {
        get { return _State == GameState.InGame; }
    }
    public bool isInPause
    {
        get { return _State == GameState.Pause; }
    }

    /// <summary>
    /// Game over counts as grounded without asking the player.
    /// </summary>
    public bool isOnGround
    {
        get { return _State == GameState.GameOver || _Player.PlayerOnGround(); }
    }

    public float DodoSpeedMultiplicator
    {
        get { return _fDodoAnimSpeed; }
    }

    /// <summary>
    /// Each flag is read from the bits in _bonusState, so several can be true at once.
    /// </summary>
    public bool SpeedBonusActivated { get { return ContainsBonusState(DodoBonusState.Speedy); } }
    public bool TopGunBonusActivated { get { return ContainsBonusState(DodoBonusState.TopGun); } }
    public bool IndyBonusActivated { get { return ContainsBonusState(DodoBonusState.Indy); } }
    public bool SpartaBonusActivated { get { return ContainsBonusState(DodoBonusState.Leonidas); } }
    public bool GrenadeBonusActivated { get { return ContainsBonusState(DodoBonusState.Grenade); } }
    public bool WatermelonBonusActivated { get { return ContainsBonusState(DodoBonusState.Watermelon); } }


    /// <summary>
    /// The getter hides a pending spawn request while Speedy or TopGun is active without clearing
    /// it, so the wave appears once those end; setting false also zeroes the travelled distance so
    /// the next gap is measured from the spawn.
    /// </summary>
    public bool NeedWaveSpawn
    {
        get
        {
            return _bNeedWaveSpawn && !SpeedBonusActivated && !TopGunBonusActivated;
        }
        set
        {
            _bNeedWaveSpawn = value;
            if (!_bNeedWaveSpawn)
                _fWaveTravelledDistance = 0.0f;
        }
    }

    #endregion

    /////////////////
    ///Accessor//////
    /////////////////
    public static DodoGameManager instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Null until Start runs InitInGameDebug.
    /// </summary>
    public InGameDebugLog InGameDebug
    {
        get { return _InGameDebug; }
    }

    // MonoBehaviour's Methods
    private void Awake()
    {
        // Only the first manager to wake claims the static instance; a second one does not replace
        // it.
        if (null == _instance)
        {
            _instance = this;
        }
    }

    /// <summary>
    /// If the block manager is missing, Start returns before anything runs, m_bStart stays false
    /// and Update never does any work. InitCamera must come before InitIngameTweak because the
    /// camera tweak handlers capture _GameCamera, and the first wave gap is drawn here so
    /// UpdateEnemies has a target.
    /// </summary>
    private void Start()
    {
        if (DodoGameBlockManager.instance == null)
            return;

        InitGUI();
        InitCamera();
        InitGameplayParam();
        InstantiateEscapePoint();
        SelectNextWaveTime();
        SelectNextItemSpawnTime();
        InitIngameTweak();
        InitInGameDebug();
        StartCoroutine(OnLoadingGame());
    }

    /// <summary>
    /// Covers the screen with white for one second, creates the input, marks the game started, then
    /// fades the white out at 3 alpha per second (about a third of a second; at 60 fps alpha drops
    /// 0.05 per frame, so 20 frames), waits half a second and shows the tutorial.
    /// </summary>
    private IEnumerator OnLoadingGame()
    {
        var startTime = Time.time;
        while (Time.time - startTime < 1f)
        {
            GraphicsUtilities.CoverScreenWithColor(Color.white);
            yield return new WaitForEndOfFrame();
        }

        _InputManager = new DodoInput(this);

        // From here Update starts running, while _State is still LoadingGame.
        m_bStart = true;

        float alpha = 1f;
        Color nColor = Color.white;
        while (alpha > 0)
        {
            nColor.a = alpha;
            GraphicsUtilities.CoverScreenWithColor(nColor);
            alpha -= 3f * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.5f);

        // The tutorial's start callback pauses every element and its end callback resumes them and
        // hands control to the HUD.
        TutorialScreenActions.ShowTutorial(
            OnLoadingGameStarted,
            OnLoadingGameEnded,
            false
        );
    }

    private void OnLoadingGameStarted()
    {
        PauseAllElements();
    }

    /// <summary>
    /// UnpauseAllElements sets InGame, so _State is then put back to LoadingGame; the game stays
    /// out of InGame until StartCountdown and the countdown move it on.
    /// </summary>
    private void OnLoadingGameEnded()
    {
        UnpauseAllElements();

        _State = GameState.LoadingGame;
        _HUD.OnStartGame();

        // God mode is turned on only when the testing parameters ask for it at start.
        if (_TestingParams.m_startInGodMode)
        {
            _Player.ActivateGodMode();
        }
    }

    public void OnDisplayHUDComplete()
    {
        StartCountdown();
    }

    /// <summary>
    /// PreGame with a game time of exactly 0 is the condition UpdateGameState uses to drive the HUD
    /// countdown.
    /// </summary>
    public void StartCountdown()
    {
        _State = GameState.PreGame;
        _fGameTime = 0f;
    }

    /// <summary>
    /// Detaches from the tweaker so it no longer calls back into a disabled manager.
    /// </summary>
    private void OnDisable()
    {
        if (null != _InGameTweak)
        {
            _InGameTweak.UnregisterListener(this);
        }
    }

    // Own's Methods
    private void InitIngameTweak()
    {
        // Each entry gives a minimum, a maximum, a label and a handler object; the controller
        // handlers share the gameplay parameter object, the enemy speed and scale handlers each
        // get one enemy's parameters, and the camera handlers get _GameCamera.
        _InGameTweak = Singleton<InGameTweaker>.Instance;
        _InGameTweak.RegisterListener(this);

        if (_InGameTweak != null)
        {
            _InGameTweak.RegisterParam(0.0f, 50.0f, "Touch Sensibility ", new DodoInGameTweaker.DodoTouchSensibility());
            _InGameTweak.RegisterParam(0.0f, 2f, "Distance Display Factor", new DodoInGameTweaker.DodoDistanceDisplayHandler());
            _InGameTweak.RegisterParam(0.0f, 20.0f, "Controller Factor", new DodoInGameTweaker.DodoControllerFactor(_GameParams._GameplayParam));
            _InGameTweak.RegisterParam(0.0f, 20.0f, "Controller Smooth", new DodoInGameTweaker.DodoControllerSmooth(_GameParams._GameplayParam));
            _InGameTweak.RegisterParam(0.01f, 2.0f, "Time.scale", new DodoInGameTweaker.DodoTimeScale());
            _InGameTweak.RegisterParam(0.0f, 20.0f, "Camera Speed", new DodoInGameTweaker.SpeedCamHandler());
            _InGameTweak.RegisterParam(0.0f, 90.0f, "MainCam Pitch", new DodoInGameTweaker.DodoCameraTweaker(
                _GameCamera,
                DodoInGameTweaker.DodoCameraTweaker.TweakCameraType.Pitch
            ));
            _InGameTweak.RegisterParam(0.0f, 90.0f, "MainCam Height", new DodoInGameTweaker.DodoCameraTweaker(
                _GameCamera,
                DodoInGameTweaker.DodoCameraTweaker.TweakCameraType.Height
            ));
            _InGameTweak.RegisterParam(0.0f, 120.0f, "MainCam FOV", new DodoInGameTweaker.DodoCameraTweaker(
                _GameCamera,
                DodoInGameTweaker.DodoCameraTweaker.TweakCameraType.FOV
            ));

            _InGameTweak.RegisterParam(0.0f, 2.0f, "Hedgehog Speed Factor", new DodoInGameTweaker.DodoEnemySpeedTweak(
                _EnemyParams._HedgehogParam
            ));
            _InGameTweak.RegisterParam(0.0f, 2.0f, "Bees Speed Factor", new DodoInGameTweaker.DodoEnemySpeedTweak(
                _EnemyParams._BeesParam
            ));
            _InGameTweak.RegisterParam(0.0f, 2.0f, "Tatou Speed Factor", new DodoInGameTweaker.DodoEnemySpeedTweak(
                _EnemyParams._TatouParam
            ));

            _InGameTweak.RegisterParam(0.0f, 4.0f, "Hedgehog Scale Factor", new DodoInGameTweaker.DodoEnemyScaleTweak(
                _EnemyParams._HedgehogParam
            ));
            _InGameTweak.RegisterParam(0.0f, 4.0f, "Bees Scale Factor", new DodoInGameTweaker.DodoEnemyScaleTweak(
                _EnemyParams._BeesParam
            ));
            _InGameTweak.RegisterParam(0.0f, 4.0f, "Tatou Scale Factor", new DodoInGameTweaker.DodoEnemyScaleTweak(
                _EnemyParams._TatouParam
            ));
        }
    }

    private void InitInGameDebug()
    {
        // Requires an InGameDebugLog component on this same GameObject; its visibility follows the
        // testing parameters.
        _InGameDebug = gameObject.GetComponent<InGameDebugLog>();
        _InGameDebug._bDisplayDebug = _TestingParams.m_displayInGameDebugLog;
    }

    /// <summary>
    /// Takes the Camera of the first direct child that has one; if no child has a camera, the value
    /// from the inspector is kept.
    /// </summary>
    public void InitCamera()
    {
        // just a convinient way to retreive the camera has we need it in GameManager
        for (int i = 0; i < transform.childCount; ++i)
        {
            Camera tCam = transform.GetChild(i).GetComponent<Camera>();
            if (tCam != null)
            {
                _GameCamera = tCam;
                break;
            }
        }
    }

    /// <summary>
    /// Resets difficulty, time, distance and score for a new run. All four block manager speed
    /// fields get the same value so the run begins with no acceleration, and the gameplay gravity
    /// is written to Physics.gravity, which affects every rigidbody in the scene.
    /// </summary>
    public void InitGameplayParam()
    {
        _iWaveDifficulty = 1;

        _fSpeed = _GameParams._GameplayParam._LevelSpeed;

        if (DodoGameBlockManager.instance._StopOnStart == true)
        {
            _fSpeed = 0;
        }

        DodoGameBlockManager.instance._fBaseSpeed = _fSpeed;
        DodoGameBlockManager.instance.InitialSpeed = _fSpeed;
        DodoGameBlockManager.instance._fTargetSpeed = _fSpeed;
        DodoGameBlockManager.instance._fCurrentSpeed = _fSpeed;

        if (_Player != null)
            _Player.ReinitPlayerParam();

        DodoGameBlockManager.instance.ResetDistanceTravelled();
        _fGameTime = 0;

        Physics.gravity = _GameParams._GameplayParam._Gravity;

        // A new score object is created on each call, so a previous score is not carried over.
        _Score = new DodoGameScore();
        _Score.OnInit();
    }

    /// <summary>
    /// Falls back to a HUD manager on this GameObject when none was assigned.
    /// </summary>
    private void InitGUI()
    {
        if (!_HUD)
            _HUD = GetComponent<DodoGameHUDManager>();
        if (_HUD)
            _HUD.OnInit();
    }

    /// <summary>
    /// Puts the player back in the InGame state with the booster's life count, running instead of
    /// lying on the ground, and one second later raises the block manager's target speed to its
    /// death speed.
    /// </summary>
    public void ReviveDodo()
    {
        // Reset failed variable
        Failure = true;
        DodoGameManager.instance._Player._bCrawl = false;
        // Give all lives to dodo
        _Player.Life = DodoGameManager.instance._BoosterParams.m_LifeBonusLives;
        _Player.RemoveDodoState(DodoGameplayBehaviour.DodoState.OnTheGround);
        _Player.SetDodoState(DodoGameplayBehaviour.DodoState.Run);
        _Player.ActivateEgg();
        _Player.SetHitState();
        _Player.CheckLives();
        _State = GameState.InGame;
        _HUD.ActivateLifes(true);

        // Invoke finds the method by its name string, so renaming SetMyState stops this delayed
        // call without a compile error.
        Invoke("SetMyState", 1f);
    }

    private void SetMyState()
    {
        DodoGameBlockManager.instance._fTargetSpeed = DodoGameBlockManager.instance._fDeathSpeed;
    }

    /// <summary>
    /// The zone is rebuilt first so the later steps use this frame's rectangle. Because all timers
    /// here advance only inside these calls, pausing freezes wave distance, bonus and shooting
    /// timers.
    /// </summary>
    private void Update()
    {
        if (DodoGameBlockManager.instance == null ||
            m_bStart == false ||
            _State == GameState.Pause) return;

        ComputePlayableZone();
        UpdateGameState();
        UpdateEnemies();
        UpdateBonus();
        UpdateShoot();
    }

    private void UpdateGameState()
    {
        if (_State == GameState.InGame)
        {
            _fGameTime += Time.deltaTime;

            // Benchmarking runs only while time remains in _fBenchmarkDuration and the
            // FrameRateManager singleton exists.
            if (_fBenchmarkDuration > 0f && Singleton<FrameRateManager>.Instance)
            {
                _fBenchmarkDuration -= Time.deltaTime;
                Singleton<FrameRateManager>.Instance.OnUpdate();
            }
        }
        else if (_State != GameState.GameOver)
        {
            // _fGameTime only grows in InGame, so in PreGame this check stays true every frame and
            // the HUD countdown is polled until StartCountdown on the HUD returns false, which
            // switches to InGame.
            if (_State == GameState.PreGame &&
                _fGameTime == 0)
            {
                bool end = !_HUD.StartCountdown();
                if (end)
                    _State = GameState.InGame;
            }
        }
    }

    // Function called by the player when it's death
    public void PlayerIsDead()
    {
        // In GameOver, wave progress stops, CanGrabBonus refuses pickups and game time no longer
        // advances.
        _State = GameState.GameOver;
    }

    /// <summary>
    /// Enemy sounds update in every unpaused state, but waves only progress in game. Example: with
    /// a 50-unit gap and 2 units per frame, 25 frames bring the distance to 50 and the next frame
    /// requests a wave and draws a new gap.
    /// </summary>
    private void UpdateEnemies()
    {
        _EnemySounds.OnUpdate();

        // Do not spawn enemies if dodo is actually dead
        if (_State != GameState.InGame) return;

        if (NeedWaveSpawn == false &&
            SpeedBonusActivated == false &&
            TopGunBonusActivated == false)
        {
            if (_fWaveTravelledDistance < _fWaveInterval)
            {
                _fWaveTravelledDistance += DodoGameBlockManager.instance.DeltaDistance;
            }
            else
            {
                NeedWaveSpawn = true;
                SelectNextWaveTime();
                _fWaveTravelledDistance = 0.0f;
            }
        }
    }

    /// <summary>
    /// The wave is created at the origin, parented to the block, then shifted by the block's
    /// position, so it ends up at the block's world position whatever position the prefab holds.
    /// </summary>
    public GameObject InstantiateNewWave(GameObject p_Wave, GameObject p_block)
    {
        GameObject tWave = (GameObject)Instantiate(p_Wave, Vector3.zero, Quaternion.identity);
        tWave.transform.parent = p_block.transform;
        tWave.transform.position += p_block.transform.position;

        return tWave;
    }

    public float GetEnemySpeed()
    {
        return -1.0f;
    }

    // Select the next distance to separate enemy waves
    private void SelectNextWaveTime()
    {
        // Random.Range on floats can return either bound.
        _fWaveInterval = Random.Range(_GameParams._WaveParam._fDistanceToNextWave_Min, _GameParams._WaveParam._fDistanceToNextWave_Max);
    }

    private void SelectNextItemSpawnTime()
    {
    }

    /// <summary>
    /// Nothing here runs while TopGun is active, so the speed ramp, hat flicker and bonus timer all
    /// stand still then. For Indy, the squared distance to each egg is compared with the range
    /// parameter, so that parameter is a squared distance: 25 reaches eggs 5 units away.
    /// </summary>
    public void UpdateBonus()
    {
        if (TopGunBonusActivated)
            return;

        UpdateSpeedModification();
        UdpdateBonusHat();

        if (IndyBonusActivated)
        {
            var pEggs = DodoGameBlockManager.instance._ActiveEggs.ToArray();
            var pPos = _Player.transform.position;

            for (int i = 0; i < pEggs.Length; ++i)
            {
                var pEgg = pEggs[i];
                // Eggs already flagged _CanBeSucked are passed over, so each egg is pulled and
                // whipped once.
                if (pEgg._CanBeSucked)
                    continue;

                if ((pPos - pEgg.transform.position).sqrMagnitude
                    < _GameParams._ItemParam._IndianaBonusRange)
                {
                    pEgg.SuckItemBy(_Player);
                    _Player._SoundBehaviour.Whip.Play();
                }
            }
        }

        // With no timed bonus the duration is 0, so the timer passes it at once and
        // DeactivateBonus is called every frame, doing nothing when no bonus is set.
        float fBonusDuration = GetCurrentBonusDuration();

        float fLastBonusEllapsedTime = _fBonusEllapsedTime;
        _fBonusEllapsedTime += Time.deltaTime;

        // Fires on the single frame where the timer crosses two seconds before the end; with a 10
        // s duration, when the previous value was under 8 and the new one is over 8.
        if (SpartaBonusActivated == true &&
            fLastBonusEllapsedTime < (fBonusDuration - 2f) &&
            _fBonusEllapsedTime > (fBonusDuration - 2f))
        {
            _Player.RemoveSpartaEffect();
        }
        if (_fBonusEllapsedTime > fBonusDuration)
        {
            DeactivateBonus();
        }
    }

    /// <summary>
    /// Moves the modifier toward 1 while Speedy is held and back toward 0 afterwards, at the
    /// transition power per second; with power 2 at 0.1 s frames it changes by 0.2 per frame,
    /// taking 5 frames to go from 0 to 1.
    /// </summary>
    public void UpdateSpeedModification()
    {
        if (SpeedBonusActivated == true)
        {
            if (_fSpeedModifier < 1f)
            {
                _fSpeedModifier = Mathf.Min(_fSpeedModifier + (Time.deltaTime * _GameParams._ItemParam._SpeedBonusTransitionPower), 1f);
            }
        }
        else if (_fSpeedModifier > 0f)
        {
            _fSpeedModifier = Mathf.Max(_fSpeedModifier - (Time.deltaTime * _GameParams._ItemParam._SpeedBonusTransitionPower), 0f);
        }
    }

    /// <summary>
    /// Computes a 0..1 progress through the bonus's final stretch and samples the flicker curve
    /// with it: below 0.5 the hat (and Sparta shield) hide and the feather shows, otherwise the
    /// reverse. A value left at -1 means no flicker this frame.
    /// </summary>
    private void UdpdateBonusHat()
    {
        GameObject currentHat = _Player.GetCurrentHat();
        if (currentHat == null)
            return;

        float fFlickTime = -1.0f;
        if (SpeedBonusActivated == true &&
            DodoGameBlockManager.instance.CurrentBlock._bSpeedBlock == true)
        {
            // Measured over the last 5 units of the speed block: at length minus 5 the value is 0,
            // at the block's end it is 1.
            fFlickTime = (DodoGameBlockManager.instance.CurrentBlockProgression - (DodoGameBlockManager.instance.CurrentBlockLength - 5f)) / 5f;
        }
        else if (SpartaBonusActivated == true || IndyBonusActivated == true)
        {
            // Measured over the last 3 seconds; with a 10 s duration and 8.5 s elapsed, (8.5 - 7)
            // / 3 = 0.5.
            fFlickTime = (_fBonusEllapsedTime - (GetCurrentBonusDuration() - 3f)) / 3f;
        }

        if (fFlickTime > 0f)
        {
            fFlickTime = _GameParams._ItemParam._HatFlickAnimation.Evaluate(fFlickTime);

            if (fFlickTime < 0.5f)
            {
                // Set Feather
                currentHat.renderer.enabled = false;
                _Player._DodoHeadFeather.SetActive(true);

                // Hide the sparta lclypeus only
                if (SpartaBonusActivated == true)
                {
                    _Player._DodoShield_Sparta.renderer.enabled = false;
                }
            }
            else
            {
                currentHat.renderer.enabled = true;
                _Player._DodoHeadFeather.SetActive(false);

                // Display the sparta lclypeus only
                if (SpartaBonusActivated == true)
                {
                    _Player._DodoShield_Sparta.renderer.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// When several are set, Indy wins over Speedy and Speedy over Sparta; 0 when none of them is
    /// active.
    /// </summary>
    private float GetCurrentBonusDuration()
    {
        float fBonusDuration = 0f;
        if (IndyBonusActivated)
        {
            fBonusDuration = _GameParams._ItemParam._IndianaBonusDuration;
        }
        else if (SpeedBonusActivated)
        {
            fBonusDuration = _GameParams._ItemParam._SpeedBonusDuration;
        }
        else if (SpartaBonusActivated)
        {
            fBonusDuration = _GameParams._ItemParam._LeonidasBonusDuration;
        }

        return fBonusDuration;
    }

    /// <summary>
    /// The effect parameter is a percentage scaled by the ramp; 50 with the modifier at 0.5 gives
    /// 0.25.
    /// </summary>
    public float GetLevelSpeedModification()
    {
        if (SpeedBonusActivated)
        {
            return ((_GameParams._ItemParam._SpeedBonusLevelEffect / 100f) * _fSpeedModifier);
        }

        return 0f;
    }

    public float GetPlayerSpeedModification()
    {
        if (SpeedBonusActivated)
        {
            return ((_GameParams._ItemParam._SpeedBonusPlayerEffect / 100f) * _fSpeedModifier);
        }

        return 0f;
    }

    public void UpdateDifficulty()
    {
        // Called once per round by the DODO_END_ROUND trigger.
        _iWaveDifficulty++;
    }

    /// <summary>
    /// Only one of Speedy, TopGun, Indy and Sparta can be held at a time; Grenade and Watermelon
    /// neither block nor go through this check.
    /// </summary>
    public bool CanGrabBonus()
    {
        if (_State == GameState.GameOver ||
            _State == GameState.Pause)
            return false;

        if (_Player.PlayerCanMove() == false)
            return false;

        if (SpeedBonusActivated || TopGunBonusActivated || IndyBonusActivated || SpartaBonusActivated)
        {
            return false;
        }

        return true;
    }

    private void AddBonusState(DodoBonusState state)
    {
        _bonusState |= state;
    }
    private void RemoveBonusState(DodoBonusState state)
    {
        _bonusState &= ~state;
    }
    /// <summary>
    /// True only when every bit of the argument is set.
    /// </summary>
    private bool ContainsBonusState(DodoBonusState state)
    {
        return (_bonusState & state) == state;
    }
    /// <summary>
    /// Clears at most one bonus per call, in the order TopGun, Indy, Sparta; Speedy is cleared only
    /// through DeactivateBoostBonus.
    /// </summary>
    public void DeactivateBonus()
    {
        if (TopGunBonusActivated)
        {
            DeactivateTopGunBonus();
        }
        else if (IndyBonusActivated)
        {
            DeactivateIndianaBonus();
        }
        else if (SpartaBonusActivated)
        {
            DeactivateSpartaBonus();
        }
    }

    ////////////////////////
    //BONUS PARAMETERS/////
    ///////////////////////

    //Boost bonus
    public void ActivateBoostBonus()
    {
        // Besides setting the flag, inserts a speed block and closes doors; the shared bonus timer
        // is not reset here.
        if (CanGrabBonus() == false)
            return;

        AddBonusState(DodoBonusState.Speedy);
        DodoGameBlockManager.instance.InstantiateSpeedBlock();
        DodoGameBlockManager.instance.setDoorsCloseState(true);
        _Player.ActivateSpeedy();
    }

    public void DeactivateBoostBonus()
    {
        if (ContainsBonusState(DodoBonusState.Speedy) == false)
            return;

        RemoveBonusState(DodoBonusState.Speedy);
        _Player.DeactivateSpeedy();
    }

    //Sparta Bonus
    public void ActivateSpartaBonus()
    {
        // When Sparta is already active the timer is reset before CanGrabBonus, which then refuses
        // because Sparta counts as held, so a second pickup restarts the duration instead of
        // activating again.
        if (SpartaBonusActivated)
        {
            _fBonusEllapsedTime = 0;
        }

        if (CanGrabBonus() == false)
            return;

        AddBonusState(DodoBonusState.Leonidas);
        DodoGameBlockManager.instance.setDoorsCloseState(true);
        _fBonusEllapsedTime = 0;
        _Player.ActivateSparta();
    }

    public void DeactivateSpartaBonus()
    {
        if (SpartaBonusActivated == false)
            return;

        RemoveBonusState(DodoBonusState.Leonidas);
        _Player.UnActiveSparta();
    }

    //Indy Bonus
    public void ActivateIndianaBonus()
    {
        // Same restart-on-repickup handling as Sparta; ChangeEggState on the current block is
        // called both on activation and on deactivation.
        if (IndyBonusActivated)
        {
            _fBonusEllapsedTime = 0;
        }

        if (CanGrabBonus() == false)
            return;

        AddBonusState(DodoBonusState.Indy);
        DodoGameBlockManager.instance.setDoorsCloseState(true);
        DodoGameBlockManager.instance.CurrentBlock.ChangeEggState();
        _fBonusEllapsedTime = 0;
        _Player.ActivateIndiana();
    }

    public void DeactivateIndianaBonus()
    {
        if (IndyBonusActivated == false)
            return;

        RemoveBonusState(DodoBonusState.Indy);
        DodoGameBlockManager.instance.CurrentBlock.ChangeEggState();
        _Player.DeactivateIndiana();
    }

    //Top Gun Bonus
    public void ActivateTopGunBonus()
    {
        // Removes the current wave on activation; UpdateBonus returns early while TopGun is set,
        // so nothing in this class ends it by time.
        if (CanGrabBonus() == false)
            return;

        AddBonusState(DodoBonusState.TopGun);
        _Player.ActivateTopGun();
        DodoGameBlockManager.instance.RemoveCurrentWave();
    }

    public void DeactivateTopGunBonus()
    {
        if (TopGunBonusActivated == false)
            return;

        RemoveBonusState(DodoBonusState.TopGun);
        _Player.DeactivateTopGun();
    }

    //Shooting Bonus
    public void ActivateGrenadeBonus()
    {
        // Plays the pickup sound and restarts the shared shooting timer on every pickup, even when
        // the bonus is already held.
        _Player._SoundBehaviour.FruitGet.Play();

        _fShootEllapsedTime = 0;
        if (GrenadeBonusActivated)
            return;

        AddBonusState(DodoBonusState.Grenade);
    }

    public void ActivateWatermelonBonus()
    {
        _Player._SoundBehaviour.FruitGet.Play();

        _fShootEllapsedTime = 0;
        if (WatermelonBonusActivated)
            return;

        AddBonusState(DodoBonusState.Watermelon);
    }

    //! Update the bullet boost
    public void UpdateShoot()
    {
        // Once the timer reaches the bullet duration it stops growing, so every later frame
        // rechecks the booster selection; a bonus whose booster is selected in BoosterManager is
        // kept, the other is removed.
        if (GrenadeBonusActivated == false && WatermelonBonusActivated == false)
            return;

        if (_fShootEllapsedTime < _GameParams._ItemParam._shoot._bulletDuration)
        {
            _fShootEllapsedTime += Time.deltaTime;
        }
        else
        {
            if (Singleton<BoosterManager>.Instance == null || Singleton<BoosterManager>.Instance.IsSelected("Grenade") == false)
            {
                RemoveBonusState(DodoBonusState.Grenade);
            }
            if (Singleton<BoosterManager>.Instance == null || Singleton<BoosterManager>.Instance.IsSelected("WaterMelon") == false)
            {
                RemoveBonusState(DodoBonusState.Watermelon);
            }
        }
    }

    /// <summary>
    /// Grants Grenade and Watermelon for each booster selected; called when the game starts and
    /// after buying a booster type not handled separately.
    /// </summary>
    private void CheckBoosters()
    {
        if (Singleton<BoosterManager>.Instance != null && Singleton<BoosterManager>.Instance.IsSelected("Grenade") == true)
        {
            ActivateGrenadeBonus();
        }
        if (Singleton<BoosterManager>.Instance != null && Singleton<BoosterManager>.Instance.IsSelected("WaterMelon") == true)
        {
            ActivateWatermelonBonus();
        }
    }

    /// <summary>
    /// Clamps x and z into the rectangle centred on this transform, with z shifted by
    /// _fPlayableZoneOffset; with the transform at the origin and a width of 10, an x of 7 becomes
    /// 5.
    /// </summary>
    public Vector3 AdjustToPlayableZone(Vector3 p_position)
    {
        if (p_position.x < transform.position.x - (_vPlayableZoneSize.x / 2f))
        {
            p_position.x = transform.position.x - (_vPlayableZoneSize.x / 2f);
        }
        else if (p_position.x > transform.position.x + (_vPlayableZoneSize.x / 2f))
        {
            p_position.x = transform.position.x + (_vPlayableZoneSize.x / 2f);
        }

        if (p_position.z < transform.position.z + _fPlayableZoneOffset - (_vPlayableZoneSize.y / 2f))
        {
            p_position.z = transform.position.z + _fPlayableZoneOffset - (_vPlayableZoneSize.y / 2f);
        }
        else if (p_position.z > transform.position.z + _fPlayableZoneOffset + (_vPlayableZoneSize.y / 2f))
        {
            p_position.z = transform.position.z + _fPlayableZoneOffset + (_vPlayableZoneSize.y / 2f);
        }

        return p_position;
    }

    public bool IsInPlayableZone(Vector3 p_pos)
    {
        // The rectangle's y axis holds world z, so the height of the position is ignored.
        return _PlayableZone.Contains(new Vector2(p_pos.x, p_pos.z));
    }

    public bool IsInPlayableHitboxZone(Vector3 p_pos)
    {
        return _PlayableHitboxZone.Contains(new Vector2(p_pos.x, p_pos.z));
    }

    /// <summary>
    /// Places the three points 10 units to the left, to the right and behind (negative z) the
    /// folder's position; the local named height is a horizontal distance.
    /// </summary>
    private void InstantiateEscapePoint()
    {
        float height = 10f;

        var ep1 = new GameObject("EscapePoint1");
        ep1.transform.parent = _EscapePointsFolder.transform;
        ep1.transform.position = new Vector3(
            _EscapePointsFolder.transform.position.x - height,
            _EscapePointsFolder.transform.position.y,
            _EscapePointsFolder.transform.position.z
        );
        _EscapePoints[0] = ep1;

        var ep2 = new GameObject("EscapePoint2");
        ep2.transform.parent = _EscapePointsFolder.transform;
        ep2.transform.position = new Vector3(
            _EscapePointsFolder.transform.position.x + height,
            _EscapePointsFolder.transform.position.y,
            _EscapePointsFolder.transform.position.z
        );
        _EscapePoints[1] = ep2;

        var ep3 = new GameObject("EscapePoint3");
        ep3.transform.parent = _EscapePointsFolder.transform;
        ep3.transform.position = new Vector3(
            _EscapePointsFolder.transform.position.x,
            _EscapePointsFolder.transform.position.y,
            _EscapePointsFolder.transform.position.z - height
        );
        _EscapePoints[2] = ep3;
    }

    // Retrieve a random escape point
    public GameObject GetEscapePoint()
    {
        // The integer Random.Range excludes its upper bound, so the index is 0, 1 or 2.
        return _EscapePoints[Random.Range(0, 3)];
    }

    // Retrieve the closet escape point we can found
    // from the given position
    public GameObject GetClosestEscapePoint(Vector3 pPos)
    {
        // Compares squared distances, which order the points the same way as true distances; on a
        // tie the earlier point is kept.
        GameObject pBestEscapePoint = null;
        foreach (var ep in _EscapePoints)
        {
            if (pBestEscapePoint == null ||
                Vector3.SqrMagnitude(ep.transform.position - pPos) <
                Vector3.SqrMagnitude(pBestEscapePoint.transform.position - pPos))
            {
                pBestEscapePoint = ep;
            }
        }
        return pBestEscapePoint;
    }

    /// <summary>
    /// Unlike AdjustToPlayableZone, clamps into _PlayableZone in world coordinates, not relative to
    /// this transform, and returns the input unchanged when it is already inside.
    /// </summary>
    public Vector3 RecomputePlayerPosition(Vector3 p_pos)
    {
        if (IsInPlayableZone(p_pos))
            return p_pos;

        if (p_pos.x < _PlayableZone.xMin)
        {
            p_pos.x = _PlayableZone.xMin;
        }
        else if (p_pos.x > _PlayableZone.xMax)
        {
            p_pos.x = _PlayableZone.xMax;
        }

        if (p_pos.z < _PlayableZone.yMin)
        {
            p_pos.z = _PlayableZone.yMin;
        }
        else if (p_pos.z > _PlayableZone.yMax)
        {
            p_pos.z = _PlayableZone.yMax;
        }

        return p_pos;
    }

    public float GetPlayableZoneHeight()
    {
        return _PlayableZone.height;
    }

    /// <summary>
    /// Example: width 8, bottom limit -2 and top limit 6 give a rectangle from x -4 with width 8
    /// and from z -2 with depth 8; the hitbox then runs from x -5 with width 10 and from z -3.5
    /// with depth 11.
    /// </summary>
    private void ComputePlayableZone()
    {
        _PlayableZone = new Rect(
            (-_GameParams._GameplayParam._PlayableZone.width / 2.0f),
            (_GameParams._GameplayParam._PlayableZone.bottomZLimit),
            (_GameParams._GameplayParam._PlayableZone.width),
            (_GameParams._GameplayParam._PlayableZone.topZLimit - _GameParams._GameplayParam._PlayableZone.bottomZLimit)
        );

        float hitboxDeltaZone = 1f;
        float hitboxOffsetFactor = 1.5f;
        _PlayableHitboxZone = new Rect(
            _PlayableZone.xMin - hitboxDeltaZone,
            _PlayableZone.yMin - (hitboxOffsetFactor * hitboxDeltaZone),
            _PlayableZone.width + 2 * hitboxDeltaZone,
            _PlayableZone.height + 2f * hitboxOffsetFactor * hitboxDeltaZone
        );
    }

    #region Gizmos

    void OnDrawGizmos()
    {
        // Update does not run in the editor outside play mode, so the zone is rebuilt here for the
        // gizmos to show the current parameters.
        if (!Application.isPlaying)
            ComputePlayableZone();

        // HORIZONTAL LINE
        Gizmos.color = _EditorParams.PlayableZoneHorizontalColor;
        Gizmos.DrawLine(new Vector3(_PlayableZone.xMin, 0, _PlayableZone.yMin), new Vector3(_PlayableZone.xMax, 0, _PlayableZone.yMin));
        Gizmos.DrawLine(new Vector3(_PlayableZone.xMin, 0, _PlayableZone.yMax), new Vector3(_PlayableZone.xMax, 0, _PlayableZone.yMax));

        // VERTICAL LINE
        Gizmos.color = _EditorParams.PlayableZoneVerticalColor;
        // The side edges are drawn as 10000-unit rays both ways along z, marking the lanes beyond
        // the zone's depth.
        Gizmos.DrawRay(new Vector3(_PlayableZone.xMin, 0, _PlayableZone.yMin), Vector3.forward * 10000);
        Gizmos.DrawRay(new Vector3(_PlayableZone.xMin, 0, _PlayableZone.yMin), -Vector3.forward * 10000);

        Gizmos.DrawRay(new Vector3(_PlayableZone.xMax, 0, _PlayableZone.yMin), Vector3.forward * 10000);
        Gizmos.DrawRay(new Vector3(_PlayableZone.xMax, 0, _PlayableZone.yMin), -Vector3.forward * 10000);
    }

    #endregion Gizmos

    public void RegisterFX(ParticleSystem particle)
    {
        if (_FXList.Contains(particle))
            return;

        _FXList.Add(particle);
    }

    public void UnRegisterFX(ParticleSystem particle)
    {
        if (!_FXList.Contains(particle))
            return;

        _FXList.Remove(particle);
    }

    /// <summary>
    /// Only effects that are playing are paused, so UnPauseFX, which restarts only paused ones,
    /// leaves stopped effects stopped.
    /// </summary>
    private void PauseFX()
    {

        for (int i = 0; i < _FXList.Count; ++i)
        {
            if (_FXList[i].isPlaying)
            {
                _FXList[i].Pause();
            }
        }
    }

    private void UnPauseFX()
    {
        for (int i = 0; i < _FXList.Count; ++i)
        {
            if (_FXList[i].isPaused)
            {
                _FXList[i].Play();
            }
        }
    }

    public void RegisterAnimator(Animator anim)
    {
        if (_AnimatorList.Contains(anim))
            return;

        _AnimatorList.Add(anim);
    }

    /// <summary>
    /// Disabling an Animator freezes its pose until it is enabled again.
    /// </summary>
    public void PauseAnimator()
    {
        for (int i = 0; i < _AnimatorList.Count; ++i)
        {
            _AnimatorList[i].enabled = false;
        }
    }

    public void UnPauseAnimator()
    {
        for (int i = 0; i < _AnimatorList.Count; ++i)
        {
            _AnimatorList[i].enabled = true;
        }
    }

    /// <summary>
    /// Registers PauseGame with AndroidKeysManager, removed again in OnDestroy, and grants any
    /// selected shooting boosters.
    /// </summary>
    public void OnStartGame()
    {
        _State = GameState.InGame;
        _fGameTime = 0f;

        CheckBoosters();
        AndroidKeysManager.PushMethod(PauseGame, false);
    }

    /// <summary>
    /// Disables the pressed button so it cannot trigger a second load, then spawns the transition
    /// prefab and gives it the asynchronous load of the menu scene named in MenuParameters.
    /// </summary>
    public void RestartGame(UIButton _button = null)
    {
        if(_button != null)
            _button.enabled = false;

        var transition = Instantiate(m_transitionPrefab) as GameObject;
        var sceneTransition = transition.GetComponent<SceneTransition>();
        sceneTransition.Operation = SceneLoader.LoadSceneAsync(MenuParameters.Get().menuSceneName, null);
    }

    /// <summary>
    /// Disables the pressed button, then hands off to AppDetector.
    /// </summary>
    public void QuitGame(UIButton _button = null)
    {
        if (_button != null)
            _button.enabled = false;
        AppDetector.LaunchOrProposeInstallDjinnHouse();
    }

    /// <summary>
    /// Freezes the game behind the pause screen while the booster popup is open; confirming passes
    /// the booster type to OnAchatBooster and cancelling passes null.
    /// </summary>
    public void OnClickAchatBooster(string a_typeBooster)
    {
        //Ne pas ouvrir la popup si le joueur est mort.
        if (_Player.IsDead())
        {
            return;
        }

        PauseAllElements();
        _HUD.DisplayPauseScreen(true);
        _pauseState = true;
        PopupBooster.ShowBooster(a_typeBooster,
            new EventDelegate(() => OnAchatBooster(a_typeBooster)),
            new EventDelegate(() => OnAchatBooster(null)));
    }

    /// <summary>
    /// A null or empty type just resumes. "Jump", "Life" and "Egg" have their own effects; any
    /// other type goes through CheckBoosters. Every path ends by resuming and clearing _pauseState.
    /// </summary>
    private void OnAchatBooster(string a_typeBooster)
    {
        if (a_typeBooster.IsNullOrEmpty())
        {
            UnpauseAllElements();
            _HUD.DisplayPauseScreen(false);
            _pauseState = false;
            return;
        }

        if (a_typeBooster == "Jump")
        {
            _HUD.ActivateJump();
        }
        else if (a_typeBooster == "Life")
        {
            _Player.Life = DodoGameManager.instance._BoosterParams.m_LifeBonusLives;
            _HUD.ActivateLifes(false);
        }
        else if (a_typeBooster == "Egg")
        {
            _Player.ActivateEgg();
            DodoGameBlockManager.instance.CurrentBlock.ActivateEggInGame();
            // Walks the NextBlock chain from the current block until it reaches null, enabling
            // eggs in every block ahead.
            for (DodoGameBlock block = DodoGameBlockManager.instance.CurrentBlock.NextBlock; block != null; block = block.NextBlock)
            {
                block.ActivateEggInGame();
            }
        }
        else
        {
            CheckBoosters();
        }
        UnpauseAllElements();
        _HUD.DisplayPauseScreen(false);
        _pauseState = false;
    }

    /// <summary>
    /// Ignored once the player is dead; otherwise pauses and gives PopupPause a callback that
    /// resumes the game when it closes.
    /// </summary>
    public void PauseGame()
    {
        //Ne pas ouvrir la popup si le joueur est mort.
        if (_Player.IsDead())
        {
            return;
        }
        PauseAllElements();
        _HUD.DisplayPauseScreen(true);
        _pauseState = true;


        PopupPause.Toggle(() =>
        {
            UnpauseAllElements();
            _HUD.DisplayPauseScreen(false);
            _pauseState = false;
        });
    }

    /// <summary>
    /// The player's animator is disabled separately from the registered animators, and the block
    /// manager is told to pause as well.
    /// </summary>
    public void PauseAllElements()
    {
        _State = GameState.Pause;
        Singleton<AudioSourceManager>.Instance.PauseAudioSource();
        _Player._Animator.enabled = false;
        PauseAnimator();
        DodoGameBlockManager.instance.PauseGame(true);
        PauseFX();
    }

    /// <summary>
    /// Always sets InGame, whatever the state was before the pause; callers that need another state
    /// assign it afterwards, as OnLoadingGameEnded does.
    /// </summary>
    public void UnpauseAllElements()
    {
        _State = GameState.InGame;
        Singleton<AudioSourceManager>.Instance.UnPauseAudioSource();
        _Player._Animator.enabled = true;
        UnPauseAnimator();
        DodoGameBlockManager.instance.PauseGame(false);
        UnPauseFX();
    }

    /// <summary>
    /// Hides the pause screen, tutorial and help; the end screen is shown here only for the
    /// ExitZone and Explosion death reasons.
    /// </summary>
    public void EndGame()
    {
        _HUD.DisplayPauseScreen(false);
        TutorialScreenActions.DisableTutorial();
        _InGameHelp.DisableHelp();

        if (_Player._DeathReason == DodoGameplayBehaviour.DeathReason.ExitZone ||
            _Player._DeathReason == DodoGameplayBehaviour.DeathReason.Explosion)
        {
            _HUD.DisplayEndScreen();
        }
    }

    /// <summary>
    /// Showing and hiding the tweak panel both call PauseGame.
    /// </summary>
    public void onDisplayTweak()
    {
        PauseGame();
    }

    public void onHideTweak()
    {
        PauseGame();
    }

    public void CountDownUpdate()
    {
        // Starts the game on the frame the HUD reports its countdown finished.
        if (_HUD.OnUpdateCountdown() == true)
        {
            OnStartGame();
        }
    }

    public void FireApplicationPause()
    {
        OnApplicationPause(true);
    }

    /// <summary>
    /// Unity calls this when the application loses or regains focus. Nothing happens during the
    /// tutorial or when a popup already paused the game, and regaining focus does not resume: the
    /// player closes the pause popup.
    /// </summary>
    public void OnApplicationPause(bool pStatus)
    {
        if (TutorialScreenActions.isTutorialShowing) return;

        if (_pauseState) return;

        if (pStatus)
        {
            _pauseState = true;
            PauseGame();
        }
    }


    public void OnDestroy()
    {
        // Detaches PauseGame from AndroidKeysManager, which OnStartGame attached it to.
        AndroidKeysManager.RemoveMethod(PauseGame);
    }

}
