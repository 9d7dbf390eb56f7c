/*
 * Holds tuning data for shooting, warning signs, wave spacing and scene references, as plain
 * public fields with no logic. Numeric values use the anti-cheat obscured types, which are
 * assigned directly from the plain literals given as defaults. The three [Serializable] groups can
 * be nested in other assets, while DodoReferenceParameters is itself a ScriptableObject asset of
 * prefab references.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes; 

////////////////////////////////////////////////////////////////////////////////////
// Shoot parameters configuration.
[Serializable] 
public class ShootParameters
{
    public GameObject _bulletGrenadePrefab;
    public GameObject _bulletWatermelonPrefab;
    public ObscuredFloat _bulletDuration = 10.0f;
    public ObscuredFloat _bulletGrenadeShootInterval = 1.0f;
    public ObscuredFloat _bulletWatermelonShootInterval = 1.0f;
    public ObscuredFloat _bulletComboShootInterval = 1.0f;
    public ObscuredFloat _bulletGrenadeSpeed = 1.0f;
    public ObscuredFloat _bulletGrenadeLifeTime = 1.0f;
    /// <summary>
    /// An integer count, unlike the float intervals, speeds and lifetimes around it.
    /// </summary>
    public ObscuredInt _bulletWatermelonShootCount = 5;
    public ObscuredFloat _bulletWatermelonSpreadAngle = 90.0f;
    public ObscuredFloat _bulletWatermelonSpeed = 1.0f;
    public ObscuredFloat _bulletWatermelonLifeTime = 1.0f;
}

////////////////////////////////////////////////////////////////////////////////////
// GUI parameters configuration.
[Serializable] 
public class GUIParameters
{
    public GameObject _WarningSignPrefab;
    public ObscuredInt _WarningSignCount = 10;
}

////////////////////////////////////////////////////////////////////////////////////
// Waves parameters configuration.
[Serializable] 
public class DodoWaveParameters
{
    public GameObject _BeginBlock;
    /// <summary>
    /// Lower bound paired with _fDistanceToNextWave_Max; the defaults give a range of 10 to 15.
    /// </summary>
    public ObscuredFloat _fDistanceToNextWave_Min = 10;
    public ObscuredFloat _fDistanceToNextWave_Max = 15;
}

////////////////////////////////////////////////////////////////////////////////////
// References configuration.
public class DodoReferenceParameters : ScriptableObject
{
	/// <summary>
	/// Prefab references only; nothing here creates or checks them.
	/// </summary>
	public GameObject _GameManager; 
	public GameObject _EnemyManager;
	public GameObject _BonusManager;

	public GameObject _DefaultWave;

	public GameObject _DefaultBlock;
	public GameObject _DefaultArenaBlock;
	
	public GameObject _DefaultEggGroup;
}
