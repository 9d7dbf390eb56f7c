/*
 * Exploding ant. Touching the player or a block or kill collider runs AntDestroy, which here
 * spawns an explosion effect, plays the blast sound, hits the player only within _explosionRange
 * and pools the ant. Lifetime expiry in the base Update runs the same override, so timed-out red
 * ants explode too.
 */
using UnityEngine;
using TELVOVIO.Engine;

public class RedAntBehaviour : AntBehaviour {
	
	public GameObject ExplosionFX;
	

	protected override void OnStart ()
	{
		
	}
	
	protected override void OnInit()
	{
		DodoGameManager.instance._EnemySounds.RegisterRedAnt(transform);
	}
	protected override void OnUpdate ()
	{
		
	}
	
	void OnTriggerEnter (Collider p_Collider)
	{
		if(p_Collider.CompareTag("Player") && p_Collider.gameObject.GetComponent<DodoPlayerController>())
		{
			//Explode
			AntDestroy();
		}
		else if(p_Collider.CompareTag("DODO_COL_BLOCK") || p_Collider.CompareTag("DODO_COL_KILL"))
		{
			//destroy itself
			AntDestroy();
		}
	}

	protected override void AntDestroy(){
		
		GameObject fx = GameObject.Instantiate(ExplosionFX) as GameObject;
		fx.transform.position = this.transform.position;
		fx.transform.parent = this.transform.parent;

		DodoGameManager.instance._EnemySounds.AntEaterExplode.Play();
		
		//Make the player be killed
		if((DodoGameManager.instance._Player.transform.position - transform.position).magnitude < _explosionRange)//taille de l'explosion
		{
			DodoGameManager.instance._Player.PlayerGotHit(DodoGameplayBehaviour.DodoHitType.Explosion);
			
		}
		//Pool itself				
		Singleton<ObjectPool>.Instance.PoolObject(gameObject);
		DodoGameManager.instance._EnemySounds.UnRegisterRedAnt(transform);
	}
}
