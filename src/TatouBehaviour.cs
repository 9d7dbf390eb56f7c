/*
 * A rolling enemy that moves along its facing, speeding up along a curve and then slowing to a
 * stop. In Chase it switches to Deceleration once the player is behind it or, when _StopAtDistance
 * is set, once it has rolled past a precomputed distance. Deceleration lowers speed linearly to
 * zero; Stop then parents it to the block manager and moves its sound from the rolling set to the
 * stunned set. Each frame runs UpdateSpeed, UpdateMove and UpdateState in that order, only in the
 * InGame and GameOver states, and hitting a blocking or killing collider stops it at once.
 */
using UnityEngine;
using DoDo.Utility;
using System;
using TELVOVIO.Engine;

public class TatouBehaviour : DodoEnemyBehaviour {
	
	private GameObject _Target;
	private TatouState _State;
	private float _fCurrentSpeed;
	private float _fMaxSpeed;
	
	private float _DistanceBeforeDeceleration;
	/// <summary>
	/// Distance rolled since InitValue, compared against _DistanceBeforeDeceleration.
	/// </summary>
	private float _Distance;
	private float _DistanceDecel;
    private float _fEllapsedTime;
    private Vector3 _InitialPos;
    [NonSerialized]
	public float _fSpeed = 1.0f;
	[NonSerialized]
	public float _fTurnSpeed = 1.0f;
	
	[NonSerialized]
	public float _fAngleTolerance;
	
	[NonSerialized]
	public bool _StopAtDistance;
	[NonSerialized]
	public float _DistanceBeforeStop = 1;
	
	// Use this for initialization
	protected override void OnStart () {

	}
	
	public override void InitValue() {
		_Target = DodoGameManager.instance._Player.gameObject;
		_Render.transform.localScale = new Vector3(_Params._TatouParam._fScaleFactor, _Params._TatouParam._fScaleFactor, _Params._TatouParam._fScaleFactor);
		_iLife = _Params._TatouParam._iLife;
		
		_State = TatouState.Chase;
		_fCurrentSpeed = 0;
		_fEllapsedTime = 0;
		_Distance = 0;
		
		if(_StopAtDistance)
			_DistanceBeforeDeceleration = _DistanceBeforeStop-Mathf.Pow(_fSpeed, 2)/(2 * (_fSpeed/_Params._TatouParam._DecelerationTime));
        _InitialPos = transform.position;
	}
	
	// Update is called once per frame
	protected override void OnUpdateEnemy () {

		if( !_bIsActivated ) return;


        //Pour le moment, on est obligés d'appliquer ce rescale en update car la gestion des uvs dans le mesh...

		Vector3 currentscale = _Render.transform.localScale;
		
		if(currentscale.x != _Params._TatouParam._fScaleFactor) {
			_Render.transform.localScale = new Vector3(_Params._TatouParam._fScaleFactor, _Params._TatouParam._fScaleFactor, _Params._TatouParam._fScaleFactor);
		}
		
		if(DodoGameManager.instance.State == DodoGameManager.GameState.InGame
		   || DodoGameManager.instance.State == DodoGameManager.GameState.GameOver)
		{
			UpdateSpeed();
			UpdateMove();
			UpdateState();
			
		}


		if( this.transform.position.z < -15 ) {
			SelfDestroy();
		}
	}
	
	private void UpdateState() {
		if(_State==TatouState.Chase && (HasOvertakeTheTarget() || HasOvertakeDistance())) {
			SetStateDeceleration();
		} else if(_State==TatouState.Deceleration && _fCurrentSpeed <= 0) {
			SetStateStop();
		}
	}

	private void SetStateDeceleration() {
		_Animator.SetTrigger("Stop");
		// The current speed is kept so braking is linear from it.
		_fMaxSpeed = _fCurrentSpeed;
		_fEllapsedTime = 0;
		_State = TatouState.Deceleration;
		DisplayWarning = false;
	}
	
