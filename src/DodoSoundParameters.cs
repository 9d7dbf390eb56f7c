using System;
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////////
// Class that contains all the sound settings.
public class DodoSoundParameters : ScriptableObject
{
	public Dodo_MusicParameters Music;
	public Dodo_DodoSoundParameters dodoSound;
	public Dodo_EnemySoundParameters EnemySound;
	
	public Dodo_HedgehogSoundParameters HedgehogSound;
	public Dodo_BeesSoundParameters BeeSound;
	public Dodo_AnteaterSoundParameters AnteaterSound;
	public Dodo_TatouSoundParameters TatouSound;
	public Dodo_MoleSoundParameters MoleSound;

	public Dodo_GemsSoundParameters GemsSound;
	public Dodo_ItemSoundParameters ItemSound;
}

/// <summary>
/// Serializable so each group shows as a foldout in the Inspector inside the asset.
/// </summary>
[System.Serializable] public class Dodo_MusicParameters
{
	public GameObject Music_Normal;
	public GameObject Music_Mexico_Percs;
	public GameObject Music_Mexico_Voice;
	public GameObject Countdown;

	/// <summary>
	/// Measured in seconds per transition.
	/// </summary>
	public float MusicTransitionTime = 0.2f;	// Duration of each music fade in/out transition.

	public float MusicTurnDownTime = 0.1f;		//Duration of fade in/out.
	/// <summary>
	/// 0.3 means the music drops to 30% of its volume, not by 30%.
	/// </summary>
	public float MusicTurnDownStrength = 0.3f;	// Percentage the music is lowered to.
}

[System.Serializable] public class Dodo_DodoSoundParameters
{
	public GameObject Dodo_Run_FS;
	public GameObject Dodo_Run_PA;
	public GameObject Dodo_Run_KA;
	public GameObject Dodo_Run_FS_Sparta;
	public GameObject Dodo_Boost;
	
	public GameObject Dodo_Jump;
	public GameObject Dodo_HitPaf;
	public GameObject Dodo_HitRoll;
	public GameObject Dodo_HitColl;
	public GameObject Dodo_HitInv;
	public GameObject Dodo_GameOver;
	public GameObject Dodo_SwallowItem;
	public GameObject Dodo_SimpleShot;
	public GameObject Dodo_SpreadShot;
	public GameObject Dodo_Whip;

	/// <summary>
	/// Min and Max bound the delay between run steps; keep Min at or below Max.
	/// </summary>
	public float RunFrequencyMin = 0.2f;	// Starting value for run frequency, the lowest the delay is between runs.
	public float RunFrequencyMax = 0.4f;	//Ending value for run frequency, the highest the delay is between runs.

	/// <summary>
	/// Both pauses are in seconds.
	/// </summary>
	public float RunPauseAfterBoost = 0.5f;	// Duration of the pause between run loops after getting a boost.
	public float RunPauseAfterHit = 0.2f;	//Duration of the pause between run loops after being hit.
}

[System.Serializable] public class Dodo_EnemySoundParameters
{
	public GameObject HitByPlayer;
}

[System.Serializable] public class Dodo_HedgehogSoundParameters
{
	public GameObject AttackCharge;
	public GameObject AttackExplode;

	public GameObject Run;
	public GameObject Walk;
	public GameObject AttackPike;
}

[System.Serializable] public class Dodo_BeesSoundParameters
{
	public GameObject AttackBites;
	public GameObject AttackDraw;
	public GameObject Idle;
	
}

[System.Serializable] public class Dodo_AnteaterSoundParameters
{
	public GameObject Missile;
	public GameObject Explode;
	public GameObject Projectile;
	public GameObject Attack;
	public GameObject Shoot;
}

[System.Serializable] public class Dodo_TatouSoundParameters
{
	public GameObject Roll;
	public GameObject Stunned;
}

[System.Serializable] public class Dodo_MoleSoundParameters
{
	public GameObject DigOut;
	public GameObject Hit;
	public GameObject Shoot;
}

[System.Serializable] public class Dodo_GemsSoundParameters
{
	public GameObject GemSound;
	public GameObject GoldGemSound;
}

[System.Serializable] public class Dodo_ItemSoundParameters
{
	public GameObject GetItemPlume;
	public GameObject MexicoHat_Get;
	public GameObject MexicoHat_Loop;
	public GameObject AdventureHat_Get;
	public GameObject AdventureHat_Loop;
	public GameObject PlaneHat_Get;
	public GameObject PlaneHat_Loop;
	public GameObject PlaneHat_End;
	public GameObject SpartaHat_Get;
}
