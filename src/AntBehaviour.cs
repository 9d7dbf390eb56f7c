/*
 * Base for pooled ant projectiles: each unpaused frame moves the ant along its negative forward
 * axis at _speed units per second, then counts down _lifeTime and returns the ant to the
 * ObjectPool when the time runs out. Subclasses hook in through OnInit, which each InitValue runs,
 * and OnUpdate, which runs after each move.
 */
using UnityEngine;
using TELVOVIO.Engine;

public abstract class AntBehaviour : MonoBehaviour {
	#region content
	protected float _explosionRange;
	public float Speed{
		set{_speed = value;}
	}
	public float LifeTime{
		set{_lifeTime = value;}
	}
	public float ExplosionRange{
		set{_explosionRange = value;}
	}

    //GameObject to mute when object get pooled
    public GameObject _Render;
	public AnteaterBehaviour _Anteater;
	protected float _speed = 1;
	protected float _lifeTime = 5f;

	protected float _countDown;
    #endregion

    #region unity_function
    void Start () {
        DodoGameManager.instance.RegisterAnimator(this._Render.GetComponent<Animator>());
        InitValue();
    }
    #endregion

    #region virtual_function
    protected virtual void OnInit(){}
    protected virtual void OnStart(){}
    protected virtual void OnUpdate(){}
    #endregion  

    #region function
    public void InitValue()
    {
        // Resetting here gives a reused ant its full life, so LifeTime must be set before calling
        // this.
        _countDown = _lifeTime;
        OnInit();
    }
    void Update (){
		if(DodoGameManager.instance.isInPause)
			return;
		
		Vector3 velocity = -transform.forward*_speed*Time.deltaTime;
		transform.position += velocity;
		
		OnUpdate();

		if(_countDown>0)
			_countDown -= Time.deltaTime;
 		else
			AntDestroy();		
	}
	
	protected virtual void AntDestroy(){
		Singleton<ObjectPool>.Instance.PoolObject(this.gameObject);                   
	}
    #endregion
}
