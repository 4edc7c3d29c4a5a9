// Stand-in for the LeanTween tween library (own code, not LeanTween's): tweens on engine (scaled) time.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    linear,
    easeInQuad
}

/// <summary>One tween; the set... methods return it for chaining.</summary>
public class LTDescr
{
    public int id;

    internal float time;
    internal float delay;
    internal float passed;
    internal bool loopClamp;
    internal bool cancelled;
    internal bool done;
    internal LeanTweenType easeType = LeanTweenType.linear;
    internal Action begin;
    internal Action<float> apply;
    internal GameObject target;
    internal bool hasTarget;
    internal Action onComplete;
    internal Action<float> onUpdate;
    internal Action<Vector3> onUpdateVector3;
    internal Func<Vector3> vector3Value;
    internal float floatValue;
    private bool begun;

    public LTDescr setEase(LeanTweenType ease)
    {
        easeType = ease;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    public LTDescr setOnUpdateVector3(Action<Vector3> onUpdate)
    {
        onUpdateVector3 = onUpdate;
        return this;
    }

    /// <summary>Repeats for ever, jumping back to the start each time.</summary>
    public LTDescr setLoopClamp()
    {
        loopClamp = true;
        return this;
    }

    /// <summary>Advances by dt seconds; returns true once finished.</summary>
    internal bool Advance(float dt)
    {
        if (cancelled || done) return true;
        if (hasTarget && target == null)
        {
            cancelled = true;
            return true;
        }
        passed += dt;
        if (passed < delay - 1e-4f) return false;
        if (!begun)
        {
            begun = true;
            if (begin != null) begin();
        }
        float run = passed - delay;
        bool finished = !loopClamp && run >= time - 1e-4f;
        float t;
        if (finished || time <= 0f) t = 1f;
        else if (loopClamp) t = (run % time) / time;
        else t = run / time;
        if (apply != null) apply(easeType == LeanTweenType.easeInQuad ? t * t : t);
        if (onUpdate != null) onUpdate(floatValue);
        if (onUpdateVector3 != null && vector3Value != null) onUpdateVector3(vector3Value());
        if (finished)
        {
            done = true;
            if (onComplete != null) onComplete();
        }
        return finished;
    }
}

/// <summary>Runs delays, tweens and actions one after another.</summary>
public class LTSeq
{
    private float totalDelay;

    public LTSeq append(float delay)
    {
        totalDelay += delay;
        return this;
    }

    public LTSeq append(LTDescr tween)
    {
        tween.delay = totalDelay;
        totalDelay += tween.time;
        return this;
    }

    public LTSeq append(Action callback)
    {
        LTDescr d = LeanTween.Add(new LTDescr { time = 0f, delay = totalDelay });
        d.onComplete = callback;
        return this;
    }
}

public static class LeanTween
{
    private static int lastId;

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        Vector3 now = Vector3.zero;
        LTDescr d = Target(gameObject, time);
        d.begin = () => from = gameObject.transform.position;
        d.apply = e =>
        {
            now = from + (to - from) * e;
            gameObject.transform.position = now;
        };
        d.vector3Value = () => now;
        return d;
    }

    /// <summary>Moves in x and y; z stays as it is.</summary>
    public static LTDescr move(GameObject gameObject, Vector2 to, float time)
    {
        return move(gameObject, new Vector3(to.x, to.y, gameObject.transform.position.z), time);
    }

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        LTDescr d = Target(gameObject, time);
        d.begin = () => from = gameObject.transform.localEulerAngles;
        d.apply = e => gameObject.transform.localEulerAngles = from + (to - from) * e;
        return d;
    }

    /// <summary>Tweens a number; read it with setOnUpdate.</summary>
    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr d = Target(gameObject, time);
        d.apply = e => d.floatValue = from + (to - from) * e;
        return d;
    }

    public static LTDescr value(float from, float to, float time)
    {
        LTDescr d = Add(new LTDescr { time = time });
        d.apply = e => d.floatValue = from + (to - from) * e;
        return d;
    }

    /// <summary>Stops the tween with that id; callOnComplete runs its completion action first.</summary>
    public static void cancel(int id, bool callOnComplete = false)
    {
        foreach (LTDescr d in Runner.tweens)
        {
            if (d.id == id && !d.cancelled && !d.done)
            {
                d.cancelled = true;
                if (callOnComplete && d.onComplete != null) d.onComplete();
            }
        }
    }

    public static LTSeq sequence(bool initSequence = true)
    {
        return new LTSeq();
    }

    private static LTDescr Target(GameObject gameObject, float time)
    {
        return Add(new LTDescr { time = time, target = gameObject, hasTarget = true });
    }

    internal static LTDescr Add(LTDescr d)
    {
        // Here ids are a plain running count that starts at 1 and is never reused. LeanTween
        // instead packs a pool slot and a reuse counter into each id, and cancel decodes them;
        // this cancel only compares whole ids.
        d.id = ++lastId;
        Runner.tweens.Add(d);
        return d;
    }

    /// <summary>The hidden object whose Update plays the tweens; made again if it was destroyed.</summary>
    private static LeanTweenRunner Runner
    {
        get
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[LeanTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<LeanTweenRunner>();
            }
            return runner;
        }
    }

    private static LeanTweenRunner runner;
}

/// <summary>Plays every LeanTween tween once a frame on scaled time.</summary>
internal class LeanTweenRunner : MonoBehaviour
{
    /// <summary>
    /// This list grows without any limit, unlike LeanTween, which keeps a fixed pool of tweens (400
    /// by default) and refuses new ones when it is full.
    /// </summary>
    internal readonly List<LTDescr> tweens = new List<LTDescr>();

    private void Update()
    {
        float dt = Time.deltaTime;
        foreach (LTDescr d in tweens.ToArray())
        {
            bool finished;
            try
            {
                finished = d.Advance(dt);
            }
            catch (Exception e)
            {
                Debug.LogError("LeanTween: tween stopped after an error: " + e);
                finished = true;
            }
            if (finished) tweens.Remove(d);
        }
    }
}
