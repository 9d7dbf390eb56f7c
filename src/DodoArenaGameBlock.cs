/*
 * A block crossed in three phases. First, progression runs from the entry point to a pause point
 * while the main camera backs off along its forward axis, following a curve. Then a wave is
 * spawned and the block waits out the wave's duration. Finally, progression runs from the pause
 * point to the exit with the curve read backwards. UpdateProgression adds distance and switches
 * phases, while UpdateBlock drives the camera and the pause timer.
 */
using UnityEngine;

public class DodoArenaGameBlock : DodoGameBlock {

	private DisplacementState _State;
	
	private float _fTimeEllapsed;
	private float _fWaveDuration;

	public float _fCameraOffset;
	public AnimationCurve _CameraCurve;
	public Vector3 _PausePosition;
	/// <summary>
	/// Camera position captured on each InitBlock; every camera offset in this class is measured
	/// from it.
	/// </summary>
	private Vector3 _CameraInitialPos;

	
	protected override void InitBlock () {
		base.InitBlock ();
		_State = DisplacementState.Phase1;
		_fTimeEllapsed = 0;

		_CameraInitialPos = Camera.main.transform.localPosition;
	}

	public override void InitWave ()
	{
        // When no wave or no DodoEnemyWave is attached, the duration from the previous wave is
        // kept.
        if(_ActiveWave != null && _ActiveWave.GetComponent<DodoEnemyWave>() != null) {
            _fWaveDuration = _ActiveWave.GetComponent<DodoEnemyWave>()._WaveDuration;

        }
    }

	protected override void UpdateBlock () {

        if (_BlockManager == null || _BlockManager.CurrentBlock != this) return;

        if (_State == DisplacementState.Phase1)
        {
            DodoGameManager.instance.DeactivateBoostBonus();

            // The curve input is the share of the first leg already covered: a 20-unit leg with 10
            // units of progression reads the curve at 0.5, and that value times _fCameraOffset
            // pulls the camera back along -forward.
            float fCameraDisplacement = _CameraCurve.Evaluate(_fProgression / (_PausePosition - _EntryPosition).magnitude);
            Camera.main.transform.localPosition = _CameraInitialPos - Camera.main.transform.forward * fCameraDisplacement * _fCameraOffset;

        }
        else if (_State == DisplacementState.Pause)
        {
            bool isFinished = false;

            // A zero duration ends the pause on the next update.
            if (_fWaveDuration != 0)
            {
                _fTimeEllapsed += Time.deltaTime;
                if (_fTimeEllapsed > _fWaveDuration)
                {
                    isFinished = true;
                }
            }
            else isFinished = true;

            if (isFinished)
            {
                _State = DisplacementState.Phase2;
                // Progression restarts at zero so the second leg is measured from the pause point.
                _fProgression = 0;
            }
        }
        else if (_State == DisplacementState.Phase2)
        {
            // Reading 1 minus the fraction replays the first leg's curve in reverse over the
            // second leg.
            float fCameraDisplacement = _CameraCurve.Evaluate(1 - (_fProgression / (_ExitPosition - _PausePosition).magnitude));
            Camera.main.transform.localPosition = _CameraInitialPos - Camera.main.transform.forward * fCameraDisplacement * _fCameraOffset;
        }
    }

	public override void UpdateProgression (Vector3 p_vDisplacement)
	{
		if(_State == DisplacementState.Phase1) {
			_fProgression += p_vDisplacement.magnitude;
			
			if(_fProgression > (_PausePosition-_EntryPosition).magnitude) {
				_State = DisplacementState.Pause;
				_BlockManager.SpawnWave();
			}
		}else if(_State == DisplacementState.Phase2) {

			_fProgression += p_vDisplacement.magnitude;
			
			if(_fProgression > (_ExitPosition-_PausePosition).magnitude) {
				// Passes the overshoot on: a 30-unit leg with 32 units of progression hands 2
				// units to the next block.
				_BlockManager.PassToNextBlock(_fProgression-(_ExitPosition-_PausePosition).magnitude);
			}
		}
	}
	
	public override Vector3 GetBlockDirection () {
		switch(_State) {
			case DisplacementState.Phase1:
				return (_PausePosition-_EntryPosition).normalized;
			case DisplacementState.Phase2:
				return (_ExitPosition-_PausePosition).normalized;
			default:
				return Vector3.zero;
		}
	}
	
	public override void OnDrawGizmos () {
		base.OnDrawGizmos ();
		
		Gizmos.color = Color.black;
		Gizmos.DrawLine(transform.position+_EntryPosition, transform.position+_PausePosition);
		Gizmos.DrawLine(transform.position+_PausePosition , transform.position+_ExitPosition);
	}
	
	private enum DisplacementState {
		Phase1,
		Pause,
		Phase2
	}
}
