/*
 * Spawns one group of enemies from authored descriptions and runs them until the group is done.
 * Start attaches the wave to the block manager if it has no parent, takes trigger zones and enemy
 * objects from the shared object pool, copies each description's settings onto the spawned
 * behaviour, and registers it with a back reference to this wave. Each frame Update advances the
 * wave clock, activates enemies whose time or trigger condition is met, then ticks the triggers
 * and the live enemies itself. Enemies leave _InGameEnemyList through UnregistryEnemy, and once it
 * is empty after _WaveDuration the wave destroys itself two seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using TELVOVIO.Engine;

/*
*	One wave is a "package" of enemy that apprear during a certain amount of time. 
*	Several wave can be played simultaneously
*/
public class DodoEnemyWave : DodoGameElement
{
	#region Members
	/// <summary>
	/// Authored enemy descriptions, read by InstantiateEnemy and OnDrawGizmos; nothing in this
	/// class changes the list.
	/// </summary>
	public List<DodoEnemyInterface> 		_EnemyList 	 = new List<DodoEnemyInterface>();
	/// <summary>
	/// Live behaviours spawned from _EnemyList; the wave activates, updates and pauses only these,
	/// and the wave cannot end until this list is empty.
	/// </summary>
	public List<DodoEnemyBehaviour> 		_InGameEnemyList = new List<DodoEnemyBehaviour>();
	/// <summary>
	/// Each entry's position in the list becomes the Index of the trigger spawned for it, which
	/// enemies match through _selectedTriggerIndex.
	/// </summary>
	public List<Rect> 						_TriggerZoneList = new List<Rect>();	//< Contains the position and size of the trigger zone to activate when Dodo enter it

	/// <summary>
	/// Minimum lifetime in seconds: even with every enemy gone, Update won't end the wave until
	/// _WaveEllapsedTime exceeds this.
	/// </summary>
	public float 							_WaveDuration 	 = 1.0f;
	public int								_Difficulty		 = 1;
	private float							_WaveEllapsedTime;
	/// <summary>
	/// Latched true when the end condition is met, which stops all further updates and keeps
	/// EndWave from being scheduled twice.
	/// </summary>
	private bool							_EndWave		 = false;

	// Component pointers
	public DodoEnemyParameters 				_EnemyParams;
	public DodoEditorParameters				_EditorParams;
	#endregion

	#region Editor Helper Members
	/// <summary>
	/// One spawned trigger per _TriggerZoneList entry at the same index, or null when there are no
	/// zones, so every reader checks for null first.
	/// </summary>
	public DodoEnemyZoneTrigger[]			_SpawnedTriggerList;
	#endregion

	#region Public Functions
	// Gets the ellapsed time on the current wave
	public float WaveEllapsedTime{
		get{return _WaveEllapsedTime;}
	}
	#endregion

	#region MonoBehaviour Functions	
	void Start(){
		if(transform.parent==null){
			transform.parent = DodoGameBlockManager.instance.transform;
		}
		_SpawnedTriggerList = null;
		_EndWave = false;
		InstantiateTrigger();
		InstantiateEnemy();	
	}

	void Update(){
		if(_EndWave){
			return;
		}

		// The clock moves only while the wave runs, so an enemy with _fActivationTime 3.0
		// activates in the first frame where the summed Time.deltaTime passes 3.0.
		_WaveEllapsedTime += Time.deltaTime;
		CheckEnemyActivation();


		// Triggers are ticked from here, so a zone's check of whether its box has reached z 0
		// happens only while the wave is running.
		if(_SpawnedTriggerList!=null){
			for(int i=0;i<_SpawnedTriggerList.Length;++i){
				_SpawnedTriggerList[i].OnUpdate();
			}
		}
		// The loop runs over a ToArray snapshot, so the list can shrink during an enemy update,
		// for example through UnregistryEnemy, without breaking the iteration.
		if(_InGameEnemyList.Count>0){
			//updates all enemies
			foreach(DodoEnemyBehaviour enemy in _InGameEnemyList.ToArray()){
				if(enemy && enemy.gameObject.activeSelf){ //< enemies might be destroyed otherwise
					enemy.OnUpdate();
				}
			}
		}
		// Both conditions are needed, because every enemy can be gone before _WaveDuration has
		// passed. Setting _EndWave first makes later frames return early, so EndWave is scheduled
		// only once.
		if(_InGameEnemyList.Count == 0 && _WaveEllapsedTime > _WaveDuration){
			_EndWave = true;
			this.Invoke("EndWave",2.0f); // destroy the wave 2 seconds after all enemies in it are gone
		}
	}
	/// <summary>
	/// Called by name through Invoke; destroying the wave object also destroys everything still
	/// parented to it, such as its triggers.
	/// </summary>
	private void EndWave(){
		GameObject.Destroy(gameObject);
	}
	#endregion

