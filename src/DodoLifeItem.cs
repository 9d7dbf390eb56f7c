/*
 * Life pickup: adds one life and shows the HUD's life help unless the player is dead, and returns
 * itself to the pool either way.
 */
using UnityEngine;

public class DodoLifeItem : DodoPickableItem
{
	protected override void PickItem()
	{
		if (DodoGameManager.instance._Player.IsDead()  == false)
		{
			DodoGameManager.instance._Player.Life += 1;
			DodoGameManager.instance._HUD.DisplayLifeHelp();
		}
		DestroyBonus();
	}
}
