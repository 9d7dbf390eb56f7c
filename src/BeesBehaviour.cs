/*
 * Runs a formation of chasing bees: the lead bee, whose target is the player, steers toward its
 * target and grows two wings of pooled follower bees, each chained to an anchor child of the bee
 * ahead of it. Followers snap to their anchor and copy their parent's rotation every frame, so
 * only the lead steers. Bees flagged _bFollowPlayer count time toward _fTimeBeforeEscape, then
 * head for an escape point and take their whole chain with them once far from the world origin.
 * When a bee is removed, its children are either promoted to chasers or relinked to its parent, so
 * the chain stays connected.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 *  Class handling enemies like bees
 **/
public class BeesBehaviour : DodoEnemyBehaviour 
{
	/// <summary>
	/// Write-only; lets a removed bee hand its chase countdown to promoted children so they escape
	/// on the same schedule.
	/// </summary>
	public float EllapsedTime
	{
        set{_fEllapsedTime = value;}
    }
	/**
	 *  Add here public variable that can be set by DodoEnemyBuilder object 
	 **/

	[System.NonSerialized]
	public float _fAngleTolerance;
	[System.NonSerialized]
	public float _fSpeed = 1f;
	[System.NonSerialized]
	public float _fTurnSpeed = 1f;
	[System.NonSerialized]
	public float _fDistanceBetweenBee = 1f;
	/// <summary>
	/// For the lead this is the size of the whole formation including itself; for a follower it is
	/// the number of bees in its wing from itself to the tail, so a value of 1 spawns nothing
	/// further.
	/// </summary>
	[System.NonSerialized]
	public int _BeeCount = 1;
	[System.NonSerialized]
	public float _fTimeBeforeEscape = 5f;
	[System.NonSerialized]
	public bool _bFollowPlayer = true;
	/// <summary>
	/// Only read by followers: chooses on which side the bee builds the next anchor and follower of
	/// its wing.
	/// </summary>
	[System.NonSerialized]
	public bool _FollowLeft;

	/// <summary>
	/// The player for the lead, an anchor object for followers, and an escape point once a chaser
	/// escapes.
	/// </summary>
	private GameObject _Target;
	private enum BeesState
	{
		Chase,
		Escape
	};

	/// <summary>
	/// Anchors are created once per object and parented to this bee, so they move with it; a pooled
	/// bee reuses them on later spawns because Renit does not clear them.
	/// </summary>
	private GameObject _LeftAnchor;
	private GameObject _RightAnchor;

	/**
	 *  Bigger variables
	 **/
	public GameObject _FollowingBeePrefab;
	private float _fEllapsedTime;
	private BeesState _State;
	/// <summary>
	/// Null for the lead or a promoted bee; UpdateMove uses this to choose between steering and
	/// snapping to the anchor.
	/// </summary>
	private BeesBehaviour _ParentBee;
	/// <summary>
	/// Holds direct followers only, not the whole wing; destruction walks this list recursively.
	/// </summary>
	private List<BeesBehaviour> _ChildrenBees;

	/**
	 * Called when the element is generated
	 * \brief Override DodoGameElement method 
	 * \see DodoGameElement
	 **/
	protected override void OnStart ()
	{
		_Params = DodoGameManager.instance._EnemyParams;
		// The scale is set once here and re-checked each frame in OnUpdateEnemy in case the factor
		// changes.
		_Render.transform.localScale = new Vector3(_Params._BeesParam._fScaleFactor,_Params._BeesParam._fScaleFactor,_Params._BeesParam._fScaleFactor); 
	}

	/**
	 * Called on Init
	 * \brief override DodoEnemyBehaviour method
	 **/
	public override void InitValue()
	{
		_iLife = _Params._BeesParam._iLife;
		_bFollowPlayer = true;

		// InitBees tells the lead from followers by whether _Target has the Player tag.
		_Target = DodoGameManager.instance._Player.gameObject;
		Renit();
	}

	/// <summary>
	/// Resets per-spawn state, needed because pooled bees come back with the children, parent and
	/// timer of their previous life; tuning values are left alone and ConfigurateBee overwrites
	/// them for followers.
	/// </summary>
	public void Renit()
	{
		if (!_bIsFirstInitialized)
			FirstInitialization();

		_ChildrenBees = new List<BeesBehaviour>();
		_ParentBee = null;
		_fEllapsedTime = 0f;
		_State = BeesState.Chase;
		_bIsActivated = false;
		_bAlreadyDestroy = false;
	}

