// Stand-in for NGUI's UITweener: the base of the tweens. While enabled, a tween moves its factor
// from 0 (from) to 1 (to) over duration seconds, after delay, in scaled or unscaled time; played
// once it stops at its end and runs onFinished, in ping-pong it goes back and forth.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        PingPong,
    }

    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float mFactor = 0f;
    private float mDirection = 1f;
    private bool mStarted;
    private float mStartTime;

    private void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
            delta = 0f;
        }
        if (time < mStartTime)
        {
            return;
        }

        mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
        if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 2f - mFactor;
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mDirection = -mDirection;
            }
            OnUpdate(Mathf.Clamp01(mFactor));
        }
        else if (duration <= 0f || (mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            OnUpdate(mFactor);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            OnUpdate(mFactor);
        }
    }

    private void OnDisable()
    {
        mStarted = false;
    }

    public void PlayForward()
    {
        Play(1f);
    }

    public void PlayReverse()
    {
        Play(-1f);
    }

    private void Play(float direction)
    {
        mDirection = direction;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        OnUpdate(mFactor);
    }

    protected abstract void OnUpdate(float factor);
}
