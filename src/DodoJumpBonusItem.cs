/*
 * Feather pickup: plays the player's plume sound, unregisters from its block, adds one jump to the
 * player and returns itself to the pool.
 */
using UnityEngine;

public class DodoJumpBonusItem : DodoPickableItem
{
	protected override void PickItem()
	{
		DodoGameManager.instance._Player._SoundBehaviour.PlumeSound.Play();
		
		var parent = GetGameBlockParent(gameObject);
		if(parent != null)
		{
			parent.UnRegisterItem(gameObject);
		}
		
		_Player.AddJumpCount();
		DestroyBonus();
	}
	
	/// <summary>
	/// Replaces the base sparkle with the FeatherPick effect, placed and registered the same way.
	/// </summary>
	protected override void EmmitParticle()
	{
		GameObject particle = (Instantiate(DodoGameManager.instance._FxParams.FeatherPick) as GameObject);
		particle.transform.position = transform.position;
		particle.transform.parent = transform.parent;
		DodoGameManager.instance.RegisterFX(particle.GetComponent<ParticleSystem>());
	}
}
