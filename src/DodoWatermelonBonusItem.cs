/*
 * Pickup that starts the game manager's watermelon bonus, then returns itself to the pool.
 */
using UnityEngine;

public class DodoWatermelonBonusItem : DodoPickableItem
{
	protected override void PickItem()
	{
		DodoGameManager.instance.ActivateWatermelonBonus();
		DestroyBonus();
	}
}
