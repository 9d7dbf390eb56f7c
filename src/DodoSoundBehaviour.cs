/*
 * Builds the player's sound set and drives the music. Start instantiates each effect prefab from
 * DodoGameManager's sound params under a "Sounds" child and the music tracks under a root "Music"
 * object, then starts the normal music and applies the global sound and music switches. Each frame
 * outside game over and pause, UpdateMusic advances either a cross-fade between the normal track
 * and the two Mexico layers or a duck ramp on the normal track. The ChangeTo and Turn methods only
 * set up state that UpdateMusic then plays out, and they all share _fadeTime and
 * _FadeOutInitialVolume.
 */
using System.Collections.Generic;
using TELVOVIO.Engine;
using UnityEngine;
using UnityEngine.UI;

public class DodoSoundBehaviour : DodoGameScript
{
    /// <summary>
    /// Counts up in Update only while below _runSoundPauseTime; StopRunSound sets it back to zero
    /// with a new limit.
    /// </summary>
    private float _timer;
    public float _runSoundPauseTime;

	//===================================
	//				ACCESSEURS
	//===================================
	
	//===================================
	//================SONS===============
	//===================================
	private SoundElement _RunSound_FS;
	/// <summary>
	/// These properties expose the instances built in Start and are null until Start has run.
	/// </summary>
	public SoundElement RunSound_FS{ get {return _RunSound_FS;} }
	private SoundElement _RunSound_PA;
	public SoundElement RunSound_PA{ get {return _RunSound_PA;} }
	private SoundElement _RunSound_KA;
	public SoundElement RunSound_KA{ get {return _RunSound_KA;} }
    private SoundElement _RunSound_FS_Sparta;
    public SoundElement RunSound_FS_Sparta { get { return _RunSound_FS_Sparta; } }

	private SoundElement _BoostSound;
	public SoundElement BoostSound{ get {return _BoostSound;} }
    private SoundElement _JumpSound;
    public SoundElement JumpSound { get { return _JumpSound; } }
    private SoundElement _HitPafSound;
    public SoundElement HitPafSound { get { return _HitPafSound; } }
    private SoundElement _HitColSound;
    public SoundElement HitColSound { get { return _HitColSound; } }
    private SoundElement _HitRollSound;
    public SoundElement HitRollSound { get { return _HitRollSound; } }
    private SoundElement _HitInvSound;
    public SoundElement HitInvSound { get { return _HitInvSound; } }
    private SoundElement _GameOverSound;
    public SoundElement GameOverSound { get { return _GameOverSound; } }
    private SoundElement _SimpleShotSound;
    public SoundElement SimpleShot { get { return _SimpleShotSound; } }
    private SoundElement _SpreadShotSound;
    public SoundElement SpreadShot { get { return _SpreadShotSound; } }
    private SoundElement _FruitGet;
    public SoundElement FruitGet { get { return _FruitGet; } }
    private SoundElement _Whip;
    public SoundElement Whip { get { return _Whip; } }
    private SoundElement _GemSound;
    public SoundElement GemSound { get { return _GemSound; } }
    private SoundElement _GoldGemSound;
    public SoundElement GoldGemSound { get { return _GoldGemSound; } }
    private SoundElement _PlumeSound;
    public SoundElement PlumeSound { get { return _PlumeSound; } }
    private SoundElement _MexicoGet;
    public SoundElement MexicoGet { get { return _MexicoGet; } }
    private SoundElement _MexicoLoop;
    public SoundElement MexicoLoop { get { return _MexicoLoop; } }
    private SoundElement _AdventureGet;
    public SoundElement AdventureGet { get { return _AdventureGet; } }
    private SoundElement _AdventureLoop;
    public SoundElement AdventureLoop { get { return _AdventureLoop; } }
    private SoundElement _PlaneGet;
    public SoundElement PlaneGet { get { return _PlaneGet; } }
    private SoundElement _PlaneLoop;
    public SoundElement PlaneLoop { get { return _PlaneLoop; } }
    private SoundElement _PlaneEnd;
    public SoundElement PlaneEnd { get { return _PlaneEnd; } }
    private SoundElement _SpartaGet;
    public SoundElement SpartaGet { get { return _SpartaGet; } }
    private SoundElement _CountdownSound;
    public SoundElement CountdownSound {  get { return _CountdownSound; } }

