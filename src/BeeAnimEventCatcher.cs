using UnityEngine;

/**
 *  Catch animation events on prefabs
 **/

public class BeeAnimEventCatcher : MonoBehaviour
{
	/**
	 *  Callback : byte
	 **/
	public BeesBehaviour _BeeBvh;
	public TurnBeesBehaviour _TurnBeeBvh;
	/// <summary>
	/// Either reference may be unset; only the behaviours assigned on the prefab get the event
	/// forwarded.
	/// </summary>
	public void Byte() 
	{
		if(_BeeBvh != null)
			_BeeBvh.PlayByteSound();
		if(_TurnBeeBvh != null)
			_TurnBeeBvh.PlayByteSound();
	}
}