	/**
	 * Init Bees
	 * 
	 **/
	public void InitBees()
	{
		_bIsActivated = true;

		// Only the lead bee targets the player; it splits the remaining count between two wings,
		// e.g. _BeeCount 6 gives Floor(2.5)=2 left and Ceil(2.5)=3 right, total 1+2+3.
		if(_Target.CompareTag("Player"))
		{
			// Instante left wing bee
			Vector3 vLocalDroitePos = new Vector3(Mathf.Cos(300f * Mathf.Deg2Rad), 0f, -(Mathf.Sin(300f * Mathf.Deg2Rad))) * _fDistanceBetweenBee;
			// The 300 degree offset is (0.5, 0, 0.866) times _fDistanceBetweenBee in world axes,
			// not rotated by the bee; the 240 degree slot below mirrors it at -0.5 on x.
			Vector3 vNewLeftPos = transform.position + vLocalDroitePos;
			
			if(!_LeftAnchor)
			{
				GameObject LeftAnchor = new GameObject("Left Bee Anchor");
				// Parenting the anchor to this bee makes the follower, which copies the anchor's
				// position each frame, trail this bee.
				LeftAnchor.transform.parent = this.transform;
				LeftAnchor.transform.position = vNewLeftPos;
				_LeftAnchor = LeftAnchor;
			}
			InstantiateFollowerBee(vNewLeftPos, _LeftAnchor, true, (int)Mathf.Floor((float)(_BeeCount- 1)/2));
			
			// Instantiate right wing bee
			vLocalDroitePos = new Vector3(Mathf.Cos(240f * Mathf.Deg2Rad), 0f, -(Mathf.Sin(240f * Mathf.Deg2Rad))) * _fDistanceBetweenBee;
			Vector3 vNewRightPos = transform.position + vLocalDroitePos;
			 
			if(!_RightAnchor)
			{
				GameObject RightAnchor = new GameObject("Right Bee Anchor");
				RightAnchor.transform.parent = this.transform;
				RightAnchor.transform.position = vNewRightPos;
				_RightAnchor = RightAnchor;
			}
			InstantiateFollowerBee(vNewRightPos, _RightAnchor, false, (int)Mathf.Ceil((float)(_BeeCount -1)/2));
		}
		else // Follow another bee ...
		{
			// A follower extends only its own side and hands the rest of its count down the chain:
			// a count of 3 yields followers with counts 2 and then 1.
			if(_FollowLeft)
			{
				// Instante left wing bee
				Vector3 vLocalDroitePos = new Vector3(Mathf.Cos(300f * Mathf.Deg2Rad), 0f, -(Mathf.Sin(300f * Mathf.Deg2Rad))) * _fDistanceBetweenBee;
				Vector3 vNewLeftPos = transform.position + vLocalDroitePos;
				
				if(!_LeftAnchor)
				{
					GameObject LeftAnchor = new GameObject("Left Bee Anchor");
					LeftAnchor.transform.parent = this.transform;
					LeftAnchor.transform.position = vNewLeftPos;
					_LeftAnchor = LeftAnchor;
				}
				InstantiateFollowerBee(vNewLeftPos, _LeftAnchor, true, _BeeCount - 1);
			}
			else
			{
				// Instantiate right wing bee
				Vector3 vLocalDroitePos = new Vector3(Mathf.Cos(240f * Mathf.Deg2Rad), 0f, -(Mathf.Sin(240f * Mathf.Deg2Rad))) * _fDistanceBetweenBee;
				Vector3 vNewRightPos = transform.position + vLocalDroitePos;
				 
				if(!_RightAnchor)
				{
					GameObject RightAnchor = new GameObject("Right Bee Anchor");
					RightAnchor.transform.parent = this.transform;
					RightAnchor.transform.position = vNewRightPos;
					_RightAnchor = RightAnchor;
				}
				InstantiateFollowerBee(vNewRightPos, _RightAnchor, false, _BeeCount - 1);
			}
		}
	}

