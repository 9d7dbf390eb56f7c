/*
 * Picking up this item turns on the boost bonus, then calls DestroyBonus.
 */
using UnityEngine;

public class DodoBoostBonusItem : DodoPickableItem
{
	protected override void PickItem()
    {
		DodoGameManager.instance.ActivateBoostBonus();
		DestroyBonus();
	}
}
