/*
 * Single egg marker that hides its child objects whenever it is enabled and, on SpawnItem, takes a
 * pooled egg and gives it the marker's position, rotation, parent and gold flag. It reads the egg
 * prefab from its own _GameParam rather than the game manager's.
 */
using UnityEngine;
using TELVOVIO.Engine;

public class DodoLDEggItem : DodoLDItem
{
	public DodoGameParameters _GameParam;
	public int groupIndex = 0;
	public bool GoldenEgg;
	
	void OnEnable()
	{
		//Hide all rewards
		for(int i = 0; i < this.gameObject.transform.childCount; i++)
		{
			this.gameObject.transform.GetChild(i).gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Left empty, so this marker registers with no game block.
	/// </summary>
	public override void RegisterItem()
	{
	}
	
	public override void SpawnItem()
	{
		GameObject itemToSpawn = ObjectPool.Instance.GetObjectForType(_GameParam._ItemParam._EggPrefab.name);	
		itemToSpawn.transform.position = base.transform.position;
		itemToSpawn.transform.rotation = base.transform.rotation;
		itemToSpawn.transform.parent = base.transform.parent;
		DodoEggItem egg = itemToSpawn.GetComponent<DodoEggItem>();
		egg._GoldEgg = GoldenEgg;
		egg.Init();
	}
}