	/**
	 * Instantiate follower bee
	 **/
	private void InstantiateFollowerBee(Vector3 vNewPos, GameObject followTarget, bool leftFollower, int beeCount)
	{
		// Ends a wing, and also covers a lead with _BeeCount 1 (both wings get 0) or 2 (left gets
		// 0, right gets 1).
		if(beeCount < 1)
			return;

		GameObject NewBee = TELVOVIO.Engine.Singleton<TELVOVIO.Engine.ObjectPool>.Instance.GetObjectForType(DodoGameManager.instance._EnemyParams._BeesPrefab.name);
		NewBee.transform.position = vNewPos;
		NewBee.transform.rotation = transform.rotation;
		// The new bee shares this bee's parent rather than becoming its child; it follows through
		// the anchor instead.
		NewBee.transform.parent = transform.parent;

		DodoGameManager.instance._EnemySounds.RegisterBee(NewBee.transform);

		// Get reference on bvh
		BeesBehaviour NewBeeBvh = NewBee.GetComponent<BeesBehaviour>();
		// Joins the wave's enemy list, which SelfDestroy later leaves through
		// _Wave.UnregistryEnemy.
		_Wave._InGameEnemyList.Add(NewBeeBvh);
		// Renit must run before the linking below, since it clears the parent and children fields
		// that those lines set.
		NewBeeBvh.Renit();
		// Link follow
		NewBeeBvh._Params = _Params;
		NewBeeBvh.SetTarget(followTarget);
		NewBeeBvh.ConfigurateBee(_fSpeed, _fTurnSpeed, _fDistanceBetweenBee, _fAngleTolerance, beeCount);
		// Followers never run the escape timer themselves; they leave with their chain or once
		// promoted.
		NewBeeBvh._bFollowPlayer = false;
		NewBeeBvh._ParentBee = this;
		NewBeeBvh._Wave = _Wave;
		NewBeeBvh._FollowLeft = leftFollower;
		_ChildrenBees.Add(NewBeeBvh);
		// Recursive: the new bee builds its own anchor and follower before this call returns, so a
		// whole wing is created in one call.
		NewBeeBvh.InitBees();
	}

	/**
	 * Set target
	 **/
	private void SetTarget(GameObject p_Target)
	{
		_Target = p_Target;
	}

	/**
	 * Configurate Bee
	 **/
	public void ConfigurateBee(float p_Speed, float p_TurnSpeed, float p_DistanceBetween, float p_AngleTolerance, int p_BeeCount)
	{
		_fSpeed = p_Speed;
		_fTurnSpeed = p_TurnSpeed;
		_fDistanceBetweenBee = p_DistanceBetween;
		_fAngleTolerance = p_AngleTolerance;
		_BeeCount = p_BeeCount;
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

		if(_Render.transform.localScale.x != _Params._BeesParam._fScaleFactor)
			_Render.transform.localScale = new Vector3(_Params._BeesParam._fScaleFactor,_Params._BeesParam._fScaleFactor,_Params._BeesParam._fScaleFactor); 

		// The Attack flag is driven by distance to the player for every bee, lead or follower.
		if(Vector3.Distance(this.transform.position, DodoGameManager.instance._Player.transform.position) < _Params._BeesParam._DistanceToAttack)
		{
			_Animator.SetBool("Attack",true);
		}
		else
		{
			_Animator.SetBool("Attack",false);
		}

		if(DodoGameManager.instance.isInGame || DodoGameManager.instance.GameIsOver)
		{
			UpdateMove();
			UpdateState();
		}
	}

	private void UpdateMove()
	{
		// Followers do no steering: they jump to the anchor each frame and take the parent's
		// rotation, so the formation turns as one.
		if(_ParentBee != null)
		{
			transform.position = _Target.transform.position;
			transform.rotation = _ParentBee.transform.rotation;
		}
		else
		{
			Vector3 vTargetDir = _Target.transform.position - transform.position;
			// The bee flies along its local right axis, so the angle is measured from
			// transform.right rather than forward.
			float fAngle = Vector3.Angle(transform.right, vTargetDir);

			if(fAngle > _fAngleTolerance)
			{
				// AngleDir gives +1, -1 or 0 from the cross product with up; e.g. a turn speed of
				// 90 at 0.02 seconds per frame rotates 1.8 degrees toward the target.
				int iAngleDir = AngleDir(this.transform.right, vTargetDir, transform.up);
				transform.Rotate(0f, iAngleDir * _fTurnSpeed * Time.deltaTime, 0f);
			}
			// Movement does not wait for the turn to finish, so the lead curves toward its target
			// instead of pivoting in place.
			transform.position += transform.right * _fSpeed * Time.deltaTime * _Params._BeesParam._fSpeedFactor;
		}
	}

	private void UpdateState()
	{
		// Only bees with _bFollowPlayer count down and escape.
		if(!_bFollowPlayer)	
			return;
		if(_State == BeesState.Chase)
		{
			if(_fEllapsedTime < _fTimeBeforeEscape)
			{
				// Time is scaled by the speed ratio, so at ratio 2 a 5 second delay ends after 2.5
				// real seconds.
				_fEllapsedTime += Time.deltaTime * DodoGameBlockManager.instance.SpeedRatio;
			}
			else
				Escape();
		}
		else if(_State == BeesState.Escape)
		{
			// Escape finishes once the bee is more than 10 units from the world origin, and the
			// whole chain behind it goes too.
			if(Vector3.Distance(Vector3.zero, transform.position) > 10f)
				SelfDestroy(true);
		}
	}

	private void Escape()
	{
		_State = BeesState.Escape;
		if(_bFollowPlayer)
			_Target = DodoGameManager.instance.GetEscapePoint();
	}

