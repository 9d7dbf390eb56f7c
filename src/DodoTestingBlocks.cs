using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawn one of each of the all game's blocks in a sequence.
/// </summary>
public class DodoTestingBlocks : MonoBehaviour
{
	public List<DodoGameBlock> m_allblockPrefabs;

	/// <summary>
	/// Chains blocks so each one's entry point lands exactly on the previous block's exit point.
	/// </summary>
	private void Start()
	{
		DodoGameBlock lastBlock = null;
		foreach( DodoGameBlock blockPrefab in m_allblockPrefabs )
		{
			DodoGameBlock spawn = (DodoGameBlock)Instantiate( blockPrefab );
			spawn.transform.parent = transform;
			
			Vector3 spawnPos = Vector3.zero;
			if( lastBlock  != null )
			{
				// Exit offset is added to the world position, so it is treated as unrotated and
				// unscaled.
				spawnPos = lastBlock.transform.position + lastBlock._ExitPosition;
			}
			// Subtracting the entry offset aligns the entry with the target; the first block's
			// entry sits on the origin.
			spawnPos -= spawn._EntryPosition;
				
			spawn.transform.position = spawnPos;
			lastBlock = spawn;
		}
	}
}
