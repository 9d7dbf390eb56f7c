/*
 * A pooled projectile that moves along a direction at a set speed for a set lifetime, then returns
 * itself to the object pool. It can be set up inactive and switched on later with ActivateSpike;
 * while inactive it neither moves nor reacts to triggers. Movement and the timer advance only in
 * the InGame and GameOver states, so in any other state the spike holds still.
 */
using UnityEngine;
using TELVOVIO.Engine;
using DoDo.Utility;


public class HedgehogSpike : DodoGameElement {

	private bool _Activated = false;
	private Vector3 _vDirection;
	
	private float _fSpeed = 1;
	private float _LifeTime = 1;
	private float _fTimer;


	public HedgehogSpike(Vector3 p_Direction, float p_Speed,  float p_LifeTime) {
	
		_vDirection = p_Direction;
		_fSpeed = p_Speed;
		_LifeTime = p_LifeTime;
	
	}
	// Use this for initialization
	void Start () {
	
	}

	public void ActivateSpike() {
		_Activated = true;
	}

	public void SetSpikeParameters(Vector3 p_Direction, float p_Speed,  float p_LifeTime) {
		SetSpikeParameters(p_Direction, p_Speed, p_LifeTime, true);
	}

	public void SetSpikeParameters(Vector3 p_Direction, float p_Speed,  float p_LifeTime, bool p_activated) {
		
		_Activated = p_activated;
		
		// Resetting the timer matters because pooled spikes are reused.
		_fTimer = 0;
		_vDirection = p_Direction;
		_fSpeed = p_Speed;
     	_LifeTime = p_LifeTime;
	}

	// Update is called once per frame
	void Update () {
		if (!_Activated) return;

		if(DodoGameManager.instance.State == DodoGameManager.GameState.InGame
		   || DodoGameManager.instance.State == DodoGameManager.GameState.GameOver)
		{
			
			if ( _fTimer < _LifeTime) {
				_fTimer += Time.deltaTime;
			
				// Example: speed 3 and lifetime 3 with a unit direction carry the spike about 9
				// units before it is pooled.
				transform.position += _vDirection * Time.deltaTime * _fSpeed;
			} else {
				Singleton<ObjectPool>.Instance.PoolObject(gameObject);
			}

		}
	}


	protected virtual void OnTriggerEnter(Collider p_Collider) {
		if (!_Activated) return;

		// A player hit reports the hit and pools the spike; a blocking or killing collider instead
		// spawns the hit effect at the sphere collider's centre height before pooling.
		if( p_Collider.CompareTag("Player") && p_Collider.gameObject.GetComponent<DodoPlayerController>() ) {
			p_Collider.gameObject.GetComponent<DodoGameplayBehaviour>().PlayerGotHit();
			Singleton<ObjectPool>.Instance.PoolObject(this.gameObject);
		}else if(p_Collider.CompareTag("DODO_COL_BLOCK") || p_Collider.CompareTag("DODO_COL_KILL")) {
			GameObject go =  Instantiate(DodoGameManager.instance._FxParams.Projectile_Hit) as GameObject;
			Vector3 vPos = this.transform.position;
            vPos.y += GetComponent<SphereCollider>().center.y;
			go.transform.position = vPos;
			go.transform.parent = this.transform.parent;

            DodoGameManager.instance.RegisterFX(go.GetComponent<ParticleSystem>());
			Singleton<ObjectPool>.Instance.PoolObject(this.gameObject);
		}
    }

    void OnCollisionEnter(Collision p_col)
    {
    }
}