	#region Functions

	/// <summary>
	/// The list is iterated directly, so nothing called from OnEscape may change _InGameEnemyList
	/// while the loop runs.
	/// </summary>
	public void MakeAllEnemyEscape(){
		foreach(DodoEnemyBehaviour enemy in _InGameEnemyList){
			enemy.OnEscape();
		}
	}

	/// <summary>
	/// Takes the first branch that matches each enemy that is not yet activated. Time enemies wait
	/// for the clock, other types with a nonzero time wait for _ActivationBeginTime to be set, and
	/// player-triggered enemies otherwise wait for their zone to fall behind the player.
	/// </summary>
	void CheckEnemyActivation(){
		for(int i=0; i<_InGameEnemyList.Count; ++i){
			if(_InGameEnemyList[i].Activated){
				continue;
			}
			else if(_InGameEnemyList[i]._ActivationType == DodoEnemyBehaviour.ActivationType.time
			        && _InGameEnemyList[i]._fActivationTime < _WaveEllapsedTime){
				_InGameEnemyList[i].ActivateElement(false);
			}
			else if(_InGameEnemyList[i]._ActivationType != DodoEnemyBehaviour.ActivationType.time
			        && _InGameEnemyList[i]._fActivationTime != 0
			        && _InGameEnemyList[i]._ActivationBeginTime!=-1){ //< prevent the trigoer to activate BEFORE we set the ActivationBeginTime)
				_InGameEnemyList[i].ActivateElement(true);
			}
			else if(_InGameEnemyList[i]._ActivationType == DodoEnemyBehaviour.ActivationType.triggerByPlayer
			        && _SpawnedTriggerList!=null){
				// A zone also counts as reached once its far z edge is below the player's z, and
				// ActiveEnemy then activates every triggerByPlayer enemy that shares that index.
				for(int j=0;j<_SpawnedTriggerList.Length; ++j){
					if( _InGameEnemyList[i]._selectedTriggerIndex == _SpawnedTriggerList[j].Index
					   && _SpawnedTriggerList[j].isBehindDodo()){
						ActiveEnemy( _InGameEnemyList[i]._selectedTriggerIndex, true);
					}
				}
			}
		}
	}

	/// <summary>
	/// The flag selects which enemies on p_index fire. DodoEnemyZoneTrigger passes true from
	/// OnTriggerEnter for a Player-tagged collider and false once its box's minimum z reaches 0,
	/// and CheckEnemyActivation passes true. Enemies that are already activated are not filtered
	/// out here.
	/// </summary>
	public void ActiveEnemy(int p_index,bool p_triggerByPlayer){
		for(int j=0;j<_InGameEnemyList.Count; ++j){
			if( _InGameEnemyList[j]._selectedTriggerIndex == p_index
			   && _InGameEnemyList[j]._ActivationType == DodoEnemyBehaviour.ActivationType.triggerByPlayer
			   && p_triggerByPlayer != false){ // player has entered the trigger zone
				_InGameEnemyList[j].ActivateElement(true);
			}
			else if( _InGameEnemyList[j]._selectedTriggerIndex == p_index
			   && _InGameEnemyList[j]._ActivationType == DodoEnemyBehaviour.ActivationType.triggerByMap
			   && p_triggerByPlayer == false ){ // map has exit the trigger zone
				_InGameEnemyList[j].ActivateElement(true);
			}
		}
	}

	/// <summary>
	/// Removing the last enemy is what lets Update end the wave; removing an enemy not in the list
	/// does nothing.
	/// </summary>
	public void UnregistryEnemy(DodoEnemyBehaviour p_Enemy){
		_InGameEnemyList.Remove(p_Enemy);
	}

