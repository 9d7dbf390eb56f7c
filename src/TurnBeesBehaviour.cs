/*
 * Drives a looping bee enemy: after activation each bee follows a trochoid path computed from a
 * scaled timer, and InitBees spawns one pooled follower that shares the path but runs
 * _SpaceBetweenBees behind on the timer, repeating until _ChildCount reaches 1. SetTurnBeesConfig
 * copies the previous bee's settings and then calls InitValue, which fixes the path origin from
 * the current position, so position must be set first. A bee leaves when it passes a z limit or,
 * after OnEscape switches its state, when it nears the closest escape point; both end in
 * SelfDestroy, which also unregisters it from the bee sounds.
 */
using UnityEngine;

/**
 *  Class handling enemies like bees
 **/
public class TurnBeesBehaviour : DodoEnemyBehaviour 
{
	[System.NonSerialized]
	public float _radius = 1f;
	[System.NonSerialized]
	public float _circleFactor = 1f;
	[System.NonSerialized]
	public float _speed = 1f;
	[System.NonSerialized]
	public int _ChildCount = 1;
	[System.NonSerialized]
	public float _SpaceBetweenBees = 1f;
	/// <summary>
	/// _TurnClockWize and _GoDown flip the sign of the x swing and of the z travel in
	/// UpdatePosition.
	/// </summary>
	[System.NonSerialized]
	public bool _TurnClockWize;
	[System.NonSerialized]
	public bool _GoDown;

	private Vector3 _InitPosition;
	/// <summary>
	/// _d is the swing radius and _r the forward travel per radian, _d times _circleFactor.
	/// </summary>
	private float _d;
	private float _r;
	/// <summary>
	/// Scaled time along the path; followers start below their leader so they trail it.
	/// </summary>
	private float _timer;
	private Vector3 _LastPosition;
	private enum BeesState
	{
		Flying,
		Escape
	};
	private BeesState _State;
	private GameObject _EscapeTarget;

	/**
	 * Called when the element is generated
	 * \brief Override DodoGameElement method 
	 * \see DodoGameElement
	 **/
	protected override void OnStart ()
	{
		_Params = DodoGameManager.instance._EnemyParams;
		_Render.transform.localScale = new Vector3(_Params._BeesParam._fScaleFactor,_Params._BeesParam._fScaleFactor,_Params._BeesParam._fScaleFactor); 
	}

	/**
	 * Called on Init
	 * \brief override DodoEnemyBehaviour method
	 **/
	public override void InitValue()
	{
		_iLife = _Params._BeesParam._iLife;
		_InitPosition = this.transform.position;
		// Shifting the origin back by _r puts the bee _d to the side of where it was placed at
		// theta 0; with radius 1 and factor 1 the clockwise bee starts at its placed x plus 1.
		_InitPosition.x = _InitPosition.x - _radius * _circleFactor;
		_d = _radius;
		_r = _d * _circleFactor;
		_LastPosition = this.transform.position;

		_bAlreadyDestroy = false; // Even if it has been .. to avoid some weird case
	}
	
	public void InitBees()
	{
		if(!_bIsFirstInitialized)
			FirstInitialization();
		DodoGameManager.instance._EnemySounds.RegisterBee(transform);

		_bIsActivated = true;
		_State = BeesState.Flying;

		// Instante another bee if needed
		if(_ChildCount > 1)
		{
			// Each bee spawns at most one follower and hands it _ChildCount minus one, so a count
			// of 3 gives the lead plus two followers.
			GameObject NewBee = TELVOVIO.Engine.Singleton<TELVOVIO.Engine.ObjectPool>.Instance.GetObjectForType(DodoGameManager.instance._EnemyParams._TurnBeesPrefab.name);
			NewBee.transform.parent = transform.parent;

			// Get reference on bvh
			TurnBeesBehaviour NewBeeBvh = NewBee.GetComponent<TurnBeesBehaviour>();
			_Wave._InGameEnemyList.Add(NewBeeBvh);
			NewBeeBvh._Params = DodoGameManager.instance._EnemyParams;
			// Must run before InitBees: it copies position, settings, wave and a lagging timer,
			// and fixes the path origin.
			NewBeeBvh.SetTurnBeesConfig(this);
			NewBeeBvh._ChildCount = _ChildCount - 1;

			NewBeeBvh.InitBees();
		}
	}

	public void SetTurnBeesConfig(TurnBeesBehaviour p_PreviousBee)
	{
		this.transform.position = p_PreviousBee.transform.position;
		this._radius = p_PreviousBee._radius;
		this._circleFactor = p_PreviousBee._circleFactor;
		this._speed = p_PreviousBee._speed;
		this._TurnClockWize = p_PreviousBee._TurnClockWize;
		this._GoDown = p_PreviousBee._GoDown;
		this._SpaceBetweenBees = p_PreviousBee._SpaceBetweenBees;
		// The timer lag makes the follower retrace the same path; with spacing 1 it reaches each
		// point one unit of scaled time later.
		this._timer = p_PreviousBee._timer - _SpaceBetweenBees; 
		this._Wave = p_PreviousBee._Wave;

		InitValue();
	}

