/*
 * Provides value handlers for InGameTweaker. Each subclass of InGameTweaker.IValueHandler maps one
 * float onto a live setting through setValue and reads it back through getValue, and every
 * DisplayInt here returns false. Some handlers reach the gameplay parameters through the
 * DodoGameManager singleton. Others write through a reference passed to their constructor, so a
 * change lands directly in the object the game reads. Time.timeScale and the camera are changed in
 * place. No handler clamps or checks the value it is given.
 */
using System;
using TELVOVIO.Engine;
using UnityEngine;
using Object = UnityEngine.Object;

public class DodoInGameTweaker
{
    /// <summary>
    /// Level speed is kept in two places. setValue writes both the gameplay parameter and
    /// DodoGameBlockManager's InitialSpeed, while getValue reads only the parameter; for example,
    /// setValue(2.5f) sets both to 2.5.
    /// </summary>
    public class SpeedCamHandler : InGameTweaker.IValueHandler
    {
        public override void setValue(float p_value)
        {
            // Assigning to the ObscuredFloat stores the value in Anti-Cheat's obscured form. getValue
            // turns it back into a plain float.
            DodoGameManager.instance._GameParams._GameplayParam._LevelSpeed = p_value;
            DodoGameBlockManager.instance.InitialSpeed = p_value;
        }

        public override float getValue()
        {
            return DodoGameManager.instance._GameParams._GameplayParam._LevelSpeed;
        }

        public override bool DisplayInt()
        {
            return false;
        }
    }

    /// <summary>
    /// Goes through DodoGameManager.instance on every call, so that instance and its _GameParams
    /// must exist before the tweaker touches this handler.
    /// </summary>
    public class DodoTouchSensibility : InGameTweaker.IValueHandler
    {
        public override void setValue(float p_value)
        {
            DodoGameManager.instance._GameParams._GameplayParam._TouchSensibility = p_value;
        }

        public override float getValue()
        {
            return DodoGameManager.instance._GameParams._GameplayParam._TouchSensibility;
        }

        public override bool DisplayInt()
        {
            return false;
        }
    }

    /// <summary>
    /// Follows the same singleton path as the touch handler, for _DistanceDisplayFactor.
    /// </summary>
    public class DodoDistanceDisplayHandler : InGameTweaker.IValueHandler
    {
        public override void setValue(float p_value)
        {
            DodoGameManager.instance._GameParams._GameplayParam._DistanceDisplayFactor = p_value;
        }

        public override float getValue()
        {
            return DodoGameManager.instance._GameParams._GameplayParam._DistanceDisplayFactor;
        }

        public override bool DisplayInt()
        {
            return false;
        }
    }

    /// <summary>
    /// One class covers three camera properties. The TweakCameraType given to the constructor
    /// decides which property both setValue and getValue act on, and nothing changes it afterwards.
    /// </summary>
    public class DodoCameraTweaker : InGameTweaker.IValueHandler
    {
        public enum TweakCameraType
        {
            Pitch,
            Height,
            FOV
        }

        private Camera _GameCamera;

        private TweakCameraType _type;

        public DodoCameraTweaker(Camera p_camera, TweakCameraType p_type)
        {
            _GameCamera = p_camera;
            _type = p_type;
        }

        public override void setValue(float p_value)
        {
            switch (_type)
            {
                case TweakCameraType.Pitch:
                    // Only the x Euler angle is replaced; y and z are read back from the current
                    // rotation, so yaw and roll are kept. getValue reads eulerAngles, which Unity
                    // reports in the range 0 to 360, so setValue(-10) followed by getValue()
                    // returns 350.
                    _GameCamera.transform.rotation = Quaternion.Euler(p_value, _GameCamera.transform.rotation.eulerAngles.y, _GameCamera.transform.rotation.eulerAngles.z);
                    break;
                case TweakCameraType.Height:
                    // Only y changes; x and z are copied from the current position.
                    _GameCamera.transform.position = new Vector3(_GameCamera.transform.position.x, p_value, _GameCamera.transform.position.z);
                    break;
                case TweakCameraType.FOV:
                    // fieldOfView is in degrees.
                    _GameCamera.fieldOfView = p_value;
                    break;
                default:
                    break;
            }
        }

        public override float getValue()
        {
            switch (_type)
            {
                case TweakCameraType.Pitch:
                    return _GameCamera.transform.rotation.eulerAngles.x;
                case TweakCameraType.Height:
                    return _GameCamera.transform.position.y;
                case TweakCameraType.FOV:
                    return _GameCamera.fieldOfView;
                default:
                    // This branch runs only for a value cast into TweakCameraType that is not one
                    // of its three members.
                    return 0;
            }
        }

