/*
 * Pickup that rolls 0 to 100 and starts one of four bonuses in equal 25-point bands: boost below
 * 25, Indiana below 50, TopGun below 75, and Sparta otherwise, e.g. 60 gives TopGun; then returns
 * itself to the pool.
 */
using UnityEngine;

public class DodoRandomBonusItem : DodoPickableItem
{
	// Use this for initialization
	void Start ()
	{
	
	}

	protected override void PickItem()
	{

		float result = Random.Range(0f, 100f);

		if(result < 25f)
		{
			DodoGameManager.instance.ActivateBoostBonus();
		}
		else if (result < 50f)
		{
			DodoGameManager.instance.ActivateIndianaBonus();
		}
		else if (result < 75f)
		{
			DodoGameManager.instance.ActivateTopGunBonus();
		}
		else
		{
			DodoGameManager.instance.ActivateSpartaBonus();
		}
		
		DestroyBonus();
	}
}
