// Stands in for NGUI's tweens: a tween runs over its duration on the frame loop, after its delay,
// then sets its end value, disables itself and calls its finished delegates.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public AnimationCurve animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float factor;
    private float direction = 1f;
    private bool started;
    private float startTime;

    public static T Begin<T>(GameObject go, float duration, float delay) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = (T)go.AddComponent(typeof(T));
        comp.started = false;
        comp.duration = duration;
        comp.delay = delay;
        comp.factor = 0f;
        comp.direction = 1f;
        comp.onFinished.Clear();
        comp.enabled = true;
        return comp;
    }

    void Update()
    {
        if (!started)
        {
            started = true;
            startTime = Time.time + delay;
        }
        if (Time.time < startTime) return;
        factor += duration > 0f ? direction * Time.deltaTime / duration : direction;
        if (duration <= 0f || factor > 1f || factor < 0f)
        {
            factor = Mathf.Clamp01(factor);
            Sample(factor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else Sample(factor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        onFinished.Clear();
        onFinished.Add(new EventDelegate(del));
    }

    public void Sample(float f, bool isFinished)
    {
        f = Mathf.Clamp01(f);
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(f) : f, isFinished);
    }

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    public void Play() { Play(true); }

    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        if (!enabled)
        {
            enabled = true;
            started = false;
        }
    }

    public void ResetToBeginning()
    {
        started = false;
        factor = direction < 0f ? 1f : 0f;
        Sample(factor, false);
    }

    protected abstract void OnUpdate(float f, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        // With worldSpace set, this only subtracts the parent's position, so parent rotation and
        // scale are ignored; NGUI sets transform.position directly.
        set { transform.localPosition = worldSpace && transform.parent != null ? value - transform.parent.position : value; }
    }

    protected override void OnUpdate(float f, bool isFinished) { value = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float f, bool isFinished) { value = Vector3.Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value { get { return GetComponent<UIWidget>().alpha; } set { GetComponent<UIWidget>().alpha = value; } }

    protected override void OnUpdate(float f, bool isFinished) { value = from + (to - from) * f; }
}

/// <summary>Plays the tween on its own object.</summary>
public class UIPlayTween : MonoBehaviour
{
    /// <summary>
    /// Plays only the first tween found on this object, whereas NGUI's UIPlayTween plays the tweens
    /// of its tweenTarget.
    /// </summary>
    public void Play(bool forward)
    {
        UITweener tween = GetComponent<UITweener>();
        if (tween != null) tween.Play(forward);
    }
}
