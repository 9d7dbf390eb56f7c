/*
 * Creates one shared instance of each enemy sound under an "Enemy Sounds" child object at Start,
 * leaves each stopped, and hands them out through getters for enemies to play. Bees, black ants,
 * rolling and stunned tatous instead register their transforms, and a looping sound starts when
 * the first one joins and stops when the last one leaves. OnUpdate has to be called by the owner
 * each frame to move the bee idle and ant projectile sounds to the centre of their registered
 * transforms. The getters return null until Start has run.
 */
using System.Collections.Generic;
using UnityEngine;

using TELVOVIO.Engine;

public class DodoEnemySoundManager : DodoGameScript
{
    /// <summary>
    /// Parent of every sound instance, so deactivating it silences all of them at once.
    /// </summary>
    Transform _SoundFolder = null;

    //Player
    protected SoundElement _HitByPlayerSound = null;

    //Bees
    List<Transform> _BeeList = new List<Transform>();
    SoundElement _BeesIdle = null;
    SoundElement _BeeAttackBitesSound = null;

    //Ants
    List<Transform> _BlackAntList = new List<Transform>();
    protected SoundElement _AntMissile;
    protected SoundElement _AntProjectile;
    protected SoundElement _AntAttack;
    SoundElement _AntEaterAttackSound = null;
    SoundElement _AntEaterShootSound = null;
    protected SoundElement _AntEaterExplode = null;


    //Hedgehog
    SoundElement _HedgehogAttackChargeSound = null;
    SoundElement _HedgehogAttackExplodeSound = null;
    SoundElement _HedgehogRunSound = null;
    SoundElement _HedgehogWalkSound = null;

    //Mole
    SoundElement _MoleHitSound = null;
    SoundElement _MoleDigOut = null;
    SoundElement _MoleShoot = null;

    //Tatou
    List<Transform> _RollingTatous = new List<Transform>();

    SoundElement _TatouRollSound = null;

    /// <summary>
    /// Registered stunned tatous; every new entry restarts the stunned sound.
    /// </summary>
    List<Transform> _StunnedTatous = new List<Transform>();

    SoundElement _TatouStunnedSound = null;

    void Start()
    {
        // The folder is parented under this object, so it is destroyed along with it.
        _SoundFolder = new GameObject("Enemy Sounds").transform;
        _SoundFolder.parent = transform;

        // Each Init reads prefabs from DodoGameManager.instance._SoundParams, so that instance and
        // its sound settings must exist before this Start runs.
        InitCommonSounds();
        InitBeesSound();
        InitAntEatersSound();
        InitHedgehogsSound();
        InitMolesSound();
        InitTatousSound();

        // With no settings manager the sounds stay enabled; the folder is deactivated only when
        // the manager exists and its flag is false. The instances are still created first, so the
        // getters never return null after Start.
        if (Singleton<GlobalGameSettingsManager>.Instance && !Singleton<GlobalGameSettingsManager>.Instance.m_enableSoundEffects)
        {
            _SoundFolder.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Not a Unity message; if nobody calls it, the grouped bee and ant sounds stay at their last
    /// position.
    /// </summary>
    public void OnUpdate()
    {
        UpdateBeesSound();
        UpdateAntEatersSound();
    }


    //Player
    public SoundElement HitByPlayerSound
    {
        get { return _HitByPlayerSound; }
    }

    void InitCommonSounds()
    {
        // Spawned at this object's position, and Stop leaves the instance silent until a caller
        // plays it.
        _HitByPlayerSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.EnemySound.HitByPlayer, transform.position, Quaternion.identity)).GetComponent<SoundElement>();
        _HitByPlayerSound.transform.parent = _SoundFolder;
        _HitByPlayerSound.Stop();
    }

    //Bees
    public SoundElement BeesIdle
    {
        get { return _BeesIdle; }
    }
    public SoundElement BeeAttackBitesSound
    {
        get { return _BeeAttackBitesSound; }
    }

