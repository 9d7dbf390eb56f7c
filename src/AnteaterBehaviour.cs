/*
 * Enemy that turns in place and fires pooled ants in bursts. Automatic mode sweeps by
 * _angleBetweenShoot during each _timeBetweenShoot wait and stops after _shootNumber bursts.
 * LockPlayer mode steers toward the player, shifted along z by _shootAnticipation, and keeps
 * firing. When a wait ends, BurstShoot fires _BurstCount ants _BurstFrequency seconds apart
 * through Shoot, then restarts the wait.
 */
using UnityEngine;
using TELVOVIO.Engine;

public class AnteaterBehaviour : DodoEnemyBehaviour {
	
	public enum BehaviourType
	{
		Automatic,
		LockPlayer
	}
	public enum AntType
	{
		Black,
		Red
	}
	[System.NonSerialized]public BehaviourType _type;
	[System.NonSerialized]public AntType	   _AntType;

	[System.NonSerialized]public int _shootNumber = 1;
	[System.NonSerialized]public float _angleBetweenShoot = 1;
	[System.NonSerialized]public float _rotationSpeed = 10f;
	[System.NonSerialized]public bool _turnClockwise = true;	
	[System.NonSerialized]public float _timeBetweenShoot = 1;
	[System.NonSerialized]public float _shootAnticipation; 
	[System.NonSerialized]public float _BurstCount;
	[System.NonSerialized]public float _BurstFrequency;
	
	[System.NonSerialized]public float _AntSpeed = 2f;
	[System.NonSerialized]public float _AntLifeTime = 2f;
	[System.NonSerialized]public float _AntExplosionRange = 2f;
	
	public Vector3 _AntInitPosition;
	private int _shootCount = 0;
	private int _burstShootCount =0;
	private float _countDown = 0;
	private float _burstCountDown = 0;
	private bool _bStop = false;
	
	private GameObject _AntFolder;
	
	protected override void OnStart(){
		_Params = DodoGameManager.instance._EnemyParams;
	}
	
	protected override void ActivateElement()
	{
		base.ActivateElement();
		this._bIsActivated = true;	
	}
	
	public override void InitValue()
	{
        // Counters go back to zero so a reused anteater starts its first wait and burst from
        // scratch, and life is reloaded from the shared params.
        this._shootCount  = 0;
        this._burstShootCount = 0;
        this._countDown = 0;
        this._bStop = false;	
		this._iLife =  _Params._AnteaterParam._iLife;
	}
	
	protected override void OnUpdateEnemy()
	{
		if(!this._bIsActivated || this._bStop)
			return;
		
		if(DodoGameManager.instance.isInPause || DodoGameManager.instance.isOnGround)
			return;
		
		if(this._type == BehaviourType.Automatic)
		{								
			Update_Automatic();		
		}		
		else if(this._type == BehaviourType.LockPlayer){
			
			Update_Lock();
		
		}
		
		
		if(this.transform.position.z < -15f)
		{
			this.SelfDestroy();
		}
		
	}
	
	public override void SelfDestroy ()
	{
		transform.parent = null;//This prevents when anteater die, its ants die.
		base.SelfDestroy ();
	}

	private void Update_Automatic()
	{
		if(this._shootCount < _shootNumber)
		{
			if(_countDown < _timeBetweenShoot)
			{
				_countDown += Time.deltaTime;
				float sign = 1;
				if(!this._turnClockwise)
				    sign = -1;
				
				// The turn is spread evenly over the wait. With _angleBetweenShoot 30 and
				// _timeBetweenShoot 1, a 0.5 s frame turns 15 degrees, so each full wait turns 30.
				// No turning happens while a burst is firing.
				Vector3 endAngle = new Vector3(0, sign * this._angleBetweenShoot * (Time.deltaTime/_timeBetweenShoot) ,0);
				transform.Rotate(endAngle); 
			}
			else
			{
				BurstShoot ();
			}
			
		}
	}
	
	private void Update_Lock()
	{
		if(_countDown < _timeBetweenShoot)
		{
			_countDown += Time.deltaTime;
		}
		else
		{
			BurstShoot();
		}
		
		
		Vector3 playerPos = DodoGameManager.instance._Player.transform.position;
		playerPos.z += this._shootAnticipation;
		
		Vector3 difference =  playerPos - transform.position;
		
		// Ants travel along -forward, so this is the angle between the firing direction and the
		// aim point; within 5 degrees the anteater stops turning.
		float angle = Vector3.Angle(-transform.forward, difference);

		
		if(angle > 5)
		{
			float sign = AngleDir(-transform.forward,difference,transform.up);		
			transform.Rotate(0, sign*this._rotationSpeed*Time.deltaTime, 0);
		}		
	}
	
	/// <summary>
	/// With _BurstCount 3 and _BurstFrequency 0.2, the first burst waits 0.2 s before each ant.
	/// After the third ant, _burstCountDown stays at 0.2, so the next burst's first ant fires at
	/// once. With _BurstCount 1 or less, every call fires and ends the burst.
	/// </summary>
	private void BurstShoot()
	{
		//wait for next shoot
		if(_BurstCount > 1 && _burstCountDown < _BurstFrequency)
		{
			_burstCountDown += Time.deltaTime;
			return;
		}
		else
		{
			
			// Only the opening ant of a burst plays the attack sound; the rest play the shoot
			// sound.
			if(_burstShootCount == 0)
			{
				DodoGameManager.instance._EnemySounds.AntEaterAttackSound.Play();
			}
			else
			{
				DodoGameManager.instance._EnemySounds.AntEaterShootSound.Play();
			}
			this.Shoot();		
			_burstCountDown = 0;
			_burstShootCount ++;
			
			//if end of latence period
			if(_burstShootCount >= _BurstCount)
			{
				
				_countDown = 0;
				_shootCount++;
				_burstShootCount = 0;
				
				_burstCountDown = _BurstFrequency;
			}
		}
		
	}

	private void Shoot()
	{
		if(_AntFolder == null)
		{
			_AntFolder = new GameObject();
			_AntFolder.name = "Ants";
			_AntFolder.AddComponent<DodoProjectileFolder>();
			_AntFolder.transform.parent = DodoGameBlockManager.instance.transform;
		}
		
		this._Animator.SetTrigger("Shoot");
		
		AntBehaviour newAnt = null;
		switch(_AntType)
		{
			case AntType.Black:						           
			newAnt = Singleton<ObjectPool>.Instance.GetObjectForType(this._Params._AnteaterParam._BlackAntPrefab.name).GetComponent<AntBehaviour>();
			break;
			
			case AntType.Red:
			newAnt = Singleton<ObjectPool>.Instance.GetObjectForType(this._Params._AnteaterParam._RedAntPrefab.name).GetComponent<AntBehaviour>();
			// Red ants get their lifetime and range before InitValue, so the countdown starts from
			// _AntLifeTime; black ants keep their own lifetime.
			newAnt.LifeTime = _AntLifeTime;
			newAnt.ExplosionRange = _AntExplosionRange;
			break;			
		}
		newAnt.InitValue();
		newAnt._Anteater = this;
		
		newAnt.transform.rotation = transform.rotation;
		// _AntInitPosition is a local offset turned with the anteater, so (0,0,-1) after a 90
		// degree turn about Y lands at (-1,0,0) from it.
		newAnt.transform.position = transform.position + this.transform.rotation * _AntInitPosition;
		newAnt.Speed = _AntSpeed;
		newAnt.transform.parent = _AntFolder.transform;
	}
	
	void OnDrawGizmos() {
		Gizmos.DrawIcon(transform.position, "AnteaterIcon.png");
	}


}
