/*
 * Drives one hedgehog enemy through a state machine. Once activated it walks along
 * _vDisplacementVector following an entry curve, charges, fires a ring of spikes, repeats until
 * _ShootCount shots, waits, then runs on along the same vector and destroys itself. The wave
 * copies in the public settings, InitValue resets the per-life state, and OnUpdateEnemy calls
 * move, charge and eject in that order on every frame, each acting only in its own state. All
 * states share _fTimeEllapsed, which is reset on each transition.
 */
using UnityEngine;
using TELVOVIO.Engine;

/*
 * Hedgehog Enemy "AI"
 * The hedgehog harms Dodo if he's on his way
 */ 
public class HedgehogBehaviour : DodoEnemyBehaviour {
	//=======================================================
	// Enum
	//=======================================================
	private enum HedgehogState{
		Move,
		Charge,
		/// <summary>
		/// When shots remain, Eject lasts no longer than one frame, since UpdateEject runs right
		/// after Explode in the same update.
		/// </summary>
		Eject,
		Release,	//< after shooting, the hedgehog will leave the area
		Stunned,
	}
	//=======================================================
	// Members
	//=======================================================
	private float				_fTimeEllapsed;
	/// <summary>
	/// Last value read from the speed curve; each frame moves by the change from it, and it
	/// restarts at 0 for the leaving run.
	/// </summary>
	private float				_fMoveProgression;
	
	/// <summary>
	/// Filled in by the wave's InstantiateHedgehog; NonSerialized keeps Unity from saving these or
	/// showing them in the inspector.
	/// </summary>
	[System.NonSerialized]
	public int  				_SpikeCount;
	[System.NonSerialized]
	public int  				_SpikeSpeed;
	[System.NonSerialized]
	public float 				_SpikeLifeTime;
	[System.NonSerialized]
	public float 				_FirstChargingTime;
	[System.NonSerialized]
	public float 				_ChargingTimeBetweenShots;
	[System.NonSerialized]
	public float				_TimeToRelease;
	[System.NonSerialized]
	public float				_TimeToLeaveArea;

	private Vector3				_vInitialPosition;
	private Vector3				_vDestination;

	private int					_shootCounter;
	
	private HedgehogState		_State;

	// Helper for the editor
	[System.NonSerialized]
	public Vector3				_vDisplacementVector 		= Vector3.zero;
	/// <summary>
	/// The count is checked only after a shot, so a value of 0 or 1 both give a single shot.
	/// </summary>
	[System.NonSerialized]
	public int  				_ShootCount 				= 1;

	public GameObject 			_StingsGameObject;

	#region Proterties
	// Retrieves the initial position of the hedgehog
	public Vector3 InitialPosition{
		get{
			// During play this is the cached value, which UpdateEject moves to the release point;
			// when the editor is not playing it is read from the transform.
			if(Application.isPlaying){
				return _vInitialPosition;
			}
			else if(Application.isEditor){
				return transform.position;
			}
			else{
				return Vector3.one;
			}
		}
	}
	
	// Retrieves the destination of the hedgehog
	public Vector3 Destination{
		get{
			if(Application.isPlaying){
				return _vDestination;
			}
			else if(Application.isEditor){
				return transform.position + _vDisplacementVector;
			}
			else{
				return Vector3.one;
			}
		}
	}
	#endregion
	
	//=======================================================
	// MonoBehaviour Methodes
	//=======================================================
	
	protected override void OnStart(){
		_vInitialPosition = transform.position;
		_vDestination = transform.position + _vDisplacementVector;
	}
	
	public override void InitValue ()
	{

		// Every per-life field is reset here, so a reused object starts again from Move with no
		// shots fired and the stings shown.
		_iLife						= _Params._HedgehogParam._iLife;
		_fTimeEllapsed				= 0.0f;
		_fMoveProgression			= 0.0f;
		_shootCounter				= 0;

		_State 						= HedgehogState.Move;

		_vInitialPosition 			= transform.position;
		_vDestination     			= transform.position + _vDisplacementVector;
		
		_Render.transform.localScale = new Vector3(_Params._HedgehogParam._fScaleFactor,
		                                           _Params._HedgehogParam._fScaleFactor,
		                                           _Params._HedgehogParam._fScaleFactor);	

		DodoGameManager.instance._EnemySounds.HedgehogWalkSound.Play();
		_StingsGameObject.SetActive(true);
	}
	