	/// <summary>
	/// _Music is the normal track; the two Mexico layers are always started and seeked together.
	/// </summary>
	private SoundElement _Music;
	private SoundElement _Music_Mexico_Percs;
	private SoundElement _Music_Mexico_Voice;
	/// <summary>
	/// _CurrentMusic holds the tracks playing as the current music and _FadeOutMusic the ones being
	/// faded out. The bool FadeOutMusic, not the list, says whether a cross-fade is running.
	/// </summary>
	private List<SoundElement> _FadeOutMusic = new List<SoundElement>();
	private List<SoundElement> _CurrentMusic = new List<SoundElement>();
	private bool FadeOutMusic = false;

	private bool _TurnUpMusic = false;
	private bool _TurnDownMusic = false;
    /// <summary>
    /// Shared by the cross-fade and the duck ramps, so starting one restarts the clock of the
    /// other.
    /// </summary>
    private float _fadeTime;
	/// <summary>
	/// Also shared: it is the volume a cross-fade starts from, the level restored after it, and the
	/// undimmed level a duck ramps down from and back up to.
	/// </summary>
	private float _FadeOutInitialVolume;

	/// <summary>
	/// Optional; when assigned, it is muted along with the music.
	/// </summary>
	public SoundElement _AmbiantSound;
	