	/// <summary>
	/// Depth-first walk over the descendants of p_Object. Each child with a DodoEnemyBehaviour is
	/// registered and initialised as in InstantiateEnemy, and only children without one are
	/// searched further.
	/// </summary>
	void RegistryEnemy(GameObject p_Object){
		for(int i=0;i<p_Object.transform.childCount;++i){
			DodoEnemyBehaviour enemy = p_Object.transform.GetChild(i).GetComponent<DodoEnemyBehaviour>();
			if(enemy != null){
				_InGameEnemyList.Add(enemy);
				enemy._Wave = this;
				enemy._Params = DodoGameManager.instance._EnemyParams;
				enemy.Init();
			}
			else{
				RegistryEnemy (p_Object.transform.GetChild(i).gameObject);
			}
		}
	}

	/*
	*   instantiate the trigger zones for all enemies
	*/
	void InstantiateTrigger(){
		if(_TriggerZoneList.Count == 0){
			_SpawnedTriggerList = null;
			return;
		}

		// Array slot, trigger Index and position in _TriggerZoneList are always the same number;
		// for example the third Rect becomes trigger Index 2.
		_SpawnedTriggerList = new DodoEnemyZoneTrigger[_TriggerZoneList.Count];
		int index = 0;
		foreach(Rect rect in _TriggerZoneList){
			GameObject spawn = Singleton<ObjectPool>.Instance.GetObjectForType(DodoGameManager.instance._EnemyParams._TriggerZone.name);
			spawn.transform.parent = transform;
			DodoEnemyZoneTrigger trigger = spawn.GetComponent<DodoEnemyZoneTrigger>();
			trigger.Wave = this;
			trigger.Index = index;
			// The Rect lies on the horizontal plane: its x and y become the collider's x and z,
			// with a fixed height of 10.
			trigger.SetTriggerSize(rect);
			_SpawnedTriggerList[index] = trigger;
			
			++index;
		}		
	}

	/*
	*	Instantiate all enemies from the list with the proper prefab 
	*/
	void InstantiateEnemy(){
		for(int i=0; i<_EnemyList.Count; ++i){
			DodoEnemyBehaviour enemy = null;

			switch(_EnemyList[i]._Type){
			case DodoEnemyInterface.EnemyType.Hedgehog: 
				enemy = InstantiateHedgehog(_EnemyList[i]);
				break;
			case DodoEnemyInterface.EnemyType.Bees:
				enemy = InstantiateBees(_EnemyList[i]);
				break;

			case DodoEnemyInterface.EnemyType.Anteater: 
				enemy = InstantiateAnteater(_EnemyList[i]);
				break;
			case DodoEnemyInterface.EnemyType.Tatou: 
				enemy = InstantiateTatou(_EnemyList[i]);
				break;
			case DodoEnemyInterface.EnemyType.Mole: 
				enemy = InstantiateMole(_EnemyList[i]);
				break;
			case DodoEnemyInterface.EnemyType.TurnBees: 
				enemy = InstantiateTurnBees(_EnemyList[i]);
				break;
			}

			if(enemy != null){
				// Init runs after every type-specific setting has been copied and after _Wave and
				// _Params are set.
				_InGameEnemyList.Add(enemy);
				enemy._Wave = this;
				enemy._Params = DodoGameManager.instance._EnemyParams;
				enemy.Init();
			}
		}
	}

