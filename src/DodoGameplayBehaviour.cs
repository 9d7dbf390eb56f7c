/*
 * Drives the player character during a run: it tracks a set of combinable state flags, the lives
 * and jump-feather counters shown on the HUD, and the particle, sound, hat and animation feedback
 * for every bonus. Unity calls Start, Update, FixedUpdate and the collision and trigger callbacks,
 * while DodoGameManager, the animation events and the player controller call the public methods to
 * jump, take hits, pick eggs and switch bonuses on and off. The one _fTimer field is shared by the
 * hit timer, the lying-on-the-ground timer, the camera shake and the top-gun flight, and each of
 * those resets it to zero when it starts. Death goes through SetOnGroundState or SetDieState,
 * which ends the game through the manager, and the end screen is shown later by animation-end
 * callbacks that check the recorded DeathReason.
 */
using UnityEngine;
using System.Collections;
using TELVOVIO.Engine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DodoGameplayBehaviour : DodoGameScript
{
	/// <summary>
	/// Each value is a distinct power of two, so several states can be held at once in
	/// _CurrentState (for example Run | Jump = 3) and are combined and tested with the bit methods
	/// in STATE_METHODS.
	/// </summary>
	public enum DodoState
	{
		Run 		= 1 << 0,
		Jump 		= 1 << 1,
		Hit 		= 1 << 2,
		OnTheGround = 1 << 3,
		Dead 		= 1 << 4,
		Shoot	 	= 1 << 5,
		OnFly	 	= 1 << 6,
	};
	
	/// <summary>
	/// Phases of the top-gun flight, stepped in order by UpdateTopGun on the cumulative _fTimer.
	/// </summary>
	public enum DodoTopGunState
	{
		TakeOff = 0,
		Fly,
		Landing
	};

	public enum DeathReason
	{
		None = 0,
		HitByCollision,
		HitByEnemy,
		ExitZone,
		Explosion,
	}

	public enum DodoHitType
	{
		Normal,
		Explosion,
	}

	/// <summary>
	/// Writes outside 0..4 are silently dropped, so Life -= 1 at 0 leaves it at 0; the HUD is given
	/// one less than the stored value.
	/// </summary>
	public int Life
	{
		get { return _iLife; }
		set 
		{ 
			if( value >= 0 && value < 5 )
			{
				_iLife = value;
				DodoGameManager.instance._HUD.SetLifeCount( _iLife-1 );
			}
		}
	}
	/// <summary>
	/// Unlike Life, no bounds are applied here; callers clamp against _iMaxJump themselves.
	/// </summary>
	public int JumpCounter
	{
		get { return _iJumpCounter; }
		set 
		{ 
			_iJumpCounter = value;
			DodoGameManager.instance._HUD.SetFeatherCount(_iJumpCounter);
		}
	}
	public DodoState State
	{
		get { return _CurrentState; }
	}
	
	public DeathReason _DeathReason
	{
		get { return m_deathReason; }
	}
	
	public bool GodMode
	{
		get {return _bGodMode;}
	}
	
	/// <summary>
	/// The stored chain count is zero-based, so a first egg after a pause reports 1.
	/// </summary>
	public int EggComboChain
	{
		get { return _EggChainCount+1; }
	} 
	
	public DodoSoundBehaviour _SoundBehaviour;


	//---Movement script reference
	public DodoPlayerController _PlayerController;
	
	//---Collider reference
	public Collider _TerrainCollider;
	
	//---Animator reference
	public Animator _Animator;
	private Transform _AnimatorTransform;

	//---Feather reference
	public Animator _FeatherAnimator;
	public GameObject _DodoHeadFeather;

	//--HAT references
	public GameObject _DodoHat_Sombrero;
	public GameObject _DodoHat_Indy;
	public GameObject _DodoHat_Sparta;
	public GameObject _DodoShield_Sparta;
	public GameObject _DodoHat_TopGun;
	public GameObject _DodoHat_Holy;
	
	//----Weapon
	public Vector3 _ShootOffset;
	
	//----Jump - Surf factor
	float _InitialColYPos;
	/// <summary>
	/// FixedUpdate lowers the animator by _JumpSize * _JumpColFactor below _InitialColYPos, e.g.
	/// 0.4 * 0.5 gives 0.2 under the starting local height.
	/// </summary>
	public float _JumpSize;
	public float _JumpColFactor;
		
	//---State datas
	float _fLastSpeed;
	private DodoState _CurrentState;

	//---Gameplay parameters
	private ObscuredInt _iLife = 3;
	private ObscuredInt _iJumpCounter = 3;
	private ObscuredInt _iMaxJump = 3;
	
	/// <summary>
	/// Indices 0 to 2 are switched off one per spent jump and back on by AddJumpCount; indices 3 to
	/// 5 show which single feather matches the remaining count after a landing.
	/// </summary>
	public GameObject[] _DodoFeather = new GameObject[6];
	private ObscuredBool _bGodMode = false; //Debugging purpose
	private ObscuredBool _bHitInvicibility = false;

	//---Player statistics
	DeathReason m_deathReason;

	//---Game flow FX
	private ParticleSystem _FXRun;
	private ParticleSystem _FXRunMexican;
	private ParticleSystem _FXHitCol;
	private ParticleSystem _FXHitGround;
	private ParticleSystem _FXHitGround_02;
	/// <summary>
	/// Two emitters, the second at the first one's offset mirrored on x.
	/// </summary>
	private ParticleSystem [] _FXHitTopGun = new ParticleSystem[2];
	private ParticleSystem _FXSpartaAura;
	private ParticleSystem _FXIndianaAura;
	private ParticleSystem _FXBoosterEgg;

	//---Egg combo management (do not declare it in a proper class, combo is quite random)
	float _EggTimer;
	/// <summary>
	/// Grows while eggs arrive within _EggComboChainTimer of each other and picks the gem sound
	/// clip; _EggTimer counts time since the last egg and stops once it reaches the window.
	/// </summary>
	int _EggChainCount;
	float _EggComboChainTimer;

	//--TopGunState
	DodoTopGunState _TopGunState;

	//--Movements
	public bool _bCrawl;
	
	//--Feedback-FX
	bool _bDoShockCamEffect;
	Vector3 _CameraPosition;
	/// <summary>
	/// Shared by hit, ground, camera shake and top-gun timing; starting any of them resets it and
	/// affects the others.
	/// </summary>
	private float _fTimer;
	private float _fShootTimer;
	
	#region UNITY

	void Start()
	{
		// The Life booster overrides the configured life count.
		if ((BoosterManager.Instance != null) && (BoosterManager.Instance.IsSelected("Life")))
		{
			Life = DodoGameManager.instance._BoosterParams.m_LifeBonusLives;
		}
		else
		{
			Life = (int)DodoGameManager.instance._GameParams._GameplayParam._Life;
		}
		
		SetDodoState(DodoState.Run);
		// Kept so FixedUpdate can keep applying the jump offset from this fixed base.
		_InitialColYPos = _Animator.gameObject.transform.localPosition.y;

		InitFX();
		
		_EggComboChainTimer = DodoGameManager.instance._GameParams._GameplayParam._TimeToBreakEggComboChain;
		
		_iMaxJump = DodoGameManager.instance._GameParams._GameplayParam._MaxFeatherCount;

		_AnimatorTransform = _Animator.transform;
	}
	
	void InitFX()
	{
		// A new "FX" child groups every effect under the player.
		GameObject _fxHolder = new GameObject("FX"); //Link all fx to the player for a better visibility
		_fxHolder.transform.parent = transform;

		// Each effect is instantiated from the manager's FX prefabs, parented to the holder and
		// placed at the player; all but the normal run effect are stopped straight away so they
		// play only on demand.
		_FXRun = (Instantiate(DodoGameManager.instance._FxParams.Dodo_Run) as GameObject).GetComponent<ParticleSystem>();
		_FXRun.transform.parent = _fxHolder.transform;
		_FXRun.transform.position = transform.position;
		DodoGameManager.instance.RegisterFX(_FXRun);
		
		_FXRunMexican = (Instantiate(DodoGameManager.instance._FxParams.Dodo_RunMexican) as GameObject).GetComponent<ParticleSystem>();
		_FXRunMexican.transform.parent = _fxHolder.transform;
		_FXRunMexican.transform.position = transform.position;
		_FXRunMexican.Stop();
		
		_FXHitCol = (Instantiate(DodoGameManager.instance._FxParams.Dodo_HitCol) as GameObject).GetComponent<ParticleSystem>();
		_FXHitCol.transform.parent = _fxHolder.transform;
		_FXHitCol.transform.position = transform.position;
		_FXHitCol.Stop();

		_FXHitGround = (Instantiate(DodoGameManager.instance._FxParams.Dodo_HitGround) as GameObject).GetComponent<ParticleSystem>();
		_FXHitGround.transform.parent = _fxHolder.transform;
		// Ground-hit effects sit half a unit further along z than the player.
		Vector3 _position = transform.position;
		_position.z += 0.5f;
		_FXHitGround.transform.position = _position;
		_FXHitGround.Stop();

		_FXHitGround_02 = (Instantiate(DodoGameManager.instance._FxParams.Dodo_HitGround_02) as GameObject).GetComponent<ParticleSystem>();
		_FXHitGround_02.transform.parent = _fxHolder.transform;
		_position = transform.position;
		_position.z += 0.5f;
		_FXHitGround_02.transform.position = _position;
		_FXHitGround_02.Stop();

		_FXHitTopGun[0] = (Instantiate(DodoGameManager.instance._FxParams.Dodo_TopGun) as GameObject).GetComponent<ParticleSystem>();
		_FXHitTopGun[0].transform.parent = _fxHolder.transform;
		_FXHitTopGun[0].transform.position = transform.position + DodoGameManager.instance._FxParams.Dodo_TopGunPosition;
		
		
		_FXHitTopGun[1] = (Instantiate(DodoGameManager.instance._FxParams.Dodo_TopGun) as GameObject).GetComponent<ParticleSystem>();
		_FXHitTopGun[1].transform.parent = _fxHolder.transform;
		Vector3 _secondGunPos = DodoGameManager.instance._FxParams.Dodo_TopGunPosition;
		_secondGunPos.x = -_secondGunPos.x;
		_FXHitTopGun[1].transform.position = transform.position + _secondGunPos;
		
		_FXHitTopGun[0].Stop();
		_FXHitTopGun[1].Stop();

		_FXSpartaAura = (Instantiate(DodoGameManager.instance._FxParams.Dodo_SpartanAura) as GameObject).GetComponent<ParticleSystem>();
		_FXSpartaAura.transform.parent = _fxHolder.transform;
		_position = transform.position;
		_position.y += 0.1f;
		_FXSpartaAura.transform.position = _position;
		_FXSpartaAura.Stop();
		
		_FXIndianaAura = (Instantiate(DodoGameManager.instance._FxParams.Dodo_IndianaAura) as GameObject).GetComponent<ParticleSystem>();
		_FXIndianaAura.transform.parent = _fxHolder.transform;
		_position = transform.position;
		_position.y += 0.1f;
		_FXIndianaAura.transform.position = _position;
		_FXIndianaAura.Stop();
		
		ActivateEgg();
	}
	
	/// <summary>
	/// Runs only when the Egg booster is chosen; it makes its own holder and leaves the effect
	/// playing until SetDieState stops it.
	/// </summary>
	public void ActivateEgg()
	{
		if ((BoosterManager.Instance != null) && (BoosterManager.Instance.IsSelected("Egg")))
		{
			Vector3 _position = transform.position;
			
			GameObject _fxHolder = new GameObject("FX"); //Link all fx to the player for a better visibility
			_fxHolder.transform.parent = transform;
			
			_FXBoosterEgg= (Instantiate(DodoGameManager.instance._FxParams.Dodo_BoosterEgg) as GameObject).GetComponent<ParticleSystem>();
			_FXBoosterEgg.transform.parent = _fxHolder.transform;
			_position = transform.position;
			_position.y += 0.1f;
			_FXBoosterEgg.transform.position = _position;
			_FXBoosterEgg.Play();
			DodoGameManager.instance.RegisterFX(_FXBoosterEgg);
		}
	}
	
	/// <summary>
	/// Resets lives, feathers, death reason and state to a fresh run; the counter goes back to a
	/// literal 3 rather than _iMaxJump.
	/// </summary>
	public void ReinitPlayerParam()
	{
		Life = DodoGameManager.instance._GameParams._GameplayParam._Life;
		if ((BoosterManager.Instance != null) && (BoosterManager.Instance.IsSelected("Life")))
		{
			Life = DodoGameManager.instance._BoosterParams.m_LifeBonusLives;
		}
		
		JumpCounter = 3;
		m_deathReason = DeathReason.None;
		SetDodoState(DodoState.Run);
	}
	
	/// <summary>
	/// Lying on the ground already counts as dead, before the Dead flag is set.
	/// </summary>
	public bool IsDead()
	{
		return ContainsDodoState(DodoState.OnTheGround) || ContainsDodoState(DodoState.Dead);
	}
	
	void Update()
	{
		if(!DodoGameManager.instance.Started)
			return;

		if(DodoGameManager.instance.isInPause)
			return;
			
		// During hit invincibility the player only drifts toward the world origin, and state,
		// shooting, egg timer, camera shake and the controller are all skipped for that frame.
		if (_bHitInvicibility)
		{
			transform.position = Vector3.Lerp(transform.position, Vector3.zero, Time.deltaTime);
			return;
		}

		UpdateDodoState();
		UpdateShoot();

		//--- Update the egg chain. The egg chain timer must be constantly updated so only a few egg after a long pause count in the chain.
		if(_EggTimer < _EggComboChainTimer)
			_EggTimer += Time.deltaTime;

		UpdateCameraEffect();
		_PlayerController.OnUpdate();
	}
	
	// Physics update
	void FixedUpdate()
	{
		if(!DodoGameManager.instance.Started)
			return;

		// Reapplied every physics step so the animator height stays relative to its starting local
		// height.
		Vector3 _Position = _AnimatorTransform.localPosition;
		_Position.y = (_InitialColYPos - (_JumpSize*_JumpColFactor));
		_AnimatorTransform.localPosition = _Position;
		
		_PlayerController.OnFixedUpdate();
	}
	#endregion
	
	#region UPDATE
	void UpdateDodoState()
	{
		// Once _HitTime has elapsed on the shared timer, the Hit flag is removed and the player
		// can be hit again.
		if(ContainsDodoState(DodoState.Hit))
		{
			if(_fTimer < DodoGameManager.instance._GameParams._GameplayParam._HitTime)
			{
				_fTimer += Time.deltaTime;
			} else
			{
				RemoveDodoState(DodoState.Hit);
			}
		}
		
		if(ContainsDodoState(DodoState.OnTheGround))
		{
			// The ground countdown only runs while _bCrawl is set; SetDieState then replaces the
			// whole state with Dead, so this branch cannot fire twice.
			if (!_bCrawl)
				return;

			if(_fTimer < DodoGameManager.instance._GameParams._GameplayParam._OnGroundTime)
			{
				_fTimer += Time.deltaTime;
			} else
			{
				StopRunFx();
				SetDieState();
			}
		}
		
		if(ContainsDodoState(DodoState.OnFly))
			UpdateTopGun();
	}

	/// <summary>
	/// Fires only with the grenade or watermelon bonus, not while a speed, Indy, Sparta or top-gun
	/// bonus is on, and only while running and not jumping.
	/// </summary>
	void UpdateShoot()
	{
		DodoGameManager dodoManager = DodoGameManager.instance;
		
		if (dodoManager.isInPause || dodoManager.GameIsOver)
			return;

		if (!dodoManager.GrenadeBonusActivated && !dodoManager.WatermelonBonusActivated)
			return;

		if (dodoManager.SpeedBonusActivated || dodoManager.IndyBonusActivated || dodoManager.SpartaBonusActivated || dodoManager.TopGunBonusActivated)
			return;

		if (PlayerJump() || !PlayerCanMove())
			return;

		float iter = GetShootInterval();
		// Accumulates until the interval is reached and fires on the following frame, resetting
		// the timer to zero.
		if (_fShootTimer < iter)
		{
			_fShootTimer += Time.deltaTime;
		}
		else
		{
			_fShootTimer = 0;

			ShootParameters param = dodoManager._GameParams._ItemParam._shoot;

			float angle = 90.0f;
			float ttl = 0,
				  speed = 0,
				  prefabCount = 0,
				  spreadAngle = 0;
			string keyId = string.Empty;

			// Per-bullet step of the fan; e.g. a 60 degree spread with 4 bullets gives 20 degrees.
			spreadAngle = param._bulletWatermelonSpreadAngle / (param._bulletWatermelonShootCount - 1);
			//--- Use the right param
			if (dodoManager.WatermelonBonusActivated && dodoManager.GrenadeBonusActivated)
			{
				ttl = param._bulletGrenadeLifeTime;
				speed = param._bulletGrenadeSpeed;
				prefabCount = param._bulletWatermelonShootCount;
				keyId = param._bulletWatermelonPrefab.name;
			}
			else if (dodoManager.GrenadeBonusActivated)
			{
				ttl = param._bulletGrenadeLifeTime;
				speed = param._bulletGrenadeSpeed;
				prefabCount = 1;
				keyId = param._bulletGrenadePrefab.name;
			}
			else if (dodoManager.WatermelonBonusActivated)
			{
				ttl = param._bulletWatermelonLifeTime;
				speed = param._bulletWatermelonSpeed;
				prefabCount = param._bulletWatermelonShootCount;
				keyId = param._bulletWatermelonPrefab.name;
			}

			//--- Update angle
			if ((dodoManager.WatermelonBonusActivated) && (param._bulletWatermelonShootCount != 1))
			{
				angle = 90.0f - param._bulletWatermelonSpreadAngle / 2;
			}

			//--- Spawn the bullets
			for (int i = 0; i < prefabCount; ++i)
			{
				// Bullets are taken from the object pool by prefab name, not instantiated.
				GameObject bulletObj = Singleton<TELVOVIO.Engine.ObjectPool>.Instance.GetObjectForType(keyId);
				bulletObj.transform.position = transform.position + _ShootOffset;
				bulletObj.transform.rotation = Quaternion.Euler(90.0f, -angle, 90.0f);
				// Direction lies in the XZ plane; 90 degrees gives (0, 0, 1), straight down +z.
				Vector3 direction = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), 0, Mathf.Sin(angle * Mathf.Deg2Rad));
				DodoBullet bullet = bulletObj.GetComponent<DodoBullet>();
				bullet.SetBulletParameters(direction, speed, ttl);

				angle += spreadAngle;
			}


			//--- Play the FX.
			if (DodoGameManager.instance.WatermelonBonusActivated)
			{
				_SoundBehaviour.SpreadShot.Play();
					
			}
			else if (DodoGameManager.instance.GrenadeBonusActivated)
			{
				_SoundBehaviour.SimpleShot.Play();
			}
		}
	}

	/// <summary>
	/// Combo interval takes priority over the single-bonus intervals; returns 0 when neither bonus
	/// is active.
	/// </summary>
	float GetShootInterval()
	{
		//--- Get shoot parameters
		float iter = 0.0f;
		DodoGameManager dodoManager = DodoGameManager.instance;
		if (dodoManager.GrenadeBonusActivated && dodoManager.WatermelonBonusActivated)
		{
			iter = dodoManager._GameParams._ItemParam._shoot._bulletComboShootInterval;
		}
		else if (dodoManager.GrenadeBonusActivated)
		{
			iter = dodoManager._GameParams._ItemParam._shoot._bulletGrenadeShootInterval;
		}
		else if (dodoManager.WatermelonBonusActivated)
		{
			iter = dodoManager._GameParams._ItemParam._shoot._bulletWatermelonShootInterval;
		}
		
		return iter;
	}

	void UpdateCameraEffect()
	{
		if(Camera.main == null)
			return;
			
		// The shock uses the shared timer, which KillByCollisionHit resets to zero when it sets
		// the flag.
		if(_bDoShockCamEffect)
		{
			if(_fTimer < DodoGameManager.instance._GameParams._GameplayParam._HitCameraTime)
			{
				_fTimer += Time.deltaTime;
				
				// Normalised time 0..1 is fed to the curve and its value is added to the saved
				// camera z, so the camera moves relative to where it was at the hit.
				float fTempTime = DodoGameManager.instance._GameParams._GameplayParam._HitCameraCurve.Evaluate(_fTimer/DodoGameManager.instance._GameParams._GameplayParam._HitCameraTime);
				
				Vector3 _newPosition = _CameraPosition;
				_newPosition.z += fTempTime;
				Camera.main.transform.position = _newPosition;
			} else
			{
				_bDoShockCamEffect = false;
			}
		}
	}
	#endregion
	
	#region HIT_METHOD
	
	/// <summary>
	/// Toggles each call; the halo hat shows the mode, and terrain collisions are only switched off
	/// when the testing flag asks for it.
	/// </summary>
	public void ActivateGodMode()
	{
		_bGodMode = !_bGodMode;
		
		if(_bGodMode)
		{
			_DodoHat_Holy.SetActive(true);
		} else
		{
			_DodoHat_Holy.SetActive(false);
		}
		
		if(DodoGameManager.instance._TestingParams.m_godModeIgnoreCollisions)
			_TerrainCollider.enabled = !_bGodMode;
	}
	
	public void CheckLives()
	{
		if(Life > 0)
		{
			_Animator.SetTrigger("Run"); //For jump cheat
		}
	}
	
	public void PlayerGotHit()
	{
		PlayerGotHit(DodoHitType.Normal);
	}
	
	/// <summary>
	/// Only one hit is taken per Hit period, and only while running. The speed and Indy bonuses are
	/// spent instead of a life, and the Sparta bonus absorbs the hit with a random spark effect and
	/// no Hit state.
	/// </summary>
	public void PlayerGotHit(DodoHitType p_HitType)
	{
		//--- In Top Gun state, we cannot be hit
		if (DodoGameManager.instance.TopGunBonusActivated)
		{
			return;
		}

		// A hit cancels the jump flag without the landing logic of SetJumpState.
		if(ContainsDodoState(DodoState.Jump))
			RemoveDodoState(DodoState.Jump);
		
		if(!ContainsDodoState(DodoState.Hit) && ContainsDodoState(DodoState.Run))
		{
			if(DodoGameManager.instance.SpeedBonusActivated)
			{
				DodoGameManager.instance.DeactivateBoostBonus();
				_SoundBehaviour.HitPafSound.Play();
			}
			else if (DodoGameManager.instance.IndyBonusActivated)
			{
				DodoGameManager.instance.DeactivateIndianaBonus();
				_SoundBehaviour.HitPafSound.Play();
			}
			else if(DodoGameManager.instance.SpartaBonusActivated)
			{
				_SoundBehaviour.HitInvSound.Play();
				int hitIndex = Random.Range(0, DodoGameManager.instance._FxParams.Dodo_SpartanHit.Length);
				GameObject _newHitSparta = Instantiate(DodoGameManager.instance._FxParams.Dodo_SpartanHit[hitIndex]) as GameObject;
				_newHitSparta.transform.position = transform.position;
				_newHitSparta.transform.parent = transform.parent;
				_newHitSparta.AddComponent<JD_SelfDestroyParticle>();
			} else
			{
				Life -= 1;
			}
			
			_SoundBehaviour.StopRunSound(DodoGameManager.instance._SoundParams.dodoSound.RunPauseAfterHit);

			// Life reaches 0 only through the else branch above, e.g. 1 becomes 0 and a normal hit
			// sends the player to the ground with HitByEnemy.
			if(Life == 0 &&  p_HitType == DodoHitType.Normal)
			{
				m_deathReason = DeathReason.HitByEnemy;
				SetOnGroundState();
			}
			else if (Life == 0 && p_HitType == DodoHitType.Explosion)
			{
				m_deathReason = DeathReason.Explosion;
				KillByExplosion();
			}
			else if(!DodoGameManager.instance.SpartaBonusActivated)
				SetHitState();
		}
	}
	
	/// <summary>
	/// Ignored once dead; SetOnGroundState falls back to SetHitState while lives remain, and that
	/// resets the reason to None, so ExitZone only stays recorded on the last life.
	/// </summary>
	public void KillByZoneExit()
	{
		if (IsDead())
			return;

		if(!ContainsDodoState(DodoState.Hit) && ContainsDodoState(DodoState.Run))
		{
			Life -= 1;
			
			m_deathReason = DeathReason.ExitZone;
			
			_SoundBehaviour.StopRunSound(DodoGameManager.instance._SoundParams.dodoSound.RunPauseAfterHit);
			SetOnGroundState();
			
			Vector3 _pos = gameObject.transform.position;
			_pos.z = -2;
			// Detached from the player so the burst stays where the player left the zone, at z =
			// -2.
			_FXHitCol.gameObject.transform.parent = null;
			_FXHitCol.gameObject.transform.position = _pos;
			_FXHitCol.Play();
			DodoGameManager.instance.RegisterFX(_FXHitCol);
		}
	}
	
	
	/// <summary>
	/// Immediate death that also shakes the camera and removes any bonus; reached from
	/// OnCollisionEnter while the player lies on the ground.
	/// </summary>
	public void KillByCollisionHit()
	{
		_SoundBehaviour.PlayKillCollision();
		
		_bDoShockCamEffect = true;
		_CameraPosition = Camera.main.transform.position;
		_fTimer = 0;
		
		Life = 0;
		m_deathReason = DeathReason.HitByCollision;
		
		_Animator.SetTrigger("DieBlock");
		DodoGameManager.instance.DeactivateBonus();
		
		StopRunFx();
		SetDieState();
	}
	
	//Call by the animation end (simulate UnityEngine.Animator.AnimatorState.Exit)
	public void EndKillByCollisionHit()
	{
		if(m_deathReason == DeathReason.HitByCollision)
			DodoGameManager.instance._HUD.DisplayEndScreen();
	}
	
	/// <summary>
	/// Ends the run at once with the explosion animation; PlayerGotHit reaches it when an explosion
	/// hit takes the last life.
	/// </summary>
	public void KillByExplosion()
	{
		_CameraPosition = Camera.main.transform.position;
		_fTimer = 0;
		Life = 0;
		m_deathReason = DeathReason.Explosion;
		
		_Animator.SetTrigger("DieExplosion");
		SetDieState();
	}
	
	//Call from animation
	public void FirstCrawl()
	{
		StartCoroutine("OnCrawl");
	}

	//Call from animation
	public void SecondCrawl()
	{
		StopCoroutine("OnCrawl");
		StartCoroutine("OnCrawl");
		DodoGameManager.instance._Score.AddDistanceTraveled(1);
	}
	
	//Call by the animation end (simulate UnityEngine.Animator.AnimatorState.Exit)
	public void EndCrawl()
	{
		if(m_deathReason == DeathReason.HitByEnemy)
			DodoGameManager.instance._HUD.DisplayEndScreen();
	}
	
	/// <summary>
	/// Moves the player along +z at 0.7 units per second for about half a second, roughly 0.35
	/// units per call.
	/// </summary>
	IEnumerator OnCrawl()
	{
		float t = 0;
		while (t < 0.5)
		{
			transform.position += new Vector3(0, 0, 0.7f * Time.deltaTime);
			t += Time.deltaTime;
			//we have to wait for the next frame - you could also use yield break; to cancel the routine here
			yield return null;
		}
	}
	#endregion
	
	#region POSITION_LIKE_METHODS
	public bool PlayerJump()
	{
		return ContainsDodoState(DodoState.Jump);
	}
	
	public bool PlayerCanMove()
	{
		return ContainsDodoState(DodoState.Run);
	}
	
	public bool PlayerOnGround()
	{
		return ContainsDodoState(DodoState.OnTheGround);
	}
	#endregion
	
	/// <summary>
	/// Taking off spends a feather unless the Jump booster is chosen, after clamping the counter to
	/// _iMaxJump. Landing restores run effects (unless landOnGround is false) and updates the
	/// feather display, so feathers vanish on landing rather than on takeoff.
	/// </summary>
	public void SetJumpState(bool p_bAdd, bool landOnGround = true)
	{
		if(p_bAdd)
		{
			AddDodoState(DodoState.Jump);

			//--- check if the 'JUMP' booster is activate to avoid decrease the jump count
			if ((BoosterManager.Instance == null) || (BoosterManager.Instance.IsSelected("Jump") == false))
			{
				if(JumpCounter > (int)_iMaxJump)
					JumpCounter =  (int)_iMaxJump;

				JumpCounter -= 1;
			}
				
			
			_Animator.SetTrigger("Jump");
			StopRunFx();
			if(DodoGameManager.instance.SpeedBonusActivated)
			{
				_SoundBehaviour.MexicoLoop.Stop();
			}
			if(DodoGameManager.instance.IndyBonusActivated)
			{
				_SoundBehaviour.AdventureLoop.Stop();
			}
		} else
		{
			_PlayerController.ReinitWhishPos();
			RemoveDodoState(DodoState.Jump);
			_Animator.SetTrigger("Landing");
			if (landOnGround)
			{
				PlayRunFx();
			}
			
			// Shows one head feather for the remaining count: 2 shows index 3, 1 shows index 4, 0
			// shows index 5.
			switch(JumpCounter)
			{
				case 0:
					_DodoFeather[3].SetActive(false);
					_DodoFeather[4].SetActive(false);
					_DodoFeather[5].SetActive(true);
					_FeatherAnimator.SetTrigger("Feather03");
				break;
				case 1:
					_DodoFeather[3].SetActive(false);
					_DodoFeather[4].SetActive(true);
					_DodoFeather[5].SetActive(false);
					_FeatherAnimator.SetTrigger("Feather02");
				break;
				case 2:
					_DodoFeather[3].SetActive(true);
					_DodoFeather[4].SetActive(false);
					_DodoFeather[5].SetActive(false);
					_FeatherAnimator.SetTrigger("Feather01");
				break;
			}

			if(JumpCounter < 3)
			{
				// Hides the spent feather; e.g. counter 2 hides index 0, counter 0 hides index 2,
				// mirroring the index AddJumpCount turns back on.
				_DodoFeather[2-JumpCounter].SetActive(false);
			}
			
			if(DodoGameManager.instance.SpeedBonusActivated)
			{
				_SoundBehaviour.MexicoLoop.Play();
			}
			if(DodoGameManager.instance.IndyBonusActivated)
			{
				_SoundBehaviour.AdventureLoop.Play();
			}
		}
	}
	
	/// <summary>
	/// Maps controller values to animator ranges, e.g. speed 10 becomes 1.5 and orientation 5
	/// becomes 0.5.
	/// </summary>
	public void SetRunAnimationParam(float p_orientation, float p_Speed)
	{
		p_Speed = (p_Speed/10.0f)+0.5f;
		_Animator.SetFloat("WalkSpeed", p_Speed);
		p_orientation /= 10;
		_Animator.SetFloat("TurnOrientation", p_orientation);
	}
	
	public void DoJump()
	{
		_PlayerController.DoJump();
		_SoundBehaviour.JumpSound.Play();
	}
	
	/// <summary>
	/// Adds Hit on top of the current flags and starts the shared timer that UpdateDodoState uses
	/// to clear it; the death reason is cleared because the player survives.
	/// </summary>
	public void SetHitState()
	{
		_fTimer = 0;
		AddDodoState(DodoState.Hit);
		_SoundBehaviour.HitRollSound.Play();
		_Animator.SetTrigger("DieHit");
		m_deathReason = DeathReason.None;
		
		AddHitInvicibility();
	}

	/// <summary>
	/// Repeat calls are ignored while active; collisions stay off until RemoveHitInvicibility is
	/// invoked by name after the booster's invincibility time.
	/// </summary>
	public void AddHitInvicibility()
	{
		if (_bHitInvicibility)
			return;

		_bHitInvicibility = true;
		_DodoHat_Holy.SetActive(true);
		_TerrainCollider.enabled = false;
		Invoke("RemoveHitInvicibility", DodoGameManager.instance._BoosterParams.m_LifeInvincibilityTime);
	}

	void RemoveHitInvicibility()
	{
		_bHitInvicibility = false;
		_DodoHat_Holy.SetActive(false);
		_TerrainCollider.enabled = true;
	}
	
	/// <summary>
	/// With lives left this is only a hit; otherwise the whole state becomes OnTheGround and the
	/// block speed is saved as the death speed before the target speed is set to 0.
	/// </summary>
	void SetOnGroundState()
	{
		if(Life > 0)
		{
			SetHitState();
		}
		else
		{
			_fTimer = 0;
			SetDodoState(DodoState.OnTheGround);
			_SoundBehaviour.HitRollSound.Play();
			DodoGameBlockManager.instance._fDeathSpeed = DodoGameBlockManager.instance._fTargetSpeed;
			DodoGameBlockManager.instance._fTargetSpeed = 0;
			_Animator.SetTrigger("DieHit");
		}
	}
	
	/// <summary>
	/// _FXBoosterEgg exists only when ActivateEgg ran with the Egg booster chosen.
	/// </summary>
	void SetDieState()
	{
		SetDodoState(DodoState.Dead);
		DodoGameManager.instance.PlayerIsDead();
		
		if (_FXBoosterEgg != null)
		{
			_FXBoosterEgg.Stop();
			DodoGameManager.instance.UnRegisterFX(_FXBoosterEgg);
		}
		
		DodoGameManager.instance.EndGame();
	}
	
	/// <summary>
	/// Restores the feather hidden by the matching landing, e.g. counter 1 re-enables index 1 and
	/// becomes 2; at or above the max the counter is clamped to it.
	/// </summary>
	public void AddJumpCount()
	{
		if(JumpCounter < _iMaxJump)
		{
			_DodoFeather[2-JumpCounter].SetActive(true);
			JumpCounter += 1;
		} else
			JumpCounter = _iMaxJump;
	}
	
	public void onPickEgg(bool bGold)
	{
		// An egg within the window extends the chain, otherwise it restarts at 0; the gem clip
		// cycles, e.g. chain 5 with 4 clips plays clip 1.
		if(_EggTimer < _EggComboChainTimer)
			_EggChainCount++;
		else
			_EggChainCount = 0;
		
		_EggTimer = 0;
		
		if(!bGold)
			_SoundBehaviour.GemSound.Play(_EggChainCount % _SoundBehaviour.GemSound.GetClipCount());
		else
			_SoundBehaviour.GoldGemSound.Play(_EggChainCount % _SoundBehaviour.GoldGemSound.GetClipCount());
	}
	
	public void AddEggCount(bool bGold)
	{
		DodoGameManager.instance._Score.AddEgg(1, bGold);
	}
	
	#region STATE_METHODS
	public void AddDodoState(DodoState state)
	{
		_CurrentState |= state;
	} 

	public void RemoveDodoState(DodoState state)
	{
		_CurrentState &= ~state; 
	}
	 
	public bool ContainsDodoState(DodoState state)
	{
		// True only when every bit of the argument is set; SetDodoState below replaces all flags
		// at once.
		return (_CurrentState & state) == state; 
	}

	public void SetDodoState(DodoState state)
	{
		_CurrentState = state;
	}
	#endregion //STATE_METHODS

	#region COL_EVENT
	void OnCollisionEnter(Collision p_Col)
	{
		// Branch order matters: a kill-tagged contact while not running falls through the other
		// tests and, if lying on the ground, ends in KillByCollisionHit.
		if( p_Col.collider.CompareTag("DODO_COL_KILL") && PlayerCanMove())
		{
			Vector3 _normal = p_Col.contacts[0].normal;
			for (int i = 1; i < p_Col.contacts.Length; ++i) {
				_normal += p_Col.contacts[i].normal;
			}
			_normal.Normalize();
			if(PlayerJump())
			{
				SetJumpState(false);
			}
		} else if (p_Col.collider.CompareTag("DODO_COL_BLOCK") && PlayerJump()) { // If hit the whole block col when jumping
			Vector3 _normal = p_Col.contacts[0].normal;
			_normal.Normalize();
			// A contact normal with y above 0.5 (under 60 degrees from up) means the player landed
			// on top of the block, so the jump ends without run effects.
			if(_normal.y > 0.5f)
			{
				SetJumpState(false, false);
			}
		}else if( p_Col.collider.CompareTag("DODO_COL_GROUND"))
		{
			if(PlayerJump())
			{
				SetJumpState(false);
			} else
			{
				PlayRunFx();
			}
		} else if(ContainsDodoState(DodoState.OnTheGround))
		{
			KillByCollisionHit();
		}
	}

	void OnCollisionStay(Collision p_Col) {
		if( p_Col.collider.CompareTag("DODO_COL_BLOCK") && PlayerJump() ) { // If standing on a block collider and jumping
			if( transform.position.y < 1.5f) {
				Vector3 _normal = p_Col.contacts[0].normal;
				_normal.Normalize();
				// A shallow-upward normal (y from 0 up to 0.8) means pressing on a steep block
				// side below height 1.5, so a small upward force is added each physics step.
				if(_normal.y < 0.8f && _normal.y >= 0)
				{
					rigidbody.AddForce(Vector3.up * 50);
				}
			}
		}
	}
	#endregion
	
	#region TRIGGER
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.CompareTag("DODO_TRUNK_ENTER"))
		{
			// Jumping is disabled inside a trunk and re-enabled at its exit marker.
			DodoGameManager.instance._InputManager._EnableJump = false;
		} else if(other.gameObject.CompareTag("DODO_TRUNK_EXIT"))
		{
			DodoGameManager.instance._InputManager._EnableJump = true;
		} else if (other.gameObject.CompareTag("DODO_END_ROUND"))
		{
			DodoGameManager.instance.UpdateDifficulty();
			// The first end-of-round marker also lets the block manager start raising the speed.
			if (DodoGameBlockManager.instance._IncreaseSpeed == false)
			{
				DodoGameBlockManager.instance._IncreaseSpeed = true;
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.CompareTag("DODO_TRUNK_ENTER"))
		{
			Vector3 _pos = other.collider.transform.position;
			// Leaving the entry trigger back the way the player came (the trigger is ahead on z)
			// re-enables jumping.
			if(_pos.z > transform.position.z)
			{
				DodoGameManager.instance._InputManager._EnableJump = true;
			}
		}
	}
	
	

	#endregion
	
	#region TOP_GUN
	
	/// <summary>
	/// Checked in this priority order; null when no hat bonus is active.
	/// </summary>
	public GameObject GetCurrentHat()
	{
		if (DodoGameManager.instance.SpeedBonusActivated)
			return _DodoHat_Sombrero;
		if (DodoGameManager.instance.IndyBonusActivated)
			return _DodoHat_Indy;
		if (DodoGameManager.instance.SpartaBonusActivated)
			return _DodoHat_Sparta;
		if (DodoGameManager.instance.TopGunBonusActivated)
			return _DodoHat_TopGun;
		
		return null;
	}

	/// <summary>
	/// Cancels a jump without run effects, turns gravity off and saves the block speed that
	/// UpdateTopGun adds its curve to. If the flicker from a previous flight is still running, it
	/// is stopped so the effects restart cleanly.
	/// </summary>
	public void ActivateTopGun()
	{

		if(ContainsDodoState(DodoState.Jump))
			SetJumpState(false, false);
		AddDodoState(DodoState.OnFly);
		_TopGunState = DodoTopGunState.TakeOff;
		_fTimer = 0.0f;
		rigidbody.useGravity = false;
		
		_Animator.SetTrigger("JumpTG");
		StopRunFx();

		//--Update the dodo speed to keep the same one that the last one
		_fLastSpeed = DodoGameBlockManager.instance._fCurrentSpeed;
		
		_SoundBehaviour.PlaneGet.Play();
		_SoundBehaviour.PlaneLoop.Play();
		
		if(!_FXHitTopGun[0].isStopped)
		{
			_FXHitTopGun[0].Stop();
			_FXHitTopGun[1].Stop();
			
			StopCoroutine("DeactivateTopGunEffect");
		}
		
		_FXHitTopGun[0].Play();
		DodoGameManager.instance.RegisterFX(_FXHitTopGun[0]);
		_FXHitTopGun[1].Play();
		DodoGameManager.instance.RegisterFX(_FXHitTopGun[1]);
		
		_DodoHat_TopGun.SetActive(true);
		_DodoHeadFeather.SetActive(false);
	}
	
	/// <summary>
	/// Restores the saved speed when the fly phase ends; UpdateTopGun still sets the speed from its
	/// curve on each frame of the flight.
	/// </summary>
	public void LandingTopGun()
	{
		//--Take back the real speed
		DodoGameBlockManager.instance._fCurrentSpeed = _fLastSpeed;
		
		_SoundBehaviour.PlaneEnd.Play();
		_SoundBehaviour.PlaneLoop.Stop();
	}
	
	public void DeactivateTopGun()
	{
		// Skipped once a death reason is recorded, so a dying player keeps the flight state.
		if(m_deathReason != DeathReason.None)
			return;
		
		rigidbody.useGravity = true;
		RemoveDodoState(DodoState.OnFly);
		_Animator.SetTrigger("Run");
		PlayRunFx();
		
		StartCoroutine("DeactivateTopGunEffect");
				
		// The current speed becomes the new base speed for the block manager.
		DodoGameBlockManager.instance._fInitialSpeed = DodoGameBlockManager.instance._fCurrentSpeed;
		
		_DodoHat_TopGun.SetActive(false);
		_DodoHeadFeather.SetActive(true);
	}
	
	/// <summary>
	/// The flicker runs about 1.33 seconds (delta grows by 0.75 per second up to 1), toggling the
	/// gun effects each time the curve crosses 0.5, then stops and unregisters them.
	/// </summary>
	IEnumerator DeactivateTopGunEffect()
	{
		float delta = 0;
		float factor = 0;
		while (delta < 1.0f)
		{
			//---Animation curve for turning off the flick effect
			float previous_factor = factor;
			factor = DodoGameManager.instance._GameParams._ItemParam._HatFlickAnimation.Evaluate(delta);

			//--- Trigg the effect at the flip from negative to positive.
			if (previous_factor >= 0.5f && factor < 0.5f)
			{
				_FXHitTopGun[0].Stop();
				_FXHitTopGun[1].Stop();
			}
			else if (previous_factor < 0.5f && factor >= 0.5f)
			{
				_FXHitTopGun[0].Play();
				_FXHitTopGun[1].Play();
			}
			
			delta += Time.deltaTime * 0.75f;
			yield return null;
		}

		_FXHitTopGun[0].Stop();
		DodoGameManager.instance.UnRegisterFX(_FXHitTopGun[0]);
		_FXHitTopGun[1].Stop();
		DodoGameManager.instance.UnRegisterFX(_FXHitTopGun[1]);
	}
	
	/// <summary>
	/// Phases use cumulative time; e.g. takeoff 1, fly 5, landing 1 s: altitude rises on the
	/// takeoff curve until 1, holds until 6, then descends with factor (t - 6) / 1 until 7.
	/// </summary>
	void UpdateTopGun()
	{
		float fTakeOffTime1 = DodoGameManager.instance._GameParams._ItemParam._TopGunTakeOffDuration,
				fFlyTime2 = DodoGameManager.instance._GameParams._ItemParam._TopGunBonusDuration,
				fLandingTime3 = DodoGameManager.instance._GameParams._ItemParam._TopGunLandingDuration;

		if(_TopGunState == DodoTopGunState.TakeOff)
		{
			if(_fTimer < fTakeOffTime1)
			{
				_fTimer += Time.deltaTime;
				float _factor = _fTimer / DodoGameManager.instance._GameParams._ItemParam._TopGunTakeOffDuration;
				float _curveValue = DodoGameManager.instance._GameParams._ItemParam._TopGunTakeOffCurve.Evaluate(_factor);
				_curveValue *= DodoGameManager.instance._GameParams._ItemParam._TopGunAltitude;
				
				Vector3 _position = transform.position;
				_position.y = _curveValue;
				transform.position = _position;
			}
			else
			{
				_TopGunState = DodoTopGunState.Fly;
			}
		}
		else if(_TopGunState == DodoTopGunState.Fly)
		{
			if(_fTimer < fTakeOffTime1 + fFlyTime2)
			{
				_fTimer += Time.deltaTime;
			}
			else
			{
				_TopGunState = DodoTopGunState.Landing;

				//--- switch back to normal speed.
				LandingTopGun();
			}
		}
		else if(_TopGunState == DodoTopGunState.Landing)
		{
			if(_fTimer < fTakeOffTime1 + fFlyTime2 + fLandingTime3)
			{
				_fTimer += Time.deltaTime;
				float _factor = (_fTimer - (fTakeOffTime1 + fFlyTime2)) / DodoGameManager.instance._GameParams._ItemParam._TopGunLandingDuration;
				float _curveValue = DodoGameManager.instance._GameParams._ItemParam._TopGunLandingCurve.Evaluate(_factor);
				_curveValue *= DodoGameManager.instance._GameParams._ItemParam._TopGunAltitude;

				RaycastHit hit;
			
				// A block within 0.3 units below during landing ends the bonus at once; otherwise
				// the landing curve sets the height.
				if (Physics.Raycast(transform.position, -Vector3.up, out hit , 0.3f))
				{
					if(hit.collider.CompareTag("DODO_COL_BLOCK"))
					{
						//kill topgun if hit a block
						DodoGameManager.instance.DeactivateTopGunBonus();
					}
					
				}
				else
				{
					Vector3 _position = transform.position;
					_position.y = _curveValue;
					transform.position = _position;
				}
				
			}
			else
			{
				DodoGameManager.instance.DeactivateTopGunBonus();
			}
		}
		
		// Speed follows one curve over the whole flight, e.g. t = 3.5 of 7 evaluates it at 0.5 and
		// adds that times _TopGunSpeed to the saved speed.
		float speedFactor = _fTimer / (fLandingTime3 + fTakeOffTime1 + fFlyTime2);
		float speedCurveValue = DodoGameManager.instance._GameParams._ItemParam._TopGunSpeedCurve.Evaluate(speedFactor);
		DodoGameBlockManager.instance._fCurrentSpeed = _fLastSpeed + (speedCurveValue * DodoGameManager.instance._GameParams._ItemParam._TopGunSpeed);
	}
	#endregion
	
	#region SPARTA
	public void ActivateSparta()
	{
		_FXSpartaAura.Play();
		DodoGameManager.instance.RegisterFX(_FXSpartaAura);
		_DodoHat_Sparta.SetActive(true);
		_DodoShield_Sparta.SetActive(true);
		_DodoHeadFeather.SetActive(false);
		_SoundBehaviour.SpartaGet.Play();
	}

	/// <summary>
	/// Stops only the aura; the hat and shield are removed separately by UnActiveSparta.
	/// </summary>
	public void RemoveSpartaEffect()
	{
		_FXSpartaAura.Stop();
		DodoGameManager.instance.UnRegisterFX(_FXSpartaAura);
	}
	
	public void UnActiveSparta()
	{
		_DodoHat_Sparta.SetActive(false);
		_DodoShield_Sparta.SetActive(false);
		_DodoHeadFeather.SetActive(true);
	}
	
	#endregion //SPARTA
	
	#region INDIANA
	/// <summary>
	/// Lowers the music under the adventure loop; DeactivateIndiana raises it again.
	/// </summary>
	public void ActivateIndiana()
	{
		_FXIndianaAura.Play();
		DodoGameManager.instance.RegisterFX(_FXIndianaAura);
		_SoundBehaviour.TurnDownMusic();
		_SoundBehaviour.AdventureGet.Play();
		_SoundBehaviour.AdventureLoop.Play();
		_DodoHat_Indy.SetActive(true);
		_DodoHeadFeather.SetActive(false);

	}

	public void DeactivateIndiana()
	{
		
		_FXIndianaAura.Stop();
		DodoGameManager.instance.UnRegisterFX(_FXIndianaAura);
		_SoundBehaviour.AdventureLoop.Stop();
		_SoundBehaviour.TurnUpMusic();

		_DodoHat_Indy.SetActive(false);
		_DodoHeadFeather.SetActive(true);
	}

	#endregion //INDIANA
	
	#region SPEEDY
	/// <summary>
	/// Swaps run effects to the sombrero version and pauses the run sound for the boost.
	/// </summary>
	public void ActivateSpeedy()
	{
		SwitchRunFx();

		_DodoHat_Sombrero.SetActive(true);
		_DodoHeadFeather.SetActive(false);
		_SoundBehaviour.MexicoGet.Play();
		_SoundBehaviour.ChangeToMexicoMusic();
		_SoundBehaviour.StopRunSound(DodoGameManager.instance._SoundParams.dodoSound.RunPauseAfterBoost);
	}
	
	public void DeactivateSpeedy()
	{
		SwitchRunFx();
		
		_DodoHat_Sombrero.SetActive(false);
		_DodoHeadFeather.SetActive(true);
		_SoundBehaviour.MexicoLoop.Stop();
		_SoundBehaviour.ChangeToNormalMusic();
	}
	#endregion //SPEEDY
	
	#region FX
	
	/// <summary>
	/// Index 0 or 1 picks a ground-hit effect; any other value does nothing.
	/// </summary>
	public void PlayHitFx(int fxNumber)
	{
		switch (fxNumber)
		{
		case 0:
			_FXHitGround.Play();
			DodoGameManager.instance.RegisterFX(_FXHitGround);
			break;
		case 1:
			_FXHitGround_02.Play();
			DodoGameManager.instance.RegisterFX(_FXHitGround_02);
			break;
		}
	}
	
	/// <summary>
	/// PlayRunFx and StopRunFx pick the effect by the speed flag at call time, so calling them on
	/// both sides of a flag change touches different effects.
	/// </summary>
	void PlayRunFx()
	{
		if(DodoGameManager.instance.SpeedBonusActivated)
		{
			_FXRunMexican.Play();
			DodoGameManager.instance.RegisterFX(_FXRunMexican);
		}
		else
		{
			_FXRun.Play();
			DodoGameManager.instance.RegisterFX(_FXRun);
		}
	}
	
	void StopRunFx()
	{
		if(DodoGameManager.instance.SpeedBonusActivated)
		{
			_FXRunMexican.Stop();
			DodoGameManager.instance.UnRegisterFX(_FXRunMexican);
		}
		else
		{
			_FXRun.Stop();
			DodoGameManager.instance.UnRegisterFX(_FXRun);
		}
	}
	
	/// <summary>
	/// Moves whichever run effect is playing to the other one: to the sombrero version while the
	/// speed flag is set and the normal effect plays, otherwise back to normal if the sombrero
	/// version plays.
	/// </summary>
	public void SwitchRunFx()
	{
		if(DodoGameManager.instance.SpeedBonusActivated && _FXRun.isPlaying)
		{
			_FXRunMexican.Play();
			DodoGameManager.instance.RegisterFX(_FXRunMexican);
			_FXRun.Stop();
			DodoGameManager.instance.UnRegisterFX(_FXRun);
		}
		else if (_FXRunMexican.isPlaying)
		{
			_FXRun.Play();
			DodoGameManager.instance.RegisterFX(_FXRun);
			_FXRunMexican.Stop();
			DodoGameManager.instance.UnRegisterFX(_FXRunMexican);
		}
	}
	#endregion //FX
}