	void Start ()
	{
		// Effects sit under this object, so deactivating this folder below silences all of them at
		// once.
		GameObject soundFolder = new GameObject("Sounds");
		soundFolder.transform.parent = this.transform;
		// Each effect is a fresh instance of a prefab from the sound params, placed at this
		// object's position.
		_RunSound_FS = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.dodoSound.Dodo_Run_FS)).GetComponent<SoundElement>();
		_RunSound_FS.transform.parent = soundFolder.transform;
		_RunSound_FS.transform.position = this.transform.position;	
	
        _RunSound_FS_Sparta = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.dodoSound.Dodo_Run_FS_Sparta)).GetComponent<SoundElement>();
        _RunSound_FS_Sparta.transform.parent = soundFolder.transform;
        _RunSound_FS_Sparta.transform.position = this.transform.position;

		_RunSound_PA = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.dodoSound.Dodo_Run_PA)).GetComponent<SoundElement>();
		_RunSound_PA.transform.parent = soundFolder.transform;
		_RunSound_PA.transform.position = this.transform.position;	

		_RunSound_KA = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.dodoSound.Dodo_Run_KA)).GetComponent<SoundElement>();
		_RunSound_KA.transform.parent = soundFolder.transform;
		_RunSound_KA.transform.position = this.transform.position;	
	
		_BoostSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.dodoSound.Dodo_Boost)).GetComponent<SoundElement>();
		_BoostSound.transform.parent = soundFolder.transform;
		_BoostSound.transform.position = this.transform.position;

        _JumpSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.dodoSound.Dodo_Jump)).GetComponent<SoundElement>();
        _JumpSound.transform.parent = soundFolder.transform;
        _JumpSound.transform.position = this.transform.position;

        _HitPafSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.dodoSound.Dodo_HitPaf)).GetComponent<SoundElement>();
        _HitPafSound.transform.parent = soundFolder.transform;
        _HitPafSound.transform.position = this.transform.position;
        _HitColSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.dodoSound.Dodo_HitColl)).GetComponent<SoundElement>();
        _HitColSound.transform.parent = soundFolder.transform;
        _HitColSound.transform.position = this.transform.position;
        _HitRollSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.dodoSound.Dodo_HitRoll)).GetComponent<SoundElement>();
        _HitRollSound.transform.parent = soundFolder.transform;
        _HitRollSound.transform.position = this.transform.position;
        _HitInvSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.dodoSound.Dodo_HitInv)).GetComponent<SoundElement>();
        _HitInvSound.transform.parent = soundFolder.transform;
        _HitInvSound.transform.position = this.transform.position;
        _GameOverSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.dodoSound.Dodo_GameOver)).GetComponent<SoundElement>();
        _GameOverSound.transform.parent = soundFolder.transform;
        _GameOverSound.transform.position = this.transform.position;
        _SimpleShotSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.dodoSound.Dodo_SimpleShot)).GetComponent<SoundElement>();
        _SimpleShotSound.transform.parent = soundFolder.transform;
        _SimpleShotSound.transform.position = this.transform.position;
        _SpreadShotSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.dodoSound.Dodo_SpreadShot)).GetComponent<SoundElement>();
        _SpreadShotSound.transform.parent = soundFolder.transform;
        _SpreadShotSound.transform.position = this.transform.position;
        _FruitGet = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.dodoSound.Dodo_SwallowItem)).GetComponent<SoundElement>();
        _FruitGet.transform.parent = soundFolder.transform;
        _FruitGet.transform.position = this.transform.position;
        _Whip = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.dodoSound.Dodo_Whip)).GetComponent<SoundElement>();
        _Whip.transform.parent = soundFolder.transform;
        _Whip.transform.position = this.transform.position;

        _GemSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.GemsSound.GemSound)).GetComponent<SoundElement>();
        _GemSound.transform.parent = soundFolder.transform;
        _GemSound.transform.position = this.transform.position;
        _GoldGemSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.GemsSound.GoldGemSound)).GetComponent<SoundElement>();
        _GoldGemSound.transform.parent = soundFolder.transform;
        _GoldGemSound.transform.position = this.transform.position;

        _PlumeSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.ItemSound.GetItemPlume)).GetComponent<SoundElement>();
        _PlumeSound.transform.parent = soundFolder.transform;
        _PlumeSound.transform.position = this.transform.position;
        _MexicoGet = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.ItemSound.MexicoHat_Get)).GetComponent<SoundElement>();
        _MexicoGet.transform.parent = soundFolder.transform;
        _MexicoGet.transform.position = this.transform.position;
        _MexicoLoop = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.ItemSound.MexicoHat_Loop)).GetComponent<SoundElement>();
        _MexicoLoop.transform.parent = soundFolder.transform;
        _MexicoLoop.transform.position = this.transform.position;
        _AdventureGet = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.ItemSound.AdventureHat_Get)).GetComponent<SoundElement>();
        _AdventureGet.transform.parent = soundFolder.transform;
        _AdventureGet.transform.position = this.transform.position;
        _AdventureLoop = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.ItemSound.AdventureHat_Loop)).GetComponent<SoundElement>();
        _AdventureLoop.transform.parent = soundFolder.transform;
        _AdventureLoop.transform.position = this.transform.position;
        _PlaneGet = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.ItemSound.PlaneHat_Get)).GetComponent<SoundElement>();
        _PlaneGet.transform.parent = soundFolder.transform;
        _PlaneGet.transform.position = this.transform.position;
        _PlaneLoop = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.ItemSound.PlaneHat_Loop)).GetComponent<SoundElement>();
        _PlaneLoop.transform.parent = soundFolder.transform;
        _PlaneLoop.transform.position = this.transform.position;
        _PlaneEnd = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.ItemSound.PlaneHat_End)).GetComponent<SoundElement>();
        _PlaneEnd.transform.parent = soundFolder.transform;
        _PlaneEnd.transform.position = this.transform.position;
        _SpartaGet = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.ItemSound.SpartaHat_Get)).GetComponent<SoundElement>();
        _SpartaGet.transform.parent = soundFolder.transform;
        _SpartaGet.transform.position = this.transform.position;

        _CountdownSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.Music.Countdown)).GetComponent<SoundElement>();
        _CountdownSound.transform.parent =soundFolder.transform;
        _CountdownSound.transform.position = this.transform.position;

		// The music folder has no parent, so it is outside this object's hierarchy and the effects
		// switch below leaves it alone.
		GameObject musicFolder = new GameObject("Music");
		musicFolder.transform.parent = null;
		_Music = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.Music.Music_Normal)).GetComponent<SoundElement>();
		_Music.transform.parent = musicFolder.transform;
		_Music.transform.position = this.transform.position;
		_Music.Play();
		// Listing _Music as current from the start makes an early ChangeToNormalMusic return
		// without restarting it.
		_CurrentMusic.Add(_Music);

		_Music_Mexico_Percs = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.Music.Music_Mexico_Percs)).GetComponent<SoundElement>();
		_Music_Mexico_Percs.transform.parent = musicFolder.transform;
		_Music_Mexico_Percs.transform.position = this.transform.position;
		
		_Music_Mexico_Voice = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.Music.Music_Mexico_Voice)).GetComponent<SoundElement>();
		_Music_Mexico_Voice.transform.parent = musicFolder.transform;
		_Music_Mexico_Voice.transform.position = this.transform.position;
		
		// The player keeps a reference back to this component.
		DodoGameManager.instance._Player._SoundBehaviour = this;

        // The global settings are applied only when that manager exists; without it every sound
        // stays on.
        if (TELVOVIO.Engine.Singleton<TELVOVIO.Engine.GlobalGameSettingsManager>.Instance)
        {
            if (!TELVOVIO.Engine.Singleton<TELVOVIO.Engine.GlobalGameSettingsManager>.Instance.m_enableSoundEffects)
            {
                //if we want to globally disable any sound
                soundFolder.gameObject.SetActive(false);
            }
            if (!TELVOVIO.Engine.Singleton<TELVOVIO.Engine.GlobalGameSettingsManager>.Instance.m_enableMusic)
            {
                //if we want to globally disable any music
                SoundElement[] _musics = musicFolder.GetComponentsInChildren<SoundElement>();
                foreach (SoundElement elt in _musics)
                {
                    elt.SetVolume(0.0f);
                }
                // When no ambient sound is assigned, this check skips it.
                if (_AmbiantSound)
                {
                    _AmbiantSound.GetComponent<SoundElement>().SetVolume(0.0f);
                }
            }
        }

	}

	void Update ()
	{
		// Returning here also freezes any cross-fade or duck, since _fadeTime only advances in
		// UpdateMusic.
		if (DodoGameManager.instance.State == DodoGameManager.GameState.GameOver
            || DodoGameManager.instance.State == DodoGameManager.GameState.Pause)
		{
			return;
		}

		UpdateRunSound();
		UpdateMusic();
		if(_timer < _runSoundPauseTime)
		{
			_timer += Time.deltaTime;
		}
	}
	
	void UpdateRunSound()
	{

	}

    public void StopRunSound(float p_time)
    {
        _timer = 0;
        _runSoundPauseTime = p_time;
    }

	/// <summary>
	/// Determines whether (pure?) plateform soud must be played.
	/// </summary>
	/// <returns><c>true</c> if instance need (pure?) plateform sound; otherwise, <c>false</c>.</returns>
	public bool NeedPakaSound()
	{
		// True only when none of the four bonus flags is set; any single active bonus gives false.
		if(!DodoGameManager.instance.IndyBonusActivated
		   && !DodoGameManager.instance.SpartaBonusActivated
		   && !DodoGameManager.instance.SpeedBonusActivated
		   && !DodoGameManager.instance.TopGunBonusActivated)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Stops the adventure loop, returns to the normal music (which does nothing if it is already
	/// current) and plays the collision hit.
	/// </summary>
	public void PlayKillCollision()
	{
		AdventureLoop.Stop();
		ChangeToNormalMusic();
		HitColSound.Play();
	}
	
	//========================================
	//===============FADE MUSIC===============
	//========================================
	public void ChangeToMexicoMusic()
	{
		// Restoring first means the volume read next is the real level, not a partly faded one.
		RestoreFadingMusic();
		// Both Mexico layers start at the normal track's playback time so the switch stays in
		// step.
		float time = _Music.GetCurrentAudioSource().time;
        _FadeOutInitialVolume = _Music.GetCurrentAudioSource().volume;

		_Music_Mexico_Percs.Play();
		_Music_Mexico_Voice.Play();
		
		_Music_Mexico_Percs.GetCurrentAudioSource().time = time;
		_Music_Mexico_Voice.GetCurrentAudioSource().time = time;
		
		_FadeOutMusic.Clear();
		// Only the outgoing track is ramped; the incoming layers play at their own volume from the
		// first frame.
		_FadeOutMusic.Add(_Music);
		
		_CurrentMusic.Clear();
		_CurrentMusic.Add(_Music_Mexico_Percs);
		_CurrentMusic.Add(_Music_Mexico_Voice);
		
		// Each crossfade starts from zero.
		_fadeTime = 0.0f;
		// UpdateMusic picks this flag up on the next unpaused frame.
		FadeOutMusic = true;
	}
	
	public void ChangeToNormalMusic()
	{	
		// Normal music already current, as at a kill outside Speedy, keeps playing as it is.
		if(_CurrentMusic.Contains(_Music))
			return;
		RestoreFadingMusic();
        // With no current track, normal music restarts from 0 and the previous
        // _FadeOutInitialVolume is kept.
        float time = 0;
        if(_CurrentMusic.Count > 0)
        {
		    // Playback time and volume come from the first current track, which for the Mexico
		    // layers is the percussion layer.
		    time = _CurrentMusic[0].GetCurrentAudioSource().time;
		    _FadeOutInitialVolume = _CurrentMusic[0].GetCurrentAudioSource().volume;
        }
		
		// _Music is seeked after Play to the outgoing track's time, so the two stay in step during
		// the fade.
		_Music.Play();
		
		_Music.GetCurrentAudioSource().time = time;
		
		_FadeOutMusic.Clear();
        // Every track playing now fades out.
        for(int i = 0; i < _CurrentMusic.Count; ++i)
        {
            _FadeOutMusic.Add(_CurrentMusic[i]);
        }
		
		_CurrentMusic.Clear();
		_CurrentMusic.Add(_Music);
		
		_fadeTime = 0.0f;
		FadeOutMusic = true;
	}
	
	/// <summary>
	/// A cross-fade cut short by the next one puts its tracks back to the level they faded from.
	/// </summary>
	private void RestoreFadingMusic()
	{
		// The FadeOutMusic test in the loop condition makes this do nothing unless a cross-fade is
		// still running.
		for(int i = 0; FadeOutMusic && i < _FadeOutMusic.Count; ++i)
		{
			_FadeOutMusic[i].GetCurrentAudioSource().volume = _FadeOutInitialVolume;
		}
	}

	public void TurnDownMusic()
	{
        // Captures the undimmed level that the duck subtracts from and that TurnUpMusic later
        // returns to.
        _FadeOutInitialVolume = _Music.GetCurrentAudioSource().volume;
		_TurnDownMusic = true;
        _fadeTime = 0.0f;
	}
	
	public void TurnUpMusic()
	{
		// A duck still running gives way, or it would end ducked.
		_TurnDownMusic = false;
		// TurnUpMusic reads no volume itself; it relies on _FadeOutInitialVolume from the last
		// TurnDownMusic or music change.
		_TurnUpMusic = true;
		_fadeTime = 0.0f;
	}
	
	private void UpdateMusic()
	{
		// A running cross-fade takes priority. A duck requested meanwhile resumes afterwards with
		// _fadeTime where the cross-fade left it.
		if(FadeOutMusic)
		{
			_fadeTime += Time.deltaTime;
			// Past MusicTransitionTime, the fading tracks are stopped and put back at their
			// starting volume, ready to be played again.
			if(_fadeTime > DodoGameManager.instance._SoundParams.Music.MusicTransitionTime)
			{
				// On change de musique
				for(int i = 0; i < _FadeOutMusic.Count; ++i)
				{
                    _FadeOutMusic[i].GetCurrentAudioSource().volume = _FadeOutInitialVolume;
					_FadeOutMusic[i].Stop();
				}
				FadeOutMusic = false;
			}
			else 
			{
                // The fade is linear. With MusicTransitionTime 2 and a starting volume of 0.8, at
                // 0.5 s the strength is 0.75 and the volume 0.6.
                float strength = 1.0f - (_fadeTime/ DodoGameManager.instance._SoundParams.Music.MusicTransitionTime);
				for(int i = 0; i < _FadeOutMusic.Count; ++i)
				{
                    _FadeOutMusic[i].GetCurrentAudioSource().volume = strength * _FadeOutInitialVolume;
				}
			}
		}
		else if(_TurnUpMusic || _TurnDownMusic)
		{
            _fadeTime += Time.deltaTime;
			// At the end the volume is set to its exact target and both flags clear.
			if(_fadeTime > DodoGameManager.instance._SoundParams.Music.MusicTurnDownTime)
			{
				if(_TurnDownMusic)
				{
					// A finished duck rests MusicTurnDownStrength below the level captured in
					// TurnDownMusic.
					_Music.GetCurrentAudioSource().volume = _FadeOutInitialVolume - DodoGameManager.instance._SoundParams.Music.MusicTurnDownStrength;
				}
				else if(_TurnUpMusic)
				{
                    _Music.GetCurrentAudioSource().volume = _FadeOutInitialVolume;
				}
				_TurnDownMusic = false;
				_TurnUpMusic = false;
			}
			else
			{
				// The ramp covers MusicTurnDownStrength evenly over MusicTurnDownTime.
				float strength = _fadeTime / DodoGameManager.instance._SoundParams.Music.MusicTurnDownTime * DodoGameManager.instance._SoundParams.Music.MusicTurnDownStrength;
                float volume = 0;
				// With a starting volume of 1.0, MusicTurnDownStrength 0.4 and MusicTurnDownTime
				// 2, one second in gives 0.8 both going down and going up; the ends are 0.6 and
				// 1.0.
				if(_TurnDownMusic)
				{
                    volume = _FadeOutInitialVolume - strength;
				}
				else if(_TurnUpMusic)
				{
                    volume = _FadeOutInitialVolume - DodoGameManager.instance._SoundParams.Music.MusicTurnDownStrength + strength;
				}
				_Music.GetCurrentAudioSource().volume = volume;
			}
		}
		
	}
}