	private void SetStateStop() {
        _Animator.SetTrigger("Stop");
		_State = TatouState.Stop;
		transform.parent = DodoGameBlockManager.instance.transform;
		DisplayWarning = false;
		
		DodoGameManager.instance._EnemySounds.UnRegisterRollingTatou(this.transform);
		DodoGameManager.instance._EnemySounds.RegisterStunnedTatou(this.transform);
	}
	
	private void UpdateSpeed() {
		if(_State == TatouState.Chase) {
			// Time advances once a frame, scaled by SpeedRatio, until _AccelerationTime.
			if(_fEllapsedTime < _Params._TatouParam._AccelerationTime)
				_fEllapsedTime+=Time.deltaTime*DodoGameBlockManager.instance.SpeedRatio;
			
			// Once the elapsed time reaches _AccelerationTime, the curve is held at or just past
			// its end.
			_fCurrentSpeed = _fSpeed*_Params._TatouParam._AccelerationCurve.Evaluate(_fEllapsedTime/_Params._TatouParam._AccelerationTime);
		} else if(_State == TatouState.Deceleration) {		
			// Subtracts the peak speed divided by _DecelerationTime per scaled second, so speed
			// reaches zero after _DecelerationTime units of scaled time.
			_fCurrentSpeed -= _fMaxSpeed/_Params._TatouParam._DecelerationTime * Time.deltaTime*DodoGameBlockManager.instance.SpeedRatio;

		}
	}
	
	private void UpdateMove() {
		
		if( _State == TatouState.Stop ) {

			return;
		}
				
		Vector3 delta = transform.forward*_fCurrentSpeed*_Params._TatouParam._fSpeedFactor * Time.deltaTime;
		_Distance+= delta.magnitude;

		if(HasOvertakeDistance())
			_DistanceDecel+=delta.magnitude;
		
		transform.position += delta;
		
	}
	
	private bool HasOvertakeTheTarget() {
		// Only used when not stopping at a distance; HasOvertakeDistance covers the other mode.
		if(_StopAtDistance) return false;
		Vector3 direction = (_Target.transform.position-transform.position);
		// An angle above 90 degrees between the facing and the player means the player is behind
		// it.
		float angle = Vector3.Angle(transform.forward, direction);
		if(angle > 90) {
			return true;
		}
		return false;
	}
	
	private bool HasOvertakeDistance() {
		if(!_StopAtDistance) return false;
		if(_Distance > _DistanceBeforeDeceleration)
			return true;
		return false;
	}
	
	protected override void ActivateElement () {
		base.ActivateElement ();

		_bIsActivated = true;
		transform.parent = DodoGameBlockManager.instance.transform;
		
		DodoGameManager.instance._EnemySounds.RegisterRollingTatou(this.transform);
	}
	
	
	protected override void OnTriggerEnter(Collider p_Collider) {
		// Triggers are ignored while the enemy is not visible.
		if (!IsVisible()) return;
	
		if(p_Collider.CompareTag("DODO_COL_BLOCK") || p_Collider.CompareTag("DODO_COL_KILL")) {
            SetStateStop();
        }

        base.OnTriggerEnter(p_Collider);
    }
	
	public override void SelfDestroy() {
        base.SelfDestroy();
        DodoGameManager.instance._EnemySounds.UnRegisterRollingTatou(this.transform);
        DodoGameManager.instance._EnemySounds.UnRegisterStunnedTatou(this.transform);
    }

    void OnDrawGizmos() {
        Gizmos.DrawIcon(this.transform.position, "tatouIcon.png");
        Gizmos.color = Color.red;
        // Draws the stop distance from the start position along the facing.
        Gizmos.DrawLine(_InitialPos, _InitialPos + transform.forward * this._DistanceBeforeStop);
    }

	private enum TatouState {
		Chase,
		Deceleration,
		Stop
	}
}
