using UnityEngine;

/**
 *  Class handling enemies like bumbles, sleepy... , Dodo Version
 **/
public class DodoEnemyBehaviour : DodoGameElement
{
	public enum ActivationType
	{
		time,
		triggerByPlayer,
		triggerByMap
	};

	public DodoEnemyParameters _Params;
	public GameObject _Render; 

	protected bool _bIsFirstInitialized = false; 
	protected bool _bIsActivated = false;
	[HideInInspector]
	public ActivationType _ActivationType;
	// In case we want only one trigger to activate other objects, else will overwrite another activation (ex feydemon)
	[HideInInspector]
	public int _selectedTriggerIndex;
	[System.NonSerialized]
	public int _iID;
	[System.NonSerialized]
	public DodoEnemyWave _Wave;
	[System.NonSerialized]
	public float _ActivationBeginTime = -1;
	[System.NonSerialized]
	public float _fActivationTime;
	[System.NonSerialized]
	public float _fTimeToReachDestination = 1.0f;
	[System.NonSerialized]
	public int _iLife = 1;
	[System.NonSerialized]
	public bool _bAlreadyDestroy;
	public bool _bDisplayWarning = false;

	protected Animator _Animator;
	public bool _SpawnItemOnDeath = false;
	private UISprite _HUDWarningSign;

	/**
	 * Get IsActivated
	 **/
	public bool Activated { get {return _bIsActivated;}}
	
	/**
	 * Get / Set DisplayWarning 
	 **/
	public bool DisplayWarning
	{
		get{return _bDisplayWarning;}
		set
		{
			_bDisplayWarning = value;
			// Turning the warning off hides and releases the sign; it is only fetched again in
			// Init.
			if(_bDisplayWarning == false && _HUDWarningSign != null)
			{	// Set offscreen
				_HUDWarningSign.gameObject.SetActive(false);
				_HUDWarningSign = null;
			}
		}
	}

	/**
	 * Get / Set Enemy ID
	 **/
	public int ID
	{
		get{ return _iID;}
		set{ _iID = value;}
	}

	/**
	 * First Initialization
	 * 
	 * \brief Called when the enemy is created, only the FIRST TIME
	 * Called an OnStart , not overridable
	 **/
	protected void FirstInitialization()
	{
		if(_bIsFirstInitialized)
			return;

		gameObject.tag = "DODO_ENEMY";
		//Get animator
		_Animator = _Render.GetComponent<Animator>();
		DodoGameManager.instance.RegisterAnimator(_Animator);

		OnStart();

		_bIsFirstInitialized = true;
	}

	/**
	 * Called when this enemy is instantiate and initialized on level building
	 * OverWritable
	 **/
	protected virtual void OnStart(){}

	/**
	 * Called when enemy is update
	 * 
	 * \brief Overwrite this method it the enemy is scripted to do something, like shooting
	 **/
	protected virtual void OnUpdateEnemy(){}

	/**
	 * ActivateElement        
	 * 
	 * \brief Called at start of the behaviour, could be activated by strategy or by player / automatically
	 *     Avoid OnStart of MonoBehaviour
	 **/
	public void ActivateElement(bool p_trigger)
	{
		if(!p_trigger)// Auto activation
			ActivateElement();
		else if(_fActivationTime == 0) // TRIGGERED
			ActivateElement();
		else if(_ActivationBeginTime == -1) // SET TIME
			_ActivationBeginTime = _Wave.WaveEllapsedTime;
		else if(_Wave.WaveEllapsedTime > (_ActivationBeginTime + (_fActivationTime / DodoGameBlockManager.instance.SpeedRatio)))
		{	// ACTIVATE
			ActivateElement();
		}
	}

	/**
	 * Activate element
	 * 
	 * \brief Overwrite this method if you have something special to do to activate this element
	 **/
	protected virtual void ActivateElement()
	{
		gameObject.SetActive(true);
	}

	protected void UpdateGUI()
	{
		// WarningSign
		if(_bDisplayWarning)
		{
			// If not visible, update warning sign
			if(IsVisible() == false)
				InferWarningPosition();
			else // Remove it
				DisplayWarning = false;
		}
	}

