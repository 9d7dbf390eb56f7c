/*
 * A straight block from entry to exit: displacement magnitudes add up in _fProgression, and once
 * they pass the block length the overshoot is handed to the block manager's PassToNextBlock.
 */
using UnityEngine;

public class DodoClassicGameBlock : DodoGameBlock {

    public override void UpdateProgression (Vector3 p_vDisplacement)
	{
        if (_BlockManager == null) return;

        _fProgression += p_vDisplacement.magnitude;
		
		// _vDirection is the entry-to-exit vector cached in the base class's Start.
		if(_fProgression > _vDirection.magnitude)  {
			_BlockManager.PassToNextBlock(_fProgression-_vDirection.magnitude);
		}
	}

	public override Vector3 GetBlockDirection ()
	{
		return (_ExitPosition-_EntryPosition).normalized;
	}

    public override void OnDrawGizmos ()
	{
		base.OnDrawGizmos ();

		Gizmos.color = Color.black;
		Gizmos.DrawLine(transform.position+_EntryPosition, transform.position+_ExitPosition);

		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(transform.position+_EntryPosition, new Vector3(10,20,0));
	}

}