        public override bool DisplayInt()
        {
            return false;
        }
    }

    /// <summary>
    /// Sets the playback speed of the single AnimationState given at construction. In Unity, 1 is
    /// normal speed, 0 freezes the animation and negative values play it backwards.
    /// </summary>
    public class DodoAnimationSpeed : InGameTweaker.IValueHandler
    {
        private AnimationState _AnimationState;

        public DodoAnimationSpeed(AnimationState p_Anim)
        {
            _AnimationState = p_Anim;
        }

        public override void setValue(float p_value)
        {
            _AnimationState.speed = p_value;
        }

        public override float getValue()
        {
            return _AnimationState.speed;
        }

        public override bool DisplayInt()
        {
            return false;
        }
    }

    /// <summary>
    /// Keeps the EnemyParameters object it was built with, so a write reaches everything that
    /// shares that object, for example DodoEnemyParameters._BeesParam passed in as its base type.
    /// </summary>
    public class DodoEnemySpeedTweak : InGameTweaker.IValueHandler
    {
        private DodoEnemyParameters.EnemyParameters _EnemyParam;

        public DodoEnemySpeedTweak(DodoEnemyParameters.EnemyParameters p_Param)
        {
            _EnemyParam = p_Param;
        }

        public override void setValue(float p_value)
        {
            _EnemyParam._fSpeedFactor = p_value;
        }

        public override float getValue()
        {
            return _EnemyParam._fSpeedFactor;
        }

        public override bool DisplayInt()
        {
            return false;
        }
    }

    /// <summary>
    /// Uses the same pattern as the speed handler, for _fScaleFactor.
    /// </summary>
    public class DodoEnemyScaleTweak : InGameTweaker.IValueHandler
    {
        private DodoEnemyParameters.EnemyParameters _EnemyParam;

        public DodoEnemyScaleTweak(DodoEnemyParameters.EnemyParameters p_Param)
        {
            _EnemyParam = p_Param;
        }

        public override void setValue(float p_value)
        {
            _EnemyParam._fScaleFactor = p_value;
        }

        public override float getValue()
        {
            return _EnemyParam._fScaleFactor;
        }

        public override bool DisplayInt()
        {
            return false;
        }
    }

    /// <summary>
    /// Reads and writes _fScaleFactor on the EnemyParameters object it was built with.
    /// </summary>
    public class DodoAnimSpeed : InGameTweaker.IValueHandler
    {
        private DodoEnemyParameters.EnemyParameters _EnemyParam;

        public DodoAnimSpeed(DodoEnemyParameters.EnemyParameters p_Param)
        {
            _EnemyParam = p_Param;
        }

        public override void setValue(float p_value)
        {
            _EnemyParam._fScaleFactor = p_value;
        }

        public override float getValue()
        {
            return _EnemyParam._fScaleFactor;
        }

        public override bool DisplayInt()
        {
            return false;
        }
    }

    /// <summary>
    /// Time.timeScale is global: it scales Time.deltaTime for all scaled-time updates, so 0 stops
    /// them and 0.5 halves them.
    /// </summary>
    public class DodoTimeScale : InGameTweaker.IValueHandler
    {
        public override void setValue(float p_value)
        {
            Time.timeScale = p_value;
        }

        public override float getValue()
        {
            return Time.timeScale;
        }

        public override bool DisplayInt()
        {
            return false;
        }
    }

    /// <summary>
    /// Writes _DodoMoveFactor on the DodoGameplayParameters object passed in; the ObscuredFloat
    /// accepts and returns a plain float through implicit conversion.
    /// </summary>
    public class DodoControllerFactor : InGameTweaker.IValueHandler
    {
        private DodoGameplayParameters _param;

        public DodoControllerFactor(DodoGameplayParameters param)
        {
            _param = param;
        }

        public override void setValue(float p_value)
        {
            _param._DodoMoveFactor = p_value;
        }

        public override float getValue()
        {
            return _param._DodoMoveFactor;
        }

        public override bool DisplayInt()
        {
            return false;
        }
    }

    /// <summary>
    /// Works like DodoControllerFactor, for _DodoMoveSmooth.
    /// </summary>
    public class DodoControllerSmooth : InGameTweaker.IValueHandler
    {
        private DodoGameplayParameters _param;

        public DodoControllerSmooth(DodoGameplayParameters param)
        {
            _param = param;
        }

        public override void setValue(float p_value)
        {
            _param._DodoMoveSmooth = p_value;
        }

        public override float getValue()
        {
            return _param._DodoMoveSmooth;
        }

        public override bool DisplayInt()
        {
            return false;
        }
    }
}
