/*
 * Ant that hits the player on contact. Touching a player that has a DodoPlayerController reports a
 * hit and pools the ant, while block or kill colliders just pool it. It stays registered with the
 * enemy sounds from each InitValue until it is pooled.
 */
using UnityEngine;

public class BlackAntBehaviour : AntBehaviour {



	protected override void OnStart ()
	{
		
	}

	protected override void OnInit()
	{
		DodoGameManager.instance._EnemySounds.RegisterBlackAnt(transform);
	}
	protected override void OnUpdate ()
	{

	}
	
	void OnTriggerEnter (Collider p_Collider)
	{
		if(p_Collider.CompareTag("Player") && p_Collider.gameObject.GetComponent<DodoPlayerController>())
		{
			//Make the player be killed
			p_Collider.gameObject.GetComponent<DodoGameplayBehaviour>().PlayerGotHit();
			//destroy itself
			AntDestroy();
		}
		else if(p_Collider.CompareTag("DODO_COL_BLOCK") || p_Collider.CompareTag("DODO_COL_KILL"))
		{
			//destroy itself
			AntDestroy();
		}
	}
	
	protected override void AntDestroy(){
		base.AntDestroy();
		DodoGameManager.instance._EnemySounds.UnRegisterBlackAnt(transform);
	}
}