	protected void InferWarningPosition()
	{
		Vector3 vViewportPos = DodoGameManager.instance._GameCamera.WorldToViewportPoint(transform.position);
		float heigth = UIRoot.list[0].manualHeight;
		// Width in NGUI units at the root's fixed height, e.g. 1920x1080 with height 720 gives
		// 1280.
		float width = Screen.width * heigth / Screen.height;

		float yPos = 0f; 
		float xPos = 0f;

		// Set sign on upper/lower border
		if(vViewportPos.y < 0)
			yPos = - (heigth / 2) + _HUDWarningSign.localSize.y;
		else if(vViewportPos.y > 1)
			yPos = heigth / 2 - _HUDWarningSign.localSize.y;
		else
			yPos = 0;

		// Set sign on left / right border
		xPos = (vViewportPos.x - 0.5f) * width;

		// Set position
		_HUDWarningSign.transform.localPosition = new Vector3(xPos, yPos, 0f);

		// The sign is hidden at or below viewport y 1.05 and shown only in the band 1.05 to 1.3,
		// so it never appears for enemies below the screen or far above it.
		if(_HUDWarningSign.gameObject.activeInHierarchy && vViewportPos.y <= 1.05f)
			_HUDWarningSign.gameObject.SetActive(false);

		else if(_HUDWarningSign.gameObject.activeInHierarchy == false && vViewportPos.y < 1.3f && vViewportPos.y > 1.05f)
			_HUDWarningSign.gameObject.SetActive(true);
	}

	protected bool IsVisible()
	{
		Vector3 vViewportPos = DodoGameManager.instance._GameCamera.WorldToViewportPoint(transform.position);
		// Counts as off-screen only when horizontally inside the view, above or below it, and in
		// front of the camera; anything else reads as visible.
		if(vViewportPos.x > 0 && vViewportPos.x < 1
		   && (vViewportPos.y < 0 || vViewportPos.y > 1)
		   && vViewportPos.z > 0)
			return false;
		return true;
	}

	/**
	 * Update
	 * 
	 * \brief DO NOT use OnUpdate from MonoBehaviour, use this one instead
	 * Could have been refactored, dont need the built pattern actually
	 **/
	public void OnUpdate()
	{
		UpdateGUI();
		OnUpdateEnemy();
	}
	
	/** 
	 * Call in the selection screen when the game is restart, to init some value out of the Awake wave
	 * 
	 * \brief Called once enemy is instantiate
	 **/
	public void Init()
	{
		// Avoid regenerating useless ressources when retry
		if(!_bIsFirstInitialized)
			FirstInitialization();

		// Init value
		_bIsActivated = false;
		// Cleared so pooled enemies reused on retry can be destroyed again.
		_bAlreadyDestroy = false; // Don't go off

		//Reset time
		_ActivationBeginTime = -1;

		// InitValue runs after FirstInitialization so derived classes can read _Params set in
		// OnStart.
		InitValue();

		if(_bDisplayWarning)
		{
			_HUDWarningSign = DodoGameManager.instance._HUD.GetWarningSign();
			_HUDWarningSign.transform.localScale = Vector3.one;
			_HUDWarningSign.gameObject.SetActive(false);
			InferWarningPosition();
		}

		// Enemies start hidden; ActivateElement makes them visible.
		gameObject.SetActive(false);
	}

	/**
	 * Init 
	 **/
	public virtual void InitValue()
	{}

	/**
	 * SELF DESTROY
	 **/
	public virtual void SelfDestroy()
	{
		if(_bAlreadyDestroy) // To avoid destroying it several type due to list
			return;

		_bIsActivated = false;
		_bAlreadyDestroy = true;
		_Wave.UnregistryEnemy(this);

		// Destroy Me
		if(!TELVOVIO.Engine.Singleton<TELVOVIO.Engine.ObjectPool>.Instance.PoolObject(gameObject))
			Destroy(this.gameObject);
	}