    void InitBeesSound()
    {
        // No position is passed here, so the instance starts at the prefab's own position until
        // UpdateBeesSound moves it.
        _BeesIdle = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.BeeSound.Idle)).GetComponent<SoundElement>();
        _BeesIdle.transform.parent = _SoundFolder;
        _BeesIdle.Stop();

        _BeeAttackBitesSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.BeeSound.AttackBites)).GetComponent<SoundElement>();
        _BeeAttackBitesSound.transform.parent = _SoundFolder;
        _BeeAttackBitesSound.Stop();
    }

    void UpdateBeesSound()
    {
        // An empty list is skipped, which avoids dividing by zero and leaves the sound where it
        // was.
        if (_BeeList.Count > 0)
        {
            // Only x and z are averaged, while y stays that of the first bee. For bees at x 0, 2
            // and 4, x becomes 6 / 3 = 2.
            Vector3 vMiddlePoint = _BeeList[0].position;
            for (int i = 1; i < _BeeList.Count; i++)
            {
                vMiddlePoint.x += _BeeList[i].position.x;
                vMiddlePoint.z += _BeeList[i].position.z;
            }
            vMiddlePoint.x /= _BeeList.Count;
            vMiddlePoint.z /= _BeeList.Count;

            _BeesIdle.transform.position = vMiddlePoint;
        }
    }

    public void RegisterBee(Transform p_bee)
    {
        // Duplicates are ignored, so the count equals the number of distinct bees and Play fires
        // only once.
        if(_BeeList.Contains(p_bee))
        {
            return;
        }

        _BeeList.Add(p_bee);
        // Play happens only on the change from zero to one bee; later bees join the sound that is
        // already playing.
        if (_BeeList.Count == 1)
        {
            _BeesIdle.Play();
        }
    }

    public void UnRegisterBee(Transform p_bee)
    {
        // Removing a transform that was never registered changes nothing, but the count check
        // still runs, so an empty list gets another Stop call.
        _BeeList.Remove(p_bee);
        if(_BeeList.Count == 0)
        {
            _BeesIdle.Stop();
        }
    }

    //Ants
	public SoundElement AntMissile
	{
		get{ return _AntMissile; }
	}
	public SoundElement AntProjectile
	{
		get{ return _AntProjectile; }
	}
	public SoundElement AntAttack
	{
		get{ return _AntAttack; }
	}
	public SoundElement AntEaterAttackSound
	{
		get { return _AntEaterAttackSound; }
	}
	public SoundElement AntEaterShootSound
	{
		get { return _AntEaterShootSound; }
	}
	public SoundElement AntEaterExplode
	{
		get { return _AntEaterExplode; }
	}
	void InitAntEatersSound()
	{
		// Starts at this object's position; UpdateAntEatersSound then keeps it at the black ants'
		// centre.
		_AntProjectile = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.AnteaterSound.Projectile)).GetComponent<SoundElement>();
		_AntProjectile.transform.position = transform.position;
		_AntProjectile.transform.parent = _SoundFolder;
		_AntProjectile.Stop();

		_AntMissile = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.AnteaterSound.Missile)).GetComponent<SoundElement>();
		_AntMissile.transform.position = transform.position;
		_AntMissile.transform.parent = _SoundFolder;
		_AntMissile.Stop();

		_AntAttack = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.AnteaterSound.Attack)).GetComponent<SoundElement>();
		_AntAttack.transform.position = transform.position;
		_AntAttack.transform.parent = _SoundFolder;
		_AntAttack.Stop();

		// Built from the same Attack prefab as _AntAttack but as a separate instance, so the two
		// can play independently.
		_AntEaterAttackSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.AnteaterSound.Attack)).GetComponent<SoundElement>();
		_AntEaterAttackSound.transform.parent = _SoundFolder;
		_AntEaterAttackSound.Stop();
		
		_AntEaterShootSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.AnteaterSound.Shoot)).GetComponent<SoundElement>();
		_AntEaterShootSound.transform.parent = _SoundFolder;
		_AntEaterShootSound.Stop();

		_AntEaterExplode = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.AnteaterSound.Explode)).GetComponent<SoundElement>();
		_AntEaterExplode.transform.parent = _SoundFolder;
		_AntEaterExplode.Stop();
	}

	/// <summary>
	/// Uses the same x/z averaging as UpdateBeesSound but moves _AntProjectile, with y taken from
	/// the first ant.
	/// </summary>
	void UpdateAntEatersSound()
	{
		if(_BlackAntList.Count > 0)
        {
            Vector3 vMiddlePoint = _BlackAntList[0].position;
            for(int i = 1; i < _BlackAntList.Count; i++)
            {
                vMiddlePoint.x += _BlackAntList[i].position.x;
                vMiddlePoint.z += _BlackAntList[i].position.z;
            }
            vMiddlePoint.x /= _BlackAntList.Count;
            vMiddlePoint.z /= _BlackAntList.Count;

			_AntProjectile.transform.position = vMiddlePoint;
        }
	}

    public void RegisterBlackAnt(Transform p_ant)
    {
        if(_BlackAntList.Contains(p_ant))
        {
            return;
        }

        _BlackAntList.Add(p_ant);
        if(_BlackAntList.Count == 1)
        {
			// The projectile sound starts only for the first black ant and keeps running while any
			// remain.
			_AntProjectile.Play();
        }
    }

    public void UnRegisterBlackAnt(Transform p_ant)
    {
        _BlackAntList.Remove(p_ant);
        if(_BlackAntList.Count == 0)
        {
			_AntProjectile.Stop();
        }
    }

    public void RegisterRedAnt(Transform p_ant)
    {
    }

    public void UnRegisterRedAnt(Transform p_ant)
    {
    }

    //Hedgehog
    public SoundElement HedgehogAttackChargeSound     
    {
        get { return _HedgehogAttackChargeSound; }
    }

    public SoundElement HedgehogAttackExplodeSound    
    {
        get { return _HedgehogAttackExplodeSound; }
    }

    public SoundElement HedgehogRunSound              
    {
        get { return _HedgehogRunSound; }
    }

    public SoundElement HedgehogWalkSound             
    {
        get { return _HedgehogWalkSound; }
    }

    void InitHedgehogsSound()
    {
        // All four hedgehog sounds are spawned at this object's position with no rotation.
        _HedgehogAttackChargeSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.HedgehogSound.AttackCharge, transform.position, Quaternion.identity)).GetComponent<SoundElement>();
        _HedgehogAttackChargeSound.transform.parent = _SoundFolder;
        _HedgehogAttackChargeSound.Stop();

        _HedgehogAttackExplodeSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.HedgehogSound.AttackExplode, transform.position, Quaternion.identity)).GetComponent<SoundElement>();
        _HedgehogAttackExplodeSound.transform.parent = _SoundFolder;
        _HedgehogAttackExplodeSound.Stop();

        _HedgehogRunSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.HedgehogSound.Run, transform.position, Quaternion.identity)).GetComponent<SoundElement>();
        _HedgehogRunSound.transform.parent = _SoundFolder;
        _HedgehogRunSound.Stop();

        _HedgehogWalkSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.HedgehogSound.Walk, transform.position, Quaternion.identity)).GetComponent<SoundElement>();
        _HedgehogWalkSound.transform.parent = _SoundFolder;
        _HedgehogWalkSound.Stop();
    }

    //Moles

    public SoundElement MoleHitSound
    {
        get { return _MoleHitSound; }
    }

    public SoundElement MoleDigOut
    {
        get { return _MoleDigOut; }
    }
    
    public SoundElement MoleShoot
    {
        get { return _MoleShoot; }
    }

    void InitMolesSound()
    {
        _MoleHitSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.MoleSound.Hit)).GetComponent<SoundElement>();
        _MoleHitSound.transform.parent = _SoundFolder;
        _MoleHitSound.Stop();

        _MoleDigOut = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.MoleSound.DigOut)).GetComponent<SoundElement>();
        _MoleDigOut.transform.parent = _SoundFolder;
        _MoleDigOut.Stop();

        _MoleShoot = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.MoleSound.Shoot)).GetComponent<SoundElement>();
        _MoleShoot.transform.parent = _SoundFolder;
        _MoleShoot.Stop();
    }


    public SoundElement TatouRollSound
    {
        get { return _TatouRollSound; }
    }
    public SoundElement TatouStunnedSound
    {
        get { return _TatouStunnedSound; }
    }

    void InitTatousSound()
    {
        // The tatou sounds are never moved by this class, so they keep the prefab's position under
        // the folder.
        _TatouRollSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.TatouSound.Roll)).GetComponent<SoundElement>();
        _TatouRollSound.transform.parent = _SoundFolder;
        _TatouRollSound.Stop();

        _TatouStunnedSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.TatouSound.Stunned)).GetComponent<SoundElement>();
        _TatouStunnedSound.transform.parent = _SoundFolder;
        _TatouStunnedSound.Stop();
    }

    public void RegisterRollingTatou(Transform p_tatou)
    {
        if(_RollingTatous.Contains(p_tatou))
        {
            return;
        }
        _RollingTatous.Add(p_tatou);
        // The roll loop starts only when the first tatou begins rolling.
        if (_RollingTatous.Count == 1)
        {
            _TatouRollSound.Play();
        }
    }

    public void UnRegisterRollingTatou(Transform p_tatou)
    {
        _RollingTatous.Remove(p_tatou);
        // The roll sound stops only once no rolling tatou is left.
        if (_RollingTatous.Count == 0)
        {
            _TatouRollSound.Stop();
        }
    }

    public void RegisterStunnedTatou(Transform p_tatou)
    {
        if (_StunnedTatous.Contains(p_tatou))
        {
            return;
        }
        _StunnedTatous.Add(p_tatou);

        // Stop before Play restarts the sound from the beginning for each newly stunned tatou,
        // unlike the other sounds, which start only for the first entry. A duplicate returns
        // early, so it never triggers a restart.
        _TatouStunnedSound.Stop();
        _TatouStunnedSound.Play();
    }

    public void UnRegisterStunnedTatou(Transform p_tatou)
    {
        _StunnedTatous.Remove(p_tatou);
        // Stopping waits until the last stunned tatou is removed, so the sound is not cut off
        // while others are still stunned.
        if (_StunnedTatous.Count == 0)
        {
            _TatouStunnedSound.Stop();
        }
    }
}
