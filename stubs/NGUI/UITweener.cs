// Stand-in for the NGUI interface library: UITweener, TweenAlpha and TweenPosition (values moved over time on the game clock).
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop }

    public Style style = Style.Once;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;

    // Each frame moves the tween on by the frame's share of its duration. A looping tween starts
    // over; one played once stops at its end and runs onFinished.
    protected void Update()
    {
        // The tween advances on Time.deltaTime, so pausing or slowing the game's time scale slows
        // or stops it in this stub, unlike NGUI, whose tweens ignore the time scale by default
        // (ignoreTimeScale starts true).
        mFactor += duration > 0f ? Time.deltaTime / duration : 1f;

        if (style == Style.Once && mFactor >= 1f)
        {
            mFactor = 1f;
            Sample(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        if (mFactor > 1f) mFactor -= (float)System.Math.Floor(mFactor);
        Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

    public void ResetToBeginning()
    {
        mFactor = 0f;
        Sample(mFactor, false);
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = NGUITools.Existing<T>(go);
        if (comp == null) comp = go.AddComponent<T>();
        comp.mFactor = 0f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    // The widget or panel on this object, else the first one below it.
    UIRect Target()
    {
        UIRect r = NGUITools.Existing<UIRect>(gameObject);
        return r != null ? r : GetComponentInChildren<UIRect>();
    }

    public float value
    {
        get { UIRect r = Target(); return r != null ? r.alpha : 1f; }
        set { UIRect r = Target(); if (r != null) r.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from + (to - from) * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