	/**
	 * Self destroy
	 * 
	 * \brief Derived DodoBehaviour.SelfDestroy() 
	 * Basically set DodoEnemyManager._bAlreadyDestroy to true, so dont destroy it twice 
	 **/
	public override void SelfDestroy()
	{
		// The base call unregisters the bee from the wave and pools it; its children then become
		// independent chasers that inherit this bee's countdown, delay and target.
		base.SelfDestroy ();
		DodoGameManager.instance._EnemySounds.UnRegisterBee(transform);

		//Set other bees off the circle, by making them following player
		foreach(BeesBehaviour bvh in _ChildrenBees)
		{
			bvh._ParentBee = null;
			bvh._bFollowPlayer = true;
			bvh.EllapsedTime = this._fEllapsedTime;
			bvh._fTimeBeforeEscape = this._fTimeBeforeEscape;
			bvh.SetTarget(_Target);
		}
	}

	/**
	 * SELF DESTROY
	 **/
	public void SelfDestroy(bool _bDestroyChild)
	{
		if(_bAlreadyDestroy) // To avoid destroying it several type due to list
			return;
		
		_bAlreadyDestroy = true;
		_Wave.UnregistryEnemy(this);

		DodoGameManager.instance._EnemySounds.UnRegisterBee(transform);

		// Kill/update children
		if(_bDestroyChild && _ChildrenBees.Count > 0)
		{
			// Iterates over a copy while each child recurses down its own list, so the whole
			// subtree is removed.
			BeesBehaviour[] forDelete = _ChildrenBees.ToArray();
			foreach(BeesBehaviour bvh in forDelete)
				bvh.SelfDestroy(_bDestroyChild);
		}
		
		// Else update
		if(!_bDestroyChild)
		{
			// Update children parents
			if(_ChildrenBees.Count > 0)
			{
				// Children take over this bee's parent; e.g. removing B from lead A, B, C makes C
				// a child of A.
				foreach(BeesBehaviour bvh in _ChildrenBees)
				{
					bvh._ParentBee = this._ParentBee;
				}
			}

			//If no parent, set off the circle
			if(_bFollowPlayer)
			{
				//Set other bees off the circle, by making them following player
				if(_ChildrenBees.Count > 0)
				{
					// This bee was a chaser, so its children become chasers with the same timer,
					// delay and target.
					foreach(BeesBehaviour bvh in _ChildrenBees)
					{
						bvh._ParentBee = null;
						bvh._bFollowPlayer = true;
						bvh.EllapsedTime = this._fEllapsedTime;
						bvh._fTimeBeforeEscape = this._fTimeBeforeEscape;
						bvh.SetTarget(_Target);
					}
				}
			}// Else update target of children
			else
			{
				// Splices this bee out of its parent's list and retargets the children at the
				// parent object itself rather than at an anchor.
				_ParentBee._ChildrenBees.Remove(this);
				_ParentBee._ChildrenBees.AddRange(_ChildrenBees);

				if(_ChildrenBees.Count > 0)
				{
					foreach(BeesBehaviour bvh in _ChildrenBees)
					{
						bvh.SetTarget(_ParentBee.gameObject);
					}
				}
			}	
		}
	

		// Destroy Me
		if(!TELVOVIO.Engine.Singleton<TELVOVIO.Engine.ObjectPool>.Instance.PoolObject(gameObject))
			Destroy(this.gameObject);
	}

	protected override void ActivateElement()
	{
		base.ActivateElement ();
		// Guards against a second InitBees, which would spawn another set of followers.
		if(_bIsActivated)
			return;
		
		_bIsActivated = true;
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
		// The pooled effect is disabled while it is moved and rewound, then re-enabled and played,
		// so a reused system restarts from its beginning at the new spot.
		ParticleObj.SetActive(false);
		Vector3 vNewLocaltion = transform.position;
		// Raises the effect to the collider's centre height so it appears on the body rather than
		// at the pivot.
		vNewLocaltion.y += this.GetComponent<SphereCollider>().center.y;
		ParticleObj.transform.position = vNewLocaltion;
		
		ParticleSystem psParticles = ParticleObj.GetComponent<ParticleSystem>();
		psParticles.time = 0f;
		
		ParticleObj.SetActive(true);
		psParticles.Play();
		DodoGameManager.instance.RegisterFX(psParticles);
	}

	/**
	 * DRAW GIZMO
	 * 
	 * \brief For debug purpose
	 **/
	private void OnDrawGizmos()
	{
		// Marks chasing bees in the Scene view.
		if(_bFollowPlayer)
			Gizmos.DrawIcon(this.transform.position,"BumblebeeIcon.png");// For Unity 4.0
	}

	/**
	 *  Sound
	 **/
	public void PlayByteSound()
	{
		DodoGameManager.instance._EnemySounds.BeeAttackBitesSound.Play();
	}
}
