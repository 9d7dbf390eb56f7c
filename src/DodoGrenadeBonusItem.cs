/*
 * Pickup that starts the game manager's grenade bonus, then returns itself to the pool.
 */
using UnityEngine;

public class DodoGrenadeBonusItem : DodoPickableItem
{
	protected override void PickItem()
	{
		DodoGameManager.instance.ActivateGrenadeBonus();
		DestroyBonus();
	}
}
