// Stand-in for the NGUI plug-in's UITweener: a tween that plays while enabled, then disables itself and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    // Position in the tween, 0 at the beginning and 1 at the end; direction +1 plays forward, -1 in reverse.
    private float mFactor = 0f;
    private float mDirection = 1f;

    void Update()
    {
        mFactor += duration > 0f ? mDirection * Time.deltaTime / duration : mDirection;
        if ((mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f))
        {
            mFactor = mDirection > 0f ? 1f : 0f;
            OnUpdate(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            OnUpdate(mFactor, false);
        }
    }

    public void PlayForward()
    {
        mDirection = 1f;
        enabled = true;
    }

    public void PlayReverse()
    {
        mDirection = -1f;
        enabled = true;
    }

    public void ResetToAbsoluteBeginning()
    {
        mFactor = 0f;
        OnUpdate(mFactor, false);
    }

    public void ResetToAbsoluteEnd()
    {
        mFactor = 1f;
        OnUpdate(mFactor, false);
    }

    public void AddOnFinished(EventDelegate del)
    {
        onFinished.Add(del);
    }

    // Applies the tween at factor (0..1); isFinished on the last step.
    protected abstract void OnUpdate(float factor, bool isFinished);
}
