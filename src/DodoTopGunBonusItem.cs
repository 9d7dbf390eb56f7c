/*
 * Pickup that starts the game manager's TopGun bonus, then returns itself to the pool.
 */
using UnityEngine;

public class DodoTopGunBonusItem : DodoPickableItem
{
	protected override void PickItem()
	{
		DodoGameManager.instance.ActivateTopGunBonus();
		DestroyBonus();
	}
}
