/*
 * Level-design group that spawns a set of eggs from saved descriptors. SpawnEggs takes one pooled
 * egg per descriptor, places it at the group's position plus the descriptor's offset, parents it
 * to the group, sets its gold flag and calls Init, which moves it under the enclosing game block
 * when there is one.
 */
using UnityEngine;
using System.Collections.Generic;
using TELVOVIO.Engine;

public class DodoLDEggGroup : MonoBehaviour
{
	/// <summary>
	/// Serializable so Unity saves the descriptor list with the component; Location is an offset
	/// added to the group's world position without applying its rotation.
	/// </summary>
	[System.Serializable]
	public class DodoLDEggItemDescriptor
	{
		public Vector3 Location;
		public bool GoldenEgg;
		
		public DodoLDEggItemDescriptor(Vector3 position, bool golden)
		{
			Location = position;
			GoldenEgg = golden;
		}
		
	};

	public bool _bEditMode = false;
	public int _iEggIndex = 0;	// editor only
	public bool _bGroupInTrunk = false;	// editor only. record the group is in trunk or not
	
	public List<DodoLDEggGroup.DodoLDEggItemDescriptor> _EggDescriptors = new List<DodoLDEggItemDescriptor>();
	
	public List<DodoLDEggItem> _EggGameObjects = new List<DodoLDEggItem>();
	
	
	public void SpawnEggs()
	{
		string itemPool = DodoGameManager.instance._GameParams._ItemParam._EggPrefab.name;
		foreach (var egg_item_description in _EggDescriptors)
		{
			GameObject itemToSpawn = ObjectPool.Instance.GetObjectForType(itemPool);
			itemToSpawn.transform.position = base.transform.position + egg_item_description.Location;
			itemToSpawn.transform.parent = base.transform;
			DodoEggItem egg = itemToSpawn.GetComponent<DodoEggItem>();
			// Set before Init so OnInit's ChangeState(true) shows the right render from the start.
			egg._GoldEgg = egg_item_description.GoldenEgg;
			egg.Init();
		}
	}
}