	protected override void OnUpdateEnemy(){
		// States advance only while the game is in play or over, and only after activation; the
		// scale sync and the z check below run regardless.
		if(DodoGameManager.instance.State == DodoGameManager.GameState.InGame 
		   || DodoGameManager.instance.State == DodoGameManager.GameState.GameOver){

			if(_bIsActivated){
				UpdateMove();
				UpdateCharge();
				UpdateEject();
			}
		}
		Vector3 currentScale = _Render.transform.localScale;
		// Only x is compared, and the whole scale is rewritten, so a change to the shared factor
		// reaches live hedgehogs.
		if(currentScale.x !=	_Params._HedgehogParam._fScaleFactor){
			_Render.transform.localScale = new Vector3(_Params._HedgehogParam._fScaleFactor,
			                                           _Params._HedgehogParam._fScaleFactor,
			                                           _Params._HedgehogParam._fScaleFactor);	
		}
		//AUTO Destroy when behind the level
		if( transform.position.z < (-15.0f) ){
			SelfDestroy();
		}
	}
	
	/*
	* Make the hedgehog moving toward Dodo and reach its destination
	* 2 cases : before reaching the destination ( entering the scene )
	* after ( leaving the scene )
	*/
	void UpdateMove(){
		if(_State == HedgehogState.Move){
			if(_fTimeEllapsed < _fTimeToReachDestination){
				// Entry time is scaled by the speed factor and SpeedRatio, and the curve is
				// sampled at elapsed over total. With a 2 s entry, both factors 1 and a linear
				// curve, after 0.5 s the progression is 0.25, so a quarter of the displacement has
				// been covered.
				_fTimeEllapsed += Time.deltaTime * _Params._HedgehogParam._fSpeedFactor * DodoGameBlockManager.instance.SpeedRatio;
				
				float NewMoveprogression 	 = _Params._HedgehogParam._fEntrySpeedVariation.Evaluate( _fTimeEllapsed / _fTimeToReachDestination); 
				// Only the change in the curve value is added, instead of lerping from
				// _vInitialPosition, so motion from the parent transform stacks on top.
				transform.position			 = transform.position + 
											   _vDisplacementVector * ( NewMoveprogression - _fMoveProgression );
				
				_fMoveProgression = NewMoveprogression;
				
			}
			else{
				_State						 = HedgehogState.Charge;				
				DodoGameManager.instance._EnemySounds.HedgehogWalkSound.Stop();
				DodoGameManager.instance._EnemySounds.HedgehogAttackChargeSound.Play();
				_Animator.SetTrigger("Charge");
				transform.parent 			 = DodoGameBlockManager.instance.transform;
				_fTimeEllapsed 				 = 0.0f;
			}
		}
		
		if(_State == HedgehogState.Release){
			if(_fTimeEllapsed < _fTimeToReachDestination){
				// Leaving uses SpeedRatio but not the speed factor, with the leaving curve and the
				// _TimeToLeaveArea duration set in UpdateEject.
				_fTimeEllapsed += Time.deltaTime * DodoGameBlockManager.instance.SpeedRatio;
				
				float NewMoveprogression 	 = _Params._HedgehogParam._fLeavingSpeedVariation.Evaluate( _fTimeEllapsed / _fTimeToReachDestination); 
				transform.position			 = transform.position + 
											   _vDisplacementVector * ( NewMoveprogression - _fMoveProgression);
				_fMoveProgression = NewMoveprogression;
			}
			else{
				SelfDestroy();
			}
		}
	}
	
	/*
	* Charging before throwing the spikes
	* Several throw are possible
	*/
	void UpdateCharge(){
		if(_State != HedgehogState.Charge){
			return;
		}
			
		if(_shootCounter==0){ // first charge
			if(_fTimeEllapsed < _FirstChargingTime){
				_fTimeEllapsed += Time.deltaTime;
			}
			else{
				Explode();
			}
		}
		else{
			if(_fTimeEllapsed < _ChargingTimeBetweenShots){
				_fTimeEllapsed += Time.deltaTime;
			}
			else{
				Explode();
			}
		}
	}
	void Explode(){
		_Animator.SetTrigger("Explode");
		_State = HedgehogState.Eject;
		_fTimeEllapsed = 0.0f;
		EjectSpike();
		++_shootCounter;

		DodoGameManager.instance._EnemySounds.HedgehogAttackChargeSound.Stop();
		DodoGameManager.instance._EnemySounds.HedgehogAttackExplodeSound.Play();
	}
	