	/*
	* Instantiate the different enemy prefabs and initialize their parametters
	*/
	DodoEnemyBehaviour InstantiateHedgehog(DodoEnemyInterface p_Enemy){

		GameObject 			spawn		= Singleton<ObjectPool>.Instance.GetObjectForType(DodoGameManager.instance._EnemyParams._HedgehogPrefab.name);
		spawn.transform.parent = transform;
		HedgehogBehaviour 	hedgehog 	= spawn.GetComponent<HedgehogBehaviour>();

		hedgehog.transform.position 	= p_Enemy._vPosition;
		// Facing comes from the displacement. FromToRotation turns forward onto the move direction
		// and only the yaw is kept, so a displacement of (5,0,0) gives yaw 90, facing +x.
		Quaternion curRot = Quaternion.FromToRotation( Vector3.forward, p_Enemy._vDisplacementVector);
		curRot = Quaternion.Euler(0.0f,curRot.eulerAngles.y,0.0f);
		hedgehog.transform.rotation		= curRot;
		hedgehog._ActivationType	    = p_Enemy._ActivationType;
		hedgehog._fActivationTime 	    = p_Enemy._fActivationTime;
		hedgehog._selectedTriggerIndex  = p_Enemy._selectedTriggerIndex;
		hedgehog._vDisplacementVector   = p_Enemy._vDisplacementVector;

		hedgehog._fTimeToReachDestination = p_Enemy._fTimeToReachDestination;
		hedgehog._SpikeCount 			= p_Enemy._SpikeCount;
		hedgehog._ShootCount 			= p_Enemy._ShootCount;
		hedgehog._SpikeSpeed 			= p_Enemy._SpikeSpeed;
		hedgehog._SpikeLifeTime 		= p_Enemy._SpikeLifeTime;
		hedgehog._TimeToRelease 		= p_Enemy._TimeToRelease;
		hedgehog._FirstChargingTime 	= p_Enemy._FirstChargingTime;
		hedgehog._ChargingTimeBetweenShots = p_Enemy._ChargingTimeBetweenShots;
		hedgehog._TimeToLeaveArea 		= p_Enemy._TimeToLeaveArea;
		return hedgehog;
	}

	DodoEnemyBehaviour InstantiateBees(DodoEnemyInterface p_Enemy){
		GameObject 	spawn	= Singleton<ObjectPool>.Instance.GetObjectForType(DodoGameManager.instance._EnemyParams._BeesPrefab.name);
		spawn.transform.parent = transform;
		DodoGameManager.instance._EnemySounds.RegisterBee(spawn.transform);
		BeesBehaviour bee 	= spawn.GetComponent<BeesBehaviour>();

		bee.transform.position 	    = p_Enemy._vPosition;
		bee.transform.rotation      = Quaternion.Euler(0.0f, p_Enemy._fRotation, 0.0f);
		bee._ActivationType	 	    = p_Enemy._ActivationType;
		bee._fActivationTime	    = p_Enemy._fActivationTime;
		bee._selectedTriggerIndex   = p_Enemy._selectedTriggerIndex;

		bee._fSpeed 				= p_Enemy._fBeeSpeed;
		bee._fTurnSpeed     		= p_Enemy._fBeeTurnSpeed;
		bee._fDistanceBetweenBee 	= p_Enemy._fDistanceBetweenBee;
		bee._fAngleTolerance 		= p_Enemy._fBeeAngleTolerance;
		bee._BeeCount			 	= p_Enemy._BeeCount;
		bee._fTimeBeforeEscape		= p_Enemy._fBeeTimeBeforeEscape;
		return bee;
	}

	DodoEnemyBehaviour InstantiateTurnBees(DodoEnemyInterface p_Enemy){
		GameObject 	spawn	= Singleton<ObjectPool>.Instance.GetObjectForType(DodoGameManager.instance._EnemyParams._TurnBeesPrefab.name);
		TurnBeesBehaviour TurnBee 	= spawn.GetComponent<TurnBeesBehaviour>();
		TurnBee.transform.position 		= p_Enemy._vPosition;
		TurnBee._ActivationType	 		= p_Enemy._ActivationType;
		TurnBee._fActivationTime		= p_Enemy._fActivationTime;
		TurnBee._selectedTriggerIndex 	= p_Enemy._selectedTriggerIndex;
		TurnBee._speed		 			= p_Enemy._fBeeSpeed;
		TurnBee._circleFactor			= p_Enemy._TurnBeeCircleFactor;
		TurnBee._radius 				= p_Enemy._TurnBeeRadius;
		TurnBee._TurnClockWize 			= p_Enemy._TurnBeeClockwize;
		TurnBee._GoDown 				= p_Enemy._TurnBeeGoDown;
		TurnBee._ChildCount 			= p_Enemy._BeeCount;
		TurnBee._SpaceBetweenBees		= p_Enemy._TurnBeeTimeBetweenBee;
		return TurnBee;
	}

