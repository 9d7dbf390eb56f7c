/*
 * Holds one serializable settings record for a placed enemy: its name, index, position, rotation,
 * activation time, type and trigger, plus tuning values grouped by enemy kind. The constructor
 * sets only the kind, so every other field starts at its initializer or at zero or false. Fields
 * for kinds other than _Type are still stored but sit alongside unused.
 */
using System;

using UnityEngine;

/// <summary>
/// [Serializable] lets Unity serialize the public fields of this plain class when an instance is
/// held by a serialized object.
/// </summary>
[Serializable]
public class DodoEnemyInterface
{
    public string _sName;
    public int _iIndex;
    public Vector3 _vPosition;
    public float _fRotation;
    public float _fActivationTime;
    public DodoEnemyBehaviour.ActivationType _ActivationType;
    public int _selectedTriggerIndex;
    public bool _bDisplayWarning;
    /// <summary>
    /// Unity stores serialized enums as their integer values, so reordering these members would
    /// change which kind existing saved data refers to.
    /// </summary>
    public enum EnemyType{Hedgehog, Bees, Anteater, Tatou, Mole, TurnBees};
    public EnemyType _Type;

    public float _fTimeToReachDestination = 2.0f;

    //Hedgehog

    public int _ShootCount = 1;
    public float _FirstChargingTime;
    public float _ChargingTimeBetweenShots;
    public int _SpikeCount = 10;
    public int _SpikeSpeed = 4;
    public float _SpikeLifeTime = 4;
    public float _TimeToLeaveArea = 2.0f;
    public float _TimeToRelease;
    /// <summary>
    /// The default is Vector3.forward scaled by 3, which is (0, 0, 3).
    /// </summary>
    public Vector3 _vDisplacementVector = Vector3.forward * 3.0f;

    //Bees
    public float _fBeeSpeed = 3.0f;
    public float _fBeeTurnSpeed = 150.0f;
    public float _fDistanceBetweenBee = 1.5f;
    public float _fBeeAngleTolerance = 15f;
    public int _BeeCount = 4;
    public float _fBeeTimeBeforeEscape = 5.0f;
    public bool _TurnBeeClockwize;
    public bool _TurnBeeGoDown;

    //Turning Bees
    public float _TurnBeeRadius = 1.0f;
    public float _TurnBeeCircleFactor;
    public float _TurnBeeTimeBetweenBee;

    //Tatou
    public float _fTatouSpeed = 6.0f;
    public float _TatouDistanceBeforeStop = 10f;
    public bool _TatouStopAtDistance;

    //Anteater
    public AnteaterBehaviour.BehaviourType _AntBehaviourType;
    public AnteaterBehaviour.AntType _AntType;
    public int _AntShootNumber = 1;
    public float _AntAngleBetweenShoot = 1.0f;
    public float _AntBurstFrequency;
    public float _AntBurstCount;
    public float _AntRotationSpeed = 10.0f;
    public float _AntshootAnticipation = 1.0f;
    public float _AntTimeBetweenShoot = 1.0f;
    public bool _AntTurnClockwise = true;
    public float _AntSpeed = 2;
    public float _AntLifeTime = 2;
    public float _AntExplosionRange = 2;

    //Mole
    public int _MoleShootNumber = 1;
    public float _MoleShootFrequency = 1.0f;
    public float _MoleShootSpeed = 3;
    public float _MoleShootLifeTime = 3;
    public float _TimeBeforeShoot = 2f;

    /// <summary>
    /// Only _Type is assigned here; for example _BeeCount starts at 4 and _FirstChargingTime at 0
    /// whatever the kind.
    /// </summary>
    public DodoEnemyInterface(EnemyType p_Type)
    {
        _Type = p_Type;
    }
}