	/*
	 * Update enemy
	 * 
	 * \brief Reimplement OnUpdateEnemy, in part referencing the DodoEnemyBehaviour derived class  
	 **/
	protected override void OnUpdateEnemy()
	{	
		if(!_bIsActivated) 
			return;

		if(DodoGameManager.instance.isInGame || DodoGameManager.instance.GameIsOver)
		{
			_timer += Time.deltaTime * DodoGameBlockManager.instance.SpeedRatio;

			if(_State == BeesState.Flying)
				UpdatePosition();
			else 
				UpdateEscaping();
		}
	}

	/**
	 * Update position
	 * 
	 * @brief clean ting with radar : http://www.mathopenref.com/polarcoordinates.html
	 **/
	private void UpdatePosition()
	{
		float theta = _speed * _timer;
		float reverse = 1f;
		float down = 1f;
		
		if(!_TurnClockWize) 
			reverse = -1f;
		if(_GoDown)
			down = -1f;

		// x swings by _d around the origin while z advances _r per radian; with _circleFactor 1,
		// _r equals _d and the path is a cycloid.
		transform.position = new Vector3(_InitPosition.x + (_r + reverse * _d * Mathf.Cos(theta)), _InitPosition.y, _InitPosition.z + (down * (_r * theta - _d * Mathf.Sin(theta)))); 
		// Faces along this frame's displacement, so the bee points in its direction of travel.
		transform.LookAt(transform.position + (transform.position - _LastPosition));

		_LastPosition = transform.position;

		if(_Animator.gameObject.activeSelf)
		{
			if(Vector3.Distance(this.transform.position, DodoGameManager.instance._Player.transform.position) < _Params._BeesParam._DistanceToAttack)
			{
				_Animator.SetBool("Attack",true);
			}
			else
			{
				_Animator.SetBool("Attack",false);
			}
		}

		// && binds before ||, so the limit depends on direction: below -10 on z when going down,
		// above 20 otherwise.
		if(_GoDown == true && transform.position.z < -10f || _GoDown == false && transform.position.z > 20f )
		{
			SelfDestroy();
		}
	}

	private void UpdateEscaping()
	{
		Vector3 direction = (_EscapeTarget.transform.position - this.transform.position).normalized;
		// Turns at most 180 degrees per second while closing a fraction Time.deltaTime * 0.6 of
		// the remaining distance each frame, so the approach slows near the target.
		transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(direction), Time.deltaTime * 180f);
		this.transform.position = Vector3.Slerp(transform.position, _EscapeTarget.transform.position, Time.deltaTime * 0.6f);

		// A squared distance under 10 means within about 3.16 units.
		if(Vector3.SqrMagnitude(this.transform.position - _EscapeTarget.transform.position) < 10f)
			SelfDestroy();
	}

	public override void OnEscape()
	{
		base.OnEscape ();
		_EscapeTarget = DodoGameManager.instance.GetClosestEscapePoint(this.transform.position);
		_State = BeesState.Escape;
	}

	protected override void ActivateElement()
	{
		base.ActivateElement ();
		if(_bIsActivated)
			return;

		_bIsActivated = true;
		// Restarts the path at theta 0 before InitBees spawns followers that lag behind it.
		_timer = 0f;
		InitBees();
	}

	/**
	 * Emit death particle
	 * 
	 * \brief Derived from DodoEnemyBehaviour
	 **/
	protected override void EmitDeathParticle()
	{
		GameObject ParticleObj = TELVOVIO.Engine.Singleton<TELVOVIO.Engine.ObjectPool>.Instance.GetObjectForType(DodoGameManager.instance._FxParams.Bee_Die.name);
		ParticleObj.AddComponent<JD_SelfDestroyParticle>();
		ParticleObj.SetActive(false);
		Vector3 vNewLocaltion = transform.position;
		vNewLocaltion.y += this.GetComponent<SphereCollider>().center.y;
		ParticleObj.transform.position = vNewLocaltion;
		
		ParticleSystem psParticles = ParticleObj.GetComponent<ParticleSystem>();
		psParticles.time = 0f;
		
		ParticleObj.SetActive(true);
		psParticles.Play();
		DodoGameManager.instance.RegisterFX(psParticles);
	}

	/**
	 * collision collider behaviour
	 * 
	 * \brief Derived DodoBehaviour.OnTriggerEnter(Collider) 
	 **/
	protected override void OnTriggerEnter(Collider p_Collider)
	{
		// Escaping bees neither hurt the player nor take hits on contact.
		if(_State == BeesState.Escape)
			return;
		base.OnTriggerEnter(p_Collider);
	}

	/**
	 * SELF DESTROY
	 **/
	public override void SelfDestroy()
	{
		base.SelfDestroy ();
		// Balances the RegisterBee made in InitBees.
		DodoGameManager.instance._EnemySounds.UnRegisterBee(transform);
	}

	/**
	 * DRAW GIZMO
	 * 
	 * \brief For debug purpose
	 **/
	private void OnDrawGizmos()
	{
		// Edit mode only: previews the flight direction and a band twice _radius wide.
		if(!Application.isPlaying)
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawRay(transform.position, transform.forward * 10f);
			Gizmos.DrawRay(transform.position + transform.right * _radius, transform.forward *10f);
			Gizmos.DrawRay(transform.position - transform.right * _radius, transform.forward * 10f);
		}
	}

	/**
	 *  Sound
	 **/
	public void PlayByteSound()
	{
		DodoGameManager.instance._EnemySounds.BeeAttackBitesSound.Play();
	}
}