	DodoEnemyBehaviour InstantiateAnteater(DodoEnemyInterface p_Enemy){
		GameObject 		spawn 			= Singleton<ObjectPool>.Instance.GetObjectForType(DodoGameManager.instance._EnemyParams._AnteaterPrefab.name);
		spawn.transform.parent = transform;
		AnteaterBehaviour anteater 		= spawn.GetComponent<AnteaterBehaviour>();
		anteater.transform.position     = p_Enemy._vPosition;
		anteater.transform.rotation     = Quaternion.Euler(0.0f, p_Enemy._fRotation, 0.0f);
		anteater._ActivationType 		= p_Enemy._ActivationType;
		anteater._fActivationTime 		= p_Enemy._fActivationTime;
		anteater._selectedTriggerIndex 	= p_Enemy._selectedTriggerIndex;
		anteater._type = p_Enemy._AntBehaviourType;
		anteater._AntType = p_Enemy._AntType;
		anteater._shootNumber 			= p_Enemy._AntShootNumber;
		anteater._angleBetweenShoot 	= p_Enemy._AntAngleBetweenShoot;
		anteater._rotationSpeed 		= p_Enemy._AntRotationSpeed;
		anteater._shootAnticipation 	= p_Enemy._AntshootAnticipation;

		anteater._timeBetweenShoot 		= p_Enemy._AntTimeBetweenShoot;
		anteater._BurstCount 			= p_Enemy._AntBurstCount;
		anteater._BurstFrequency 		= p_Enemy._AntBurstFrequency;
		anteater._AntSpeed 				= p_Enemy._AntSpeed;
		anteater._AntLifeTime 			= p_Enemy._AntLifeTime;
		anteater._AntExplosionRange 	= p_Enemy._AntExplosionRange;
		anteater._turnClockwise 		= p_Enemy._AntTurnClockwise;

		return anteater;
	}

	DodoEnemyBehaviour InstantiateTatou(DodoEnemyInterface p_Enemy){
		GameObject 		spawn 			= Singleton<ObjectPool>.Instance.GetObjectForType(DodoGameManager.instance._EnemyParams._TatouPrefab.name);
		spawn.transform.parent = transform;
		TatouBehaviour tatou 			= spawn.GetComponent<TatouBehaviour>();
		tatou.transform.position 		= p_Enemy._vPosition;
		// The tatou faces half a turn away from the authored yaw; a _fRotation of 30 gives -150.
		tatou.transform.rotation     	= Quaternion.Euler(0.0f, p_Enemy._fRotation-180.0f, 0.0f);
		tatou._ActivationType 			= p_Enemy._ActivationType;
		tatou._fActivationTime 			= p_Enemy._fActivationTime;
		tatou._selectedTriggerIndex 	= p_Enemy._selectedTriggerIndex;
		tatou._fSpeed 					= p_Enemy._fTatouSpeed ;
		tatou._StopAtDistance		    = p_Enemy._TatouStopAtDistance;
		tatou._DistanceBeforeStop		= p_Enemy._TatouDistanceBeforeStop;
		tatou.DisplayWarning			= p_Enemy._bDisplayWarning;
		return tatou;
	}

	DodoEnemyBehaviour InstantiateMole(DodoEnemyInterface p_Enemy){
		GameObject 		spawn 			= Singleton<ObjectPool>.Instance.GetObjectForType(DodoGameManager.instance._EnemyParams._MolePrefab.name);
		spawn.transform.parent = transform;
		MoleBehaviour mole 				= spawn.GetComponent<MoleBehaviour>();
		mole.transform.position 		= p_Enemy._vPosition;
		mole.transform.rotation     	= Quaternion.Euler(0.0f, p_Enemy._fRotation, 0.0f);
		mole._ActivationType 			= p_Enemy._ActivationType;
		mole._fActivationTime 			= p_Enemy._fActivationTime;
		mole._selectedTriggerIndex 		= p_Enemy._selectedTriggerIndex;
		mole._shootSpeed 				= p_Enemy._MoleShootSpeed;
		mole._shootNumber 				= p_Enemy._MoleShootNumber;
		mole._shootLifeTime 			= p_Enemy._MoleShootLifeTime;
		mole._shootFrequency 			= p_Enemy._MoleShootFrequency;
		mole._TimeBeforeShoot			= p_Enemy._TimeBeforeShoot;
		return mole;
	}
	#endregion
			
