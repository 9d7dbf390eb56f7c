using UnityEngine;

/*
*	Class used to make enemyies to start attacking when DODO enters a certain area
*/

public class DodoEnemyZoneTrigger : MonoBehaviour {
	public DodoEnemyWave 	Wave {
		set{_wave = value;}
	}
	public int 				Index{
		get{return _index;}
		set{_index = value;}
	}

	/// <summary>
	/// Pooled zone triggers are given their wave and index again on each spawn.
	/// </summary>
	DodoEnemyWave	_wave;
	int 			_index;	/// the index of the trigger. Used to match enemies with the trigger
	bool 			_bActivated;
	BoxCollider 	_TriggerCollider;
	/// <summary>
	/// Resetting here lets a pooled trigger fire again after reuse.
	/// </summary>
	void OnEnable () {
		_bActivated = false;
		_TriggerCollider = collider as BoxCollider;
	}

	public void OnUpdate () {
		if(_bActivated){
			return;
		}

		// Map-scroll activation fires once, when the zone's near edge reaches z 0.
		if(_TriggerCollider.bounds.min.z <= 0){
			_wave.ActiveEnemy(_index, false);
			_bActivated = true;
		}
	}
	
	public void SetTriggerSize( Rect p_rect){
		BoxCollider collider = GetComponent<BoxCollider>();
		// The Rect's x maps to world x and its y maps to world z. Height is fixed at 10 so the
		// player is caught at any altitude.
		collider.center = new Vector3(p_rect.center.x,0.0f,p_rect.center.y);
		collider.size = new Vector3(p_rect.width,10.0f,p_rect.height);
	}

	/*
	* Triggered by physics
	*/
	void OnTriggerEnter(Collider p_Collider){
		// Only objects tagged Player trigger the zone. The hedgehog or other enemies passing
		// through do nothing.
		if(p_Collider.CompareTag("Player")){
			_wave.ActiveEnemy(_index,true);
		}
	}
	
	/// <summary>
	/// True only when the whole box, including its far edge, lies behind the player in z.
	/// </summary>
	public bool isBehindDodo(){
		Bounds bound = _TriggerCollider.bounds;
		Vector3 max = bound.max;
		return ( max.z < DodoGameManager.instance._Player.transform.position.z);
	}
	
}