	/**
	 * Angle Dir
	 * 
	 * source : http://forum.unity3d.com/threads/181927-Left-or-Right-relative-to-transform.forward-Resolved 
	 * 
	 * \brief With a forward and a target, return left or right
	 **/
	protected int AngleDir(Vector3 p_fwd, Vector3 p_targetDir, Vector3 p_up)
	{
		Vector3 perp = Vector3.Cross(p_fwd, p_targetDir);
		float dir = Vector3.Dot(perp, p_up);

		// Sign of the up component of fwd×target: 1 when target is one side, -1 the other, 0 when
		// aligned or opposite.
		if (dir > 0.0f)
			return 1;
		else if(dir < 0.0f)
			return -1;
		else 
			return 0;
	}

	/**
	 * Hit by Fork fortkid
	 * 
	 * \brief Called by Fork or Fire on collision with the enemy
	 * Could be derived to play particle and live
	 **/
	public virtual void HitByPlayer()
	{
		_iLife --;
		PlayHitSound();

		// Check if still alive
		if(_iLife == 0)
		{
			EmitDeathParticle();

			// Update score
			DodoGameManager.instance._Score.AddEnemyKilled(1);
			
			if(_SpawnItemOnDeath)
			{
				//Instanciate egg
				GameObject egg = TELVOVIO.Engine.Singleton<TELVOVIO.Engine.ObjectPool>.Instance.GetObjectForType(DodoGameManager.instance._GameParams._ItemParam._EggPrefab.name);
				egg.transform.position = transform.position;
				egg.transform.rotation = Quaternion.identity;
				egg.transform.parent = DodoGameBlockManager.instance.CurrentBlock.transform;
				egg.GetComponent<DodoEggItem>()._GoldEgg = true;
				egg.GetComponent<DodoEggItem>().Init();
			}
			SelfDestroy();
		}
	}

	/**
	 * Play hit sound
	 * 
	 * \brief When HitByPlayer make sound 
	 **/
	protected virtual void PlayHitSound()
	{
		DodoGameManager.instance._EnemySounds.HitByPlayerSound.Play();
	}

	/**
	 * Emit death particle
	 * 
	 * \brief Called when getting hit
	 **/
	protected virtual void EmitDeathParticle()
	{
		GameObject Particle = Instantiate(DodoGameManager.instance._FxParams.Enemy_Die[0]) as GameObject;
		Particle.transform.position = transform.position;
		Particle.transform.parent = transform.parent;
		Particle.AddComponent<JD_SelfDestroyParticle>();
		DodoGameManager.instance.RegisterFX(Particle.GetComponent<ParticleSystem>());

		Particle = Instantiate(DodoGameManager.instance._FxParams.Enemy_Die[1]) as GameObject;
		Particle.transform.position = transform.position;
		Particle.transform.parent = transform.parent;
		Particle.AddComponent<JD_SelfDestroyParticle>();
		DodoGameManager.instance.RegisterFX(Particle.GetComponent<ParticleSystem>());
	}

	/**
	 *  On Pause
	 **/
	public void PauseEnemy(bool p_Pause)
	{
		if(p_Pause)
		{
			//Pause obstacle
			if(_Animator != null)
				_Animator.enabled = false;
		}
		else
		{
			if(_Animator != null)
				_Animator.enabled = true;
		}
	}

	/**
	 * collision collider behaviour
	 * 
	 * \brief Derived DodoBehaviour.OnTriggerEnter(Collider) 
	 **/
	protected virtual void OnTriggerEnter(Collider p_Collider)
	{
		if(p_Collider.CompareTag("Player") && p_Collider.gameObject.GetComponent<DodoPlayerController>())
		{
			// Block by shield, avoid the shield parameter
			if( DodoGameManager.instance.SpartaBonusActivated == true)
			{
				// With the shield bonus, contact always kills the enemy in one hit instead of
				// hurting the player.
				_iLife = 1;
				HitByPlayer();
			}
			else
				p_Collider.gameObject.GetComponent<DodoGameplayBehaviour>().PlayerGotHit();
		}
	}

	/**
	 * ON ESCAPE
	 **/
	public virtual void OnEscape()
	{
	}
}