	#region Comparator
	/* 
	* comparator used to sort enemies as activation time related
	* return -1 if enemy01 appears before enemy02, compares names if at the same time, 1 else
	*/
	public static int CompareEnemyByActivationTime(DodoEnemyInterface p_Enemy01, DodoEnemyInterface p_Enemy02){
		// Null entries sort before any enemy. Times must be exactly equal to fall through to the
		// name, so two enemies at 2.0 named B and A order as A, then B.
		if(p_Enemy01 == null){
			if(p_Enemy02 == null){
				return 0;
			}
			else{
				return -1;
			}
		}
		else if(p_Enemy02 == null){
			return 1;
		}
		else if(p_Enemy01._fActivationTime == p_Enemy02._fActivationTime){
			return p_Enemy01._sName.CompareTo(p_Enemy02._sName);
		}
		else{
			return p_Enemy01._fActivationTime.CompareTo(p_Enemy02._fActivationTime);
		}
	}

	/* 
	* comparator used to sort enemies aplhanumerically
	* return -1 if p_Enemy01 has a name before p_Enemy02
	* return 0 if the two names are the same
	* return 1 else
	*/
	public static int CompareEnemyByName(DodoEnemyInterface p_Enemy01, DodoEnemyInterface p_Enemy02){
		// Uses the same null ordering as CompareEnemyByActivationTime; other enemies are ordered
		// by _sName with the culture-sensitive string CompareTo.
		if(p_Enemy01 == null){
			if(p_Enemy02 == null){
				return 0;
			}
			else{
				return -1;
			}
		}
		else if(p_Enemy02 == null){
			return 1;
		}
		else{
			return p_Enemy01._sName.CompareTo(p_Enemy02._sName);
		}
	}
	#endregion

	
	#region GameEditor
	/*
	*	Used in order to help coders and map designer position enemies at the right location
	*/
	public void OnDrawGizmos(){
		// Drawn only in edit mode, from the authored _EnemyList rather than from spawned enemies,
		// so markers show where each enemy will start.
		if(Application.isPlaying){
			return;
		}

		for(int i=0; i<_EnemyList.Count; ++i){
			switch(_EnemyList[i]._Type){
			case DodoEnemyInterface.EnemyType.Hedgehog:
				OnHedgehogDrawGizmos(_EnemyList[i]);
				break;
			case DodoEnemyInterface.EnemyType.Bees:
				OnBeesDrawGizmos(_EnemyList[i]);
				break;
			case DodoEnemyInterface.EnemyType.Anteater:
				OnAnteaterDrawGizmos(_EnemyList[i]);
				break;
			case DodoEnemyInterface.EnemyType.Tatou:
				OnTatouDrawGizmos(_EnemyList[i]);
				break;
			case DodoEnemyInterface.EnemyType.Mole:
				OnMoleDrawGizmos(_EnemyList[i]);
				break;
			case DodoEnemyInterface.EnemyType.TurnBees:
				OnTurnBeesDrawGizmos(_EnemyList[i]);
				break;
			}
		}
	}

	private void OnHedgehogDrawGizmos(DodoEnemyInterface p_Enemy){		
		Gizmos.DrawIcon(p_Enemy._vPosition,"hedgehogIcon.png");
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(p_Enemy._vPosition,
		                p_Enemy._vPosition + p_Enemy._vDisplacementVector);
	}

	private void OnBeesDrawGizmos(DodoEnemyInterface p_Enemy){		
		Gizmos.DrawIcon(p_Enemy._vPosition,"BumblebeeIcon.png");
	}
	private void OnTurnBeesDrawGizmos(DodoEnemyInterface p_Enemy){		
		Gizmos.DrawIcon(p_Enemy._vPosition,"BeesIcon.png");
	}

	private void OnAnteaterDrawGizmos(DodoEnemyInterface p_Enemy){		
		Gizmos.DrawIcon(p_Enemy._vPosition,"AnteaterIcon.png");
	}
	private void OnTatouDrawGizmos(DodoEnemyInterface p_Enemy){		
		Gizmos.DrawIcon(p_Enemy._vPosition,"tatouIcon.png");
	}
	private void OnMoleDrawGizmos(DodoEnemyInterface p_Enemy){		
		Gizmos.DrawIcon(p_Enemy._vPosition,"MoleIcon.png");
	}

	#endregion

	#region PauseBehaviour
	/// <summary>
	/// Only live enemies receive the flag; the triggers and the wave clock are left as they are.
	/// </summary>
	public void PauseGame(bool p_pause){
		for(int i=0; i<_InGameEnemyList.Count; ++i){
			_InGameEnemyList[i].PauseEnemy(p_pause);
		}
	}
	#endregion

}
