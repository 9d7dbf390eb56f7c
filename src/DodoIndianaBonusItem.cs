/*
 * Pickup that starts the game manager's Indiana bonus, then returns itself to the pool.
 */
using UnityEngine;

public class DodoIndianaBonusItem : DodoPickableItem
{
	protected override void PickItem()
	{
		DodoGameManager.instance.ActivateIndianaBonus();
		DestroyBonus();
	}
}
