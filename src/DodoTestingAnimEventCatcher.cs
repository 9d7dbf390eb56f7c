/*
 * Every public method here has an empty body, so any call to it, such as from an animation event
 * naming it, does nothing.
 */
using UnityEngine;

public class DodoTestingAnimEventCatcher : MonoBehaviour {

	public void Dodo_DoJump()
	{
	}

	public void Dodo_PlayRunSound_FS()
	{
	}

	public void Dodo_PlayRunSound_PA()
	{
	}

	public void Dodo_PlayRunSound_KA()
	{
	}

	public void Dodo_DisableFeather( int p_feather )
	{
	}

	public void Dodo_PlayHitFX( int number )
	{
	}

	public void BeginCrawl()
	{
	}
	
	public void CheckLives()
	{
	}
}
