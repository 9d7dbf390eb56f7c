using TELVOVIO.Engine;
using UnityEngine;

/*
* Used to make a sound for hedgehog's spike attack
*/
public class DodoProjectileFolder : DodoGameScript {
	public SoundElement	_ProjectileSound;

	/// <summary>
	/// Destroys the folder once only the sound child remains, or nothing at all if there is no
	/// sound, meaning every spike is gone.
	/// </summary>
	private void Update(){
		if((_ProjectileSound == null && transform.childCount == 0)
		   || (_ProjectileSound != null && transform.childCount == 1)){
			Destroy(gameObject);
		}
	}
}
