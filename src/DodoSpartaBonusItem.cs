/*
 * Pickup that starts the game manager's Sparta bonus, then returns itself to the pool.
 */
using UnityEngine;

public class DodoSpartaBonusItem : DodoPickableItem
{
	// Use this for initialization
	void Start() {	}

	protected override void PickItem()
	{
		DodoGameManager.instance.ActivateSpartaBonus();
		DestroyBonus();
	}
}
