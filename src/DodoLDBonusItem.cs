/*
 * Level-design marker for a bonus. RegisterItem hands the marker to its enclosing game block as a
 * feather spawner or a bonus spawner, and SpawnItem takes the matching prefab's instance from the
 * object pool by prefab name, puts it at the marker under the marker's parent and initialises it.
 * The random type resolves at spawn time to one of four bonuses weighted by the configured
 * chances. In the scene view each marker shows an icon for its type, plus a lock icon when
 * permanent.
 */
using UnityEngine;
using TELVOVIO.Engine;

public class DodoLDBonusItem : DodoLDItem
{
	/// <summary>
	/// Unity stores the chosen value by its underlying number, so reordering or inserting members
	/// changes what existing markers spawn.
	/// </summary>
	public enum BonusType
	{
		random,
		Speedy,
		TopGun,
		IndianaJones,
		Leonidas,
		Grenade,
		Watermelon,
		Jump
	}
	
	public BonusType _bonusType;
	public bool _Permanent;
	
	
	public override void RegisterItem()
	{		
		DodoGameBlock block = GetParentGameBlock(gameObject);
		if(block != null)
		{
			// Jump markers become feather spawners and every other type a bonus spawner; a marker
			// outside any block registers nowhere.
			if(_bonusType == BonusType.Jump)
			{
				block.RegisterFeatherSpawner(this);
			}
			else
			{
				block.RegisterBonusSpawner(this);
			}
		}
	}
	
	public override void SpawnItem()
	{
		GameObject itemToSpawn = null;
		switch (_bonusType)
		{
		case BonusType.random:
			
			// Weighted pick. Example: Indiana 1, Leonidas 1, Speedy 2, TopGun 1 give a total of 5;
			// a roll of 2.5 fails below 1 and below 2 but passes below 4, so Speedy; a roll of 4.5
			// falls through to TopGun, as does any roll when all chances are zero. Grenade,
			// Watermelon and Jump are never picked here.
			float subTotal = DodoGameManager.instance._GameParams._ItemParam._RandomBonusIndianaChance + DodoGameManager.instance._GameParams._ItemParam._RandomBonusLeonidasChance + DodoGameManager.instance._GameParams._ItemParam._RandomBonusSpeedyChance + DodoGameManager.instance._GameParams._ItemParam._RandomBonusTopGunChance;
			float result = Random.Range(0f, subTotal);
			
			if (result < DodoGameManager.instance._GameParams._ItemParam._RandomBonusIndianaChance)
				goto case BonusType.IndianaJones;
			if (result < DodoGameManager.instance._GameParams._ItemParam._RandomBonusIndianaChance + DodoGameManager.instance._GameParams._ItemParam._RandomBonusLeonidasChance)
				goto case BonusType.Leonidas;
			if (result < DodoGameManager.instance._GameParams._ItemParam._RandomBonusIndianaChance + DodoGameManager.instance._GameParams._ItemParam._RandomBonusLeonidasChance + DodoGameManager.instance._GameParams._ItemParam._RandomBonusSpeedyChance)
				goto case BonusType.Speedy;

			goto case BonusType.TopGun;
			
		case BonusType.Speedy:
			itemToSpawn = ObjectPool.Instance.GetObjectForType(DodoGameManager.instance._GameParams._ItemParam._SpeedyBonusPrefab.name);
			break;

		case BonusType.TopGun:
			itemToSpawn = ObjectPool.Instance.GetObjectForType(DodoGameManager.instance._GameParams._ItemParam._TopGunBonusPrefab.name);
			break;
			
		case BonusType.IndianaJones:
			itemToSpawn = ObjectPool.Instance.GetObjectForType(DodoGameManager.instance._GameParams._ItemParam._IndianaBonusPrefab.name);
			break;

		case BonusType.Leonidas:
			itemToSpawn = ObjectPool.Instance.GetObjectForType(DodoGameManager.instance._GameParams._ItemParam._LeonidasBonusPrefab.name);
			break;

		case BonusType.Grenade:
			itemToSpawn = ObjectPool.Instance.GetObjectForType(DodoGameManager.instance._GameParams._ItemParam._GrenadeBonusPrefab.name);
			break;

		case BonusType.Watermelon:
			itemToSpawn = ObjectPool.Instance.GetObjectForType(DodoGameManager.instance._GameParams._ItemParam._WatermelonBonusPrefab.name);
			break;
		case BonusType.Jump:
			itemToSpawn = ObjectPool.Instance.GetObjectForType(DodoGameManager.instance._GameParams._ItemParam._JumpBonusPrefab.name);
			break;
		}
		// Taking the marker's parent lets Init's upward search find the same block the marker
		// registered with.
		itemToSpawn.transform.position = this.transform.position;
		itemToSpawn.transform.parent = this.transform.parent;
		itemToSpawn.GetComponent<DodoPickableItem>().Init();		
	}
	
	/// <summary>
	/// Spawns the life prefab at the marker whatever _bonusType is set to.
	/// </summary>
	public void SpawnLife()
	{
		GameObject itemToSpawn = ObjectPool.Instance.GetObjectForType(DodoGameManager.instance._GameParams._ItemParam._LifePrefab.name);
		itemToSpawn.transform.position = this.transform.position;
		itemToSpawn.transform.parent = this.transform.parent;
		itemToSpawn.GetComponent<DodoPickableItem>().Init();		
	}
	
	void OnDrawGizmos()
	{
		string iconString = "pin.png";
		switch(_bonusType)
		{
		case BonusType.random:
			iconString = "item_random.png";
			break;
		case BonusType.Speedy:
			iconString = "item_speedy.png";
			break;
		case BonusType.TopGun:
			iconString = "item_topgun.png";
			break;
		case BonusType.IndianaJones:
			iconString = "item_indy.png";
			break;
		case BonusType.Leonidas:
			iconString = "item_leonidas.png";
			break;
		case BonusType.Grenade:
			iconString = "item_grenade.png";
			break;
		case BonusType.Watermelon:
			iconString = "item_watermelon.png";
			break;
		case BonusType.Jump:
			iconString = "item_jump.png";
			break;
		}
		
		// Gizmos.DrawIcon looks these names up in the project's Gizmos folder; unmatched values
		// keep the pin icon, and the lock is drawn over it at the same spot.
		Gizmos.DrawIcon(transform.position + Vector3.up*0.4f, iconString);
			
		if (_Permanent == true)
		{
			Gizmos.DrawIcon(transform.position + Vector3.up*0.4f, "item_lock.png");
		}
	}
	
	
}
