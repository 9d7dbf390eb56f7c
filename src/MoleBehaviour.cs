/*
 * An enemy that, once activated, digs out, waits _TimeBeforeShoot, then fires up to _shootNumber
 * spikes spaced by _shootFrequency. Each shot takes a spike from the pool, sets it up inactive and
 * holds it in the mole's hand. The animation event relayed by MoleAnimEventCatcher then calls
 * ActivateProjectile, which switches the spike on and moves it under a projectile folder. A new
 * shot waits until the held spike is released, and the timers stop while the game is paused or
 * isOnGround is set.
 */
using UnityEngine;
using TELVOVIO.Engine;
using DoDo.Utility;
using System;

public class MoleBehaviour : DodoEnemyBehaviour {

	[NonSerialized]
	public int _shootNumber = 1;
	[NonSerialized]
	public float _shootFrequency = 1;
	[NonSerialized]
	public float _shootSpeed = 3;
	[NonSerialized]
	public float _shootLifeTime = 3;
	[NonSerialized]
	public float _TimeBeforeShoot = 2;

	/// <summary>
	/// _timer counts toward _TimeBeforeShoot and _shootTimer toward the next shot; InitValue zeroes
	/// both so reused moles start over.
	/// </summary>
	private float _timer = 0;
	private int _shootCount = 0;
	 
	private float _shootTimer = 0;
	/// <summary>
	/// Set by DigIn; once true, no more shots are fired.
	/// </summary>
	private bool _hit = false; 
	
	public Transform _MoleHand;
	
	private GameObject _MoleFolder;
	
	ParticleSystem _FXDigOut;
	HedgehogSpike _LastProjectile;

	protected override void OnStart() {
		InitFx();
	}
	
	public override void InitValue() {
		_iLife = _Params._MoleParam._iLife;
		_shootCount = 0;
		_shootTimer = 0;
		_timer = 0;
		_hit = false;		
	}
	
	private void InitFx() {
		// The dig-out effect is created once, follows the mole and stays stopped until
		// ActivateElement plays it.
		_FXDigOut = (Instantiate(DodoGameManager.instance._FxParams.Mole_DigOut) as GameObject).GetComponent<ParticleSystem>();
		_FXDigOut.transform.position = this.transform.position;
		_FXDigOut.transform.parent = this.transform;

        _FXDigOut.Stop();
        DodoGameManager.instance.RegisterFX(_FXDigOut);
	}

	protected override void OnUpdateEnemy () {
		if( !_bIsActivated || DodoGameManager.instance.isInPause || DodoGameManager.instance.isOnGround ) return;

		if( this.transform.position.z < -10 ) {
			SelfDestroy();
		}
		
		if( _timer < _TimeBeforeShoot ) {
			_timer += Time.deltaTime; 
		}
		
        if(!_hit && _timer >= _TimeBeforeShoot){
			UpdateShoot();
		}
	}
	
	/// <summary>
	/// Example with the defaults: after 2 seconds of waiting, _shootTimer needs 1 more second, so
	/// the single shot fires about 3 seconds after activation.
	/// </summary>
	private void UpdateShoot() {
		// Shoot
		if(_shootCount < _shootNumber) {
			if ( _shootTimer < _shootFrequency ) {
				_shootTimer += Time.deltaTime;
			} else {
				if( _LastProjectile == null ) {

					Shoot();
					_shootCount ++;
					_shootTimer = 0;
				}
			}
		}
	}

	void Shoot() {
		if(!gameObject.activeSelf) return;

		// Each mole creates its own folder the first time it needs one, parented to the block
		// manager.
		if( _MoleFolder == null ) {
			_MoleFolder = new GameObject();
			_MoleFolder.name = "Mole Projectiles";
			_MoleFolder.AddComponent<DodoProjectileFolder>();
			_MoleFolder.transform.parent = DodoGameBlockManager.instance.transform;
		}

		_Animator.SetTrigger("Shoot");
		
		GameObject go = Singleton<ObjectPool>.Instance.GetObjectForType(_Params._MoleParam._ProjectilePrefab.name);
        _LastProjectile = go.GetComponent<HedgehogSpike>();

		// Passed as inactive, so the spike neither moves nor hits until ActivateProjectile runs.
		go.GetComponent<HedgehogSpike>().SetSpikeParameters(-this.transform.forward, _shootSpeed, _shootLifeTime, false);
		go.transform.position= _MoleHand.position;
		go.transform.rotation = this.transform.rotation;
		go.transform.parent = _MoleHand.transform;

	}
	
	public void ActivateProjectile() {

		if( _MoleFolder == null ) {
			_MoleFolder = new GameObject();
			_MoleFolder.name = "Mole Projectiles";
			_MoleFolder.AddComponent<DodoProjectileFolder>();
			_MoleFolder.transform.parent = DodoGameBlockManager.instance.transform;
		}

		DodoGameManager.instance._EnemySounds.MoleShoot.Play();

        _LastProjectile.ActivateSpike();
        _LastProjectile.transform.parent = _MoleFolder.transform;

        _LastProjectile.transform.rotation = this.transform.rotation;
        _LastProjectile = null;
	}

	void OnDrawGizmos() {
		Gizmos.DrawIcon (this.transform.position, "MoleIcon.png");
	}

	protected override void ActivateElement() {
		base.ActivateElement ();

		_bIsActivated = true;
		_Animator.SetTrigger("DigOut");
		DodoGameManager.instance._EnemySounds.MoleDigOut.Play();
		
		_FXDigOut.Play();

        DodoGameManager.instance.RegisterFX(_FXDigOut);
	}
	
	private void DigIn() {
		_hit = true;		
		_Animator.SetTrigger("DigIn");
		gameObject.collider.enabled = false;
        DodoGameManager.instance.UnRegisterFX(_FXDigOut);
    }

    protected override void PlayHitSound()
    {
        DodoGameManager.instance._EnemySounds.MoleHitSound.Play();
    }

    public override void SelfDestroy()
    {
        if (_LastProjectile)
        {
            // A spike still held in the hand is returned to the pool before the mole goes.
            Singleton<ObjectPool>.Instance.PoolObject(_LastProjectile.gameObject);
            _LastProjectile = null;
        }

        base.SelfDestroy();
    }
}
