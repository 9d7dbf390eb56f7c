/*
 * Sets its type to SlowMo on Start; picking it starts the game manager's boost bonus and returns
 * it to the pool.
 */
using UnityEngine;

public class DodoSlowMoBonusItem : DodoPickableItem
{
	void Start()
	{
		_Type = BonusType.SlowMo;
	}

	protected override void PickItem()
	{
		DodoGameManager.instance.ActivateBoostBonus();
		DestroyBonus();
	}
}