	/*
	* After shoot, charging again if remains some ammo. Leave the area else
	*/
	void UpdateEject(){
		if(_State != HedgehogState.Eject){
			return;
		}
		
		// With _ShootCount 3, shots 1 and 2 each return to Charge; after shot 3 the hedgehog waits
		// _TimeToRelease and then leaves.
		if(_shootCounter < _ShootCount){
			_State = HedgehogState.Charge;
			DodoGameManager.instance._EnemySounds.HedgehogAttackChargeSound.Play();
			_StingsGameObject.SetActive(true);
			_Animator.SetTrigger("Charge");
			_fTimeEllapsed = 0.0f;
		}
		else{
			if(_fTimeEllapsed < _TimeToRelease){
				_fTimeEllapsed += Time.deltaTime;
			}
			else{
				_State = HedgehogState.Release;
				_fTimeEllapsed = 0.0f;
				_fMoveProgression = 0.0f;
				// The leave starts from the current position with the progression at 0, so the
				// leaving curve carries the hedgehog further along the same vector.
				_vInitialPosition = transform.position;
				// The leave duration set by the wave overwrites the authored entry time for the
				// rest of this life.
				_fTimeToReachDestination = _TimeToLeaveArea;
				DodoGameManager.instance._EnemySounds.HedgehogRunSound.Play();
				_StingsGameObject.SetActive(false);
			}
		}
	}
	
	/*
	* Instantiate the spikes and throw them toward Dodo
	*/
	void EjectSpike(){
		// One folder per burst holds the sound and the spikes; DodoProjectileFolder destroys it
		// once its only child is the sound.
		GameObject spikeFolder = new GameObject();
		spikeFolder.name	= "Spikes";
		spikeFolder.transform.position = transform.position;
		spikeFolder.transform.parent = DodoGameBlockManager.instance.transform;
		DodoProjectileFolder RetainSound = spikeFolder.AddComponent<DodoProjectileFolder>();

		RetainSound._ProjectileSound = ((GameObject)Instantiate(DodoGameManager.instance._SoundParams.HedgehogSound.AttackPike, transform.position, Quaternion.identity)).GetComponent<SoundElement>();
		RetainSound._ProjectileSound.transform.parent = spikeFolder.transform;
		RetainSound._ProjectileSound.Play();

		for (int i = 0; i < _SpikeCount; ++i){
			// Angles are spread evenly, so _SpikeCount 4 gives 0, 90, 180 and 270; with 0 spikes
			// the loop body and its division never run.
			float fCurAngle = i * (360.0f / _SpikeCount);
			
			GameObject spike = Singleton<ObjectPool>.Instance.GetObjectForType(_Params._HedgehogParam._ProjectilePrefab.name);
			spike.transform.position 	= transform.position 
										+ new Vector3(0.0f, 0.5f, 0.0f);
			spike.transform.rotation	= Quaternion.Euler(0.0f, fCurAngle, 0.0f);
			spike.transform.parent		= spikeFolder.transform;
			
			// Mathf.Deg2Rad converts degrees to radians. For example, 90° gives the direction
			// (0,0,-1).
			Vector3 vSpikeDir = new Vector3(	Mathf.Cos( fCurAngle * Mathf.Deg2Rad), 
			                                	0.0f,
			                                 - Mathf.Sin( fCurAngle * Mathf.Deg2Rad) ); 			
			
			HedgehogSpike behaviour = spike.GetComponent<HedgehogSpike>();
			behaviour.SetSpikeParameters(vSpikeDir, _SpikeSpeed, _SpikeLifeTime);
		}
	}
	
	protected override void ActivateElement(){
		base.ActivateElement();
		// Setting _bIsActivated is what lets OnUpdateEnemy start running the states.
		_bIsActivated = true;
		DodoGameManager.instance._EnemySounds.HedgehogWalkSound.Play();
	}
	
	
	void OnDrawGizmos(){
		Gizmos.DrawIcon(transform.position,"hedgehogIcon.png");
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.position,
		                transform.position + _vDisplacementVector);
	}
}
