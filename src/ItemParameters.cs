/*
 * Holds item spawning and bonus settings, stored inline in DodoGameParameters._ItemParam: prefabs
 * to spawn, spacing between items, the duration, curves and strength of each bonus, bonus prefabs,
 * and the odds for the random bonus. Most numeric fields are ObscuredFloat or ObscuredInt, which
 * read and assign like float and int, while the four random-bonus chances are plain floats.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[Serializable]
public class ItemParameters
{
    public GameObject[] _ItemToSpawn;

    /// <summary>
    /// Both bounds default to 1, so in a new instance the minimum and maximum start out equal.
    /// </summary>
    public ObscuredFloat _fDistanceToNextItem_Min = 1f;
    public ObscuredFloat _fDistanceToNextItem_Max = 1f;

    public ObscuredFloat _SpeedBonusLevelEffect = 1f;
    public ObscuredFloat _SpeedBonusPlayerEffect = 1f;
    public ObscuredFloat _SpeedBonusDuration;
    public ObscuredFloat _SpeedBonusTransitionDuration;
    public ObscuredFloat _SpeedBonusTransitionPower;
    public ObscuredFloat _SpeedBonusTopGunTransitionPower;

    public ObscuredFloat _TopGunBonusDuration = 5f;
    public ObscuredFloat _TopGunAltitude = 1f;
    public ObscuredFloat _TopGunSpeed = 1f;

    public ObscuredFloat _TopGunTakeOffDuration = 1;
    public ObscuredFloat _TopGunLandingDuration = 1;

    public AnimationCurve _TopGunSpeedCurve;
    public AnimationCurve _TopGunTakeOffCurve;
    public AnimationCurve _TopGunLandingCurve;

    public AnimationCurve _HatFlickAnimation;

    public ObscuredFloat _IndianaBonusRange = 10;
    /// <summary>
    /// This is an ObscuredInt, unlike the float fields around it, so it holds only whole numbers.
    /// </summary>
    public ObscuredInt _IndianaBonusMultiplier = 2;
    public ObscuredFloat _IndianaBonusDuration = 5f;

    public ObscuredFloat _LeonidasBonusDuration = 5f;

    public GameObject _EggPrefab;
    public AnimationCurve _EggTransitionCurve;
    public ObscuredFloat _EggTransitionTime;

    public GameObject _LifePrefab;
    public GameObject _RandomBonusPrefab;

    public GameObject _SpeedyBonusPrefab;
    public GameObject _TopGunBonusPrefab;
    public GameObject _IndianaBonusPrefab;
    public GameObject _LeonidasBonusPrefab;
    public GameObject _GrenadeBonusPrefab;
    public GameObject _WatermelonBonusPrefab;
    public GameObject _JumpBonusPrefab;

    public GameObject _ItemParticle;
    /// <summary>
    /// ShootParameters is stored inline here, like the other fields.
    /// </summary>
    public ShootParameters _shoot;

    public float _RandomBonusIndianaChance;

    public float _RandomBonusLeonidasChance;
    public float _RandomBonusSpeedyChance;
    public float _RandomBonusTopGunChance;
}
