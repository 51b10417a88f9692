// Replacement for NGUI's tweens, written from the game's calls: while enabled a tween moves its value
// on its own object over simulated time, and at either end it stops and runs onFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public float tweenFactor;
    int direction = 1;

    public void Play() => PlayForward();
    public void PlayForward() { direction = 1; enabled = true; }
    public void PlayReverse() { direction = -1; enabled = true; }

    public void ResetToBeginning()
    {
        tweenFactor = direction > 0 ? 0f : 1f;
        Sample(tweenFactor);
    }

    public void SetOnFinished(EventDelegate del) => onFinished = new List<EventDelegate> { del };
    public void SetOnFinished(EventDelegate.Callback callback) => SetOnFinished(new EventDelegate(callback));

    void Update()
    {
        tweenFactor += direction * (duration > 0 ? Engine.deltaTime / duration : 1f);
        bool finished = direction > 0 ? tweenFactor >= 1f : tweenFactor <= 0f;
        tweenFactor = Math.Clamp(tweenFactor, 0f, 1f);
        Sample(tweenFactor);
        if (!finished) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float factor) => transform.localPosition = Vector3.Lerp(from, to, factor);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float factor) => transform.localScale = Vector3.Lerp(from, to, factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    public float value = 1f;
    protected override void Sample(float factor) => value = from + (to - from) * factor;
}

/// <summary>Turns its object about the z axis, the only one the game's tweens use.</summary>
public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float factor) => transform.rotation = Quaternion.AngleAxis(Vector3.Lerp(from, to, factor).z, Vector3.forward);
}
