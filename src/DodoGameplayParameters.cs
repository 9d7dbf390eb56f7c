/*
 * Holds gameplay tuning numbers, stored inline in DodoGameParameters._GameplayParam together with
 * the nested PlayableZoneParameters held in _PlayableZone. Most numeric fields use ObscuredInt or
 * ObscuredFloat, which convert implicitly to and from int and float, so callers read and assign
 * them like plain numbers. _DodoMoveDrag, _DifficultyIncreaseSpeedPourcent and
 * _TimeToBreakEggComboChain are plain floats with no such wrapping.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[Serializable]
public class DodoGameplayParameters
{
    public ObscuredInt _Life = 3;
    public ObscuredFloat _HitTime = 1.0f;
    public ObscuredFloat _OnGroundTime = 2.0f;
    public ObscuredFloat _HitCameraTime = 1.0f;

    public ObscuredFloat _DodoMoveForce = 100f;
    public ObscuredFloat _DodoJumpForce = 100f;
    public ObscuredFloat _DodoJumpMoveForce = 100f;

    /// <summary>
    /// DodoInGameTweaker can overwrite _DodoMoveFactor and _DodoMoveSmooth at runtime, as it can
    /// _LevelSpeed, _TouchSensibility and _DistanceDisplayFactor below.
    /// </summary>
    public ObscuredFloat _DodoMoveFactor = 0f;
    public ObscuredFloat _DodoJumpFactor = 0f;

    public ObscuredFloat _DodoMoveSmooth = 0f;
    public ObscuredFloat _DodoJumpSmooth = 0f;

    /// <summary>
    /// Range only turns the field into a 0 to 1 slider in the Inspector; values assigned from code
    /// are not clamped.
    /// </summary>
    [Range(0f, 1.0f)]
    public float _DodoMoveDrag = 0f;

    public Vector3 _Gravity;

    public ObscuredFloat _DistanceBeforeDying = -3.0f;
    public ObscuredFloat _LevelSpeed = 1f;
    public ObscuredFloat _LevelMaxSpeed = 1f;
    public ObscuredFloat _DistanceDisplayFactor = 1.0f;
    public ObscuredFloat _TouchSensibility = 30f;

    /// <summary>
    /// Like the drag field, this is limited to 0 to 100 in the Inspector only.
    /// </summary>
    [Range(0f, 100)]
    public float _DifficultyIncreaseSpeedPourcent;
    public ObscuredFloat _DistanceToIncreaseDifficulty = 50f;
    public ObscuredInt _DifficultyMax = 10;

    public ObscuredInt _MaxFeatherCount = 3;

    public ObscuredInt _PointPerEgg = 10;
    public float _TimeToBreakEggComboChain = 1f;

    public ObscuredInt _PointPerMeter = 1;
    public ObscuredInt _PointPerEnemyKilled = 1;

    public AnimationCurve _HitCameraCurve;

    public PlayableZoneParameters _PlayableZone;
}

[Serializable]
public class PlayableZoneParameters
{
    public ObscuredFloat topZLimit = 0.0f;
    public ObscuredFloat bottomZLimit = 0.0f;
    public ObscuredFloat width = 10.0f;
}
