// Stands in for NGUI's tweens (UITweener, TweenAlpha, TweenColor, TweenPosition, TweenScale, UIPlayTween): a value moved from "from" to "to" over the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;
    public float delay;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool _started;
    private float _delayLeft;
    private float _factor;
    private float _amountPerDelta = 1f;

    private float amountPerDelta
    {
        get
        {
            float perDelta = duration > 0f ? 1f / duration : 1000f;
            return _amountPerDelta < 0f ? -perDelta : perDelta;
        }
    }

    // Waits out the delay, then moves the factor by Time.deltaTime / duration; a Once tween that
    // reaches its end stops and runs onFinished (oneShot ones are dropped after running).
    void Update()
    {
        float delta = Time.deltaTime;
        if (!_started)
        {
            delta = 0f;
            _started = true;
            _delayLeft = delay;
        }
        if (_delayLeft > 0f)
        {
            _delayLeft -= delta;
            return;
        }

        _factor += amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (_factor > 1f) _factor -= (float)Math.Floor(_factor);
        }
        else if (style == Style.PingPong)
        {
            if (_factor > 1f)
            {
                _factor = 1f - (_factor - (float)Math.Floor(_factor));
                _amountPerDelta = -1f;
            }
            else if (_factor < 0f)
            {
                _factor = -_factor;
                _factor -= (float)Math.Floor(_factor);
                _amountPerDelta = 1f;
            }
        }

        bool finished = style == Style.Once && (duration == 0f || (_factor > 1f && _amountPerDelta > 0f) || (_factor < 0f && _amountPerDelta < 0f));
        if (!finished)
        {
            Sample(_factor, false);
            return;
        }
        _factor = Mathf.Clamp01(_factor);
        Sample(_factor, true);
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    public void AddOnFinished(EventDelegate.Callback callback)
    {
        EventDelegate.Add(onFinished, callback);
    }

    public void AddOnFinished(EventDelegate del)
    {
        EventDelegate.Add(onFinished, del);
    }

    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void Play(bool forward)
    {
        _amountPerDelta = forward ? 1f : -1f;
        if (!enabled)
        {
            enabled = true;
            _started = false;
        }
        Update();
    }

    // Back to the start of the current direction: "from" when playing forward, "to" in reverse.
    public void ResetToBeginning()
    {
        _started = false;
        _factor = _amountPerDelta < 0f ? 1f : 0f;
        Sample(_factor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    // The tween of type T on the object (one not in a tween group), added when missing, set to run
    // once over the duration from the start.
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = null;
        foreach (T tween in go.GetComponents<T>())
        {
            if (tween.tweenGroup == 0)
            {
                comp = tween;
                break;
            }
        }
        if (comp == null) comp = go.AddComponent<T>();
        comp._started = false;
        comp.duration = duration;
        comp._factor = 0f;
        comp._amountPerDelta = 1f;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }

    protected static void EndAtOnce(UITweener comp)
    {
        if (comp.duration > 0f) return;
        comp.Sample(1f, true);
        comp.enabled = false;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    // The alpha of the object's widget or panel.
    public float value
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            return rect != null ? rect.alpha : 1f;
        }
        set
        {
            UIRect rect = GetComponent<UIRect>();
            if (rect != null) rect.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from + (to - from) * factor;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        comp.delay = delay;
        EndAtOnce(comp);
        return comp;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    public Color value
    {
        get
        {
            UIWidget widget = GetComponent<UIWidget>();
            return widget != null ? widget.color : Color.white;
        }
        set
        {
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null) widget.color = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        EndAtOnce(comp);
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
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        EndAtOnce(comp);
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from + (to - from) * factor;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        EndAtOnce(comp);
        return comp;
    }
}

// Plays the tweens of one group on the target object (this object unless set), and on its children when includeChildren.
public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public int tweenGroup;
    public bool includeChildren;

    public void Play(bool forward)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
        foreach (UITweener tween in tweens)
        {
            if (tween.tweenGroup == tweenGroup) tween.Play(forward);
        }
    }
}
