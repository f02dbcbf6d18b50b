// Stand-in for the LeanTween tweening asset (global namespace): tweens that really run, advanced once
// per frame by the player loop on scaled time, with linear easing, delays and repeats.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

#pragma warning disable CA2255 // the stand-ins are the host's own code
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Init()
    {
        Engine.Tick += Update;
        StandIn.Host.Reset_ += () => { tweens.Clear(); Engine.Tick -= Update; Engine.Tick += Update; };
    }

    /// <summary>Turns the object by add degrees around a world axis through its own position.</summary>
    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Quaternion start = Quaternion.identity;
        return Push(gameObject, time, t => start = t.rotation, (t, r) => t.rotation = Quaternion.AngleAxis(add * r, axis) * start);
    }

    /// <summary>Moves the object to a world position.</summary>
    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        return Push(gameObject, time, t => from = t.position, (t, r) => t.position = Vector3.LerpUnclamped(from, to, r));
    }

    static LTDescr Push(GameObject gameObject, float time, Action<Transform> init, Action<Transform, float> apply)
    {
        var d = new LTDescr { trans = gameObject.transform, time = time, init = init, apply = apply };
        tweens.Add(d);
        return d;
    }

    static void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
            if (d.Advance(Time.deltaTime)) tweens.Remove(d);
    }
}

public class LTDescr
{
    internal Transform trans;
    internal float time, delay, passed;
    internal int loopCount;
    internal bool started;
    internal Action<Transform> init;
    internal Action<Transform, float> apply;

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    /// <summary>Plays the tween this many times from its start, or forever for -1.</summary>
    public LTDescr setRepeat(int repeat) { loopCount = repeat; return this; }

    /// <summary>One frame of the tween; true when it has finished (or its object is gone).</summary>
    internal bool Advance(float dt)
    {
        if (trans == null) return true;
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return false;
            dt = -delay;
            delay = 0f;
        }
        if (!started) { started = true; init(trans); }
        passed = Mathf.Min(passed + dt, time);
        apply(trans, time > 0f ? passed / time : 1f);
        if (passed < time) return false;
        if (loopCount == 0 || loopCount == 1) return true;
        if (loopCount > 1) loopCount--;
        passed = 0f;
        return false;
    }
}
