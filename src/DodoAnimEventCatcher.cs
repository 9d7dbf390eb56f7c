using UnityEngine;

/**
 *  Catch the dodo's animation events on its animated child and forward them to the player
 **/

public class DodoAnimEventCatcher : MonoBehaviour
{
	public DodoGameplayBehaviour _Player;

	public void Dodo_DoJump()
	{
		_Player.DoJump();
	}

	/// <summary>
	/// The footstep has its own clip while the Sparta shield is on.
	/// </summary>
	public void Dodo_PlayRunSound_FS()
	{
		if(DodoGameManager.instance.SpartaBonusActivated)
			_Player._SoundBehaviour.RunSound_FS_Sparta.Play();
		else
			_Player._SoundBehaviour.RunSound_FS.Play();
	}

	public void Dodo_PlayRunSound_PA()
	{
		if(_Player._SoundBehaviour.NeedPakaSound())
			_Player._SoundBehaviour.RunSound_PA.Play();
	}

	public void Dodo_PlayRunSound_KA()
	{
		if(_Player._SoundBehaviour.NeedPakaSound())
			_Player._SoundBehaviour.RunSound_KA.Play();
	}

	public void Dodo_DisableFeather( int p_feather )
	{
		_Player._DodoFeather[p_feather].SetActive(false);
	}

	public void Dodo_PlayHitFX( int number )
	{
		_Player.PlayHitFx(number);
	}

	public void BeginCrawl()
	{
		_Player._bCrawl = true;
	}

	public void CheckLives()
	{
		_Player.CheckLives();
	}

	public void FirstCrawl()
	{
		_Player.FirstCrawl();
	}

	public void SecondCrawl()
	{
		_Player.SecondCrawl();
	}

	public void EndCrawl()
	{
		_Player.EndCrawl();
	}

	public void EndKillByCollisionHit()
	{
		_Player.EndKillByCollisionHit();
	}
}
