/*
 * Holds enemy settings in one ScriptableObject asset: enemy prefabs, one tuning object per enemy
 * kind and one set of default values per kind. The tuning classes all derive from EnemyParameters,
 * so life, speed factor and scale factor are common to them, and DodoInGameTweaker's speed and
 * scale handlers can take any of them through that base type. The default classes stand alone and
 * hold only fields with initializers. Every nested class is [Serializable], so Unity stores it
 * inline inside the asset. Field initializers apply only when Unity creates a fresh instance; a
 * value already saved in the asset overrides them.
 */
using System;
using UnityEngine;


public class DodoEnemyParameters : ScriptableObject
{
    /// <summary>
    /// Base of the five per-enemy tuning classes. _fSpeedFactor and _fScaleFactor are the fields
    /// DodoInGameTweaker edits through a reference of this type, so edits land in the asset's own
    /// object.
    /// </summary>
    [Serializable]
    public class EnemyParameters
    {
        public int _iLife;
        public float _fSpeedFactor;
        public float _fScaleFactor;
    }

    /// <summary>
    /// Adds an entry curve, a leaving curve and a projectile prefab to the common life, speed and
    /// scale fields.
    /// </summary>
    [Serializable]
    public class DodoHedgehogParameters : EnemyParameters
    {
        /// <summary>
        /// Animation curve used to evaluate the hedgehong Entry Speed transition.
        /// </summary>
        public AnimationCurve _fEntrySpeedVariation;

        /// <summary>
        /// Animation curve used to evaluate the hedgehong Leaving Speed transition.
        /// </summary>
        public AnimationCurve _fLeavingSpeedVariation;

        public GameObject _ProjectilePrefab;
    }

    [Serializable]
    public class DodoBeesParameters : EnemyParameters
    {
        /// <summary>
        /// Defaults to 1.0 in a new instance; a value saved in the asset takes precedence.
        /// </summary>
        public float _DistanceToAttack = 1.0f;
    }

    /// <summary>
    /// Each curve sits beside a time of its own: _AccelerationCurve with _AccelerationTime and
    /// _DecelerationCurve with _DecelerationTime, and both times start at 2.
    /// </summary>
    [Serializable]
    public class DodoTatouParameters : EnemyParameters
    {
        public AnimationCurve _AccelerationCurve;
        public AnimationCurve _DecelerationCurve;
        public float _AccelerationTime = 2.0f;
        public float _DecelerationTime = 2.0f;
    }

    [Serializable]
    public class DodoAnteaterParameters : EnemyParameters
    {
        public GameObject _BlackAntPrefab;
        public GameObject _RedAntPrefab;
    }

    [Serializable]
    public class DodoMoleParameters : EnemyParameters
    {
        public GameObject _ProjectilePrefab;
    }

    /// <summary>
    /// The default classes do not derive from EnemyParameters, so none of them can be handed to the
    /// tweaker's speed or scale handlers.
    /// </summary>
    [Serializable]
    public class DodoDefaultHedgehogParameters
    {
        public float _DefaultFirstChargingTime;
        public float _DefaultChargingTimeBetweenShots;
        public float _DefaultTimeToRelease;
        public int _DefaultShootCount = 1;
        public int _DefaultSpikeCount = 10;
        public int _DefaultSpikeSpeed = 4;
        public float _DefaultSpikeLifeTime = 4f;
        public float _DefaultTimeToReachDestination = 2f;
        public float _DefaultTimeToLeaveArea = 2f;
        /// <summary>
        /// Vector3.forward*3 evaluates to (0, 0, 3).
        /// </summary>
        public Vector3 _DefaultDisplacementVector = Vector3.forward*3;
    }

    [Serializable]
    public class DodoDefaultBeesParameters
    {
        public bool _DefaultTurnBeeClockwize;
        public bool _DefaultTurnBeeGoDown;
        public float _DefaultBeeSpeed = 3f;
        public float _DefaultBeeTurnSpeed = 150f;
        public float _DefaultDistanceBetweenBee = 1.5f;
        public float _DefaultBeeAngleTolerance = 15f;
        public int _DefaultBeeCount = 4;
        public float _DefaultBeeTimeBeforeEscape = 5.0f;
        public float _DefaultTurnBeeRadius = 2f;
        public float _DefaultTurnBeeCircleFactor = .5f;
        /// <summary>
        /// 3E-1f is 0.3.
        /// </summary>
        public float _DefaultTurnBeeTimeBetweenBee = 3E-1f;
    }

    [Serializable]
    public class DodoDefaultTatouParameters
    {
        public bool _DefaultTatouStopAtDistance;
        public float _DefaultTatouSpeed = 6;
        public float _DefaultTatouDistanceBeforeStop = 10f;
    }

    [Serializable]
    public class DodoDefaultAnteaterParameters
    {
        /// <summary>
        /// Both enum types are nested in AnteaterBehaviour; if a field is never set, it holds the
        /// enum value that equals zero.
        /// </summary>
        public AnteaterBehaviour.BehaviourType _DefaultBehaviourType;
        public AnteaterBehaviour.AntType _DefaultAntType;
        public float _DefaultBurstFrequency;
        public int _DefaultShootNumber = 1;
        public float _DefaultAngleBetweenShoot = 1f;
        public float _DefaultRotationSpeed = 10;
        public float _DefaultShootAnticipation = 1f;
        public float _DefaultTimeBetweenShoot = 1f;
        public float _DefaultBurstCount = 1;
        public float _DefaultAntSpeed = 2;
        public float _DefaultAntLifeTime = 2f;
        public float _DefaultAntExplosionRange = 2f;

        public bool _DefaultTurnClockwise = true;
    }

    [Serializable]
    public class DodoDefaultMoleParameters
    {
        public int _DefaultMoleShootNumber = 1;

        public float _DefaultMoleShootFrequency = 1;
        public float _DefaultMoleShootSpeed = 3;
        public float _DefaultMoleShootLifeTime = 3;
    }

    /// <summary>
    /// There are six prefabs but only five tuning objects; _TurnBeesPrefab has no matching
    /// parameter field.
    /// </summary>
    public GameObject _HedgehogPrefab;
    public GameObject _BeesPrefab;
    public GameObject _TurnBeesPrefab;
    public GameObject _TatouPrefab;
    public GameObject _AnteaterPrefab;
    public GameObject _MolePrefab;

    public DodoHedgehogParameters _HedgehogParam;
    public DodoBeesParameters _BeesParam;
    public DodoTatouParameters _TatouParam;
    public DodoAnteaterParameters _AnteaterParam;
    public DodoMoleParameters _MoleParam;

    public DodoDefaultHedgehogParameters _DefaultHedgehogParam;
    public DodoDefaultBeesParameters _DefaultBeesParam;
    public DodoDefaultTatouParameters _DefaultTatouParam;
    public DodoDefaultAnteaterParameters _DefaultAnteaterParam;
    public DodoDefaultMoleParameters _DefaultMoleParam;

    public GameObject _TriggerZone;
}
