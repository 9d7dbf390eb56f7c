/*
 * Forwards the LaunchProjectile animation event to the mole's ActivateProjectile.
 */
using UnityEngine;

public class MoleAnimEventCatcher : MonoBehaviour {
	
	public MoleBehaviour _MoleBvh;
	
	public void LaunchProjectile() {
		_MoleBvh.ActivateProjectile();
	}
}
