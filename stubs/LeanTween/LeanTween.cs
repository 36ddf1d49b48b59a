// Stand-in for the LeanTween plugin's static entry point: a working tween engine on the frame
// clock. init makes an updater object whose Update advances every live tween by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static Updater updater;
    static int lastId;

    class Updater : MonoBehaviour
    {
        void Update()
        {
            Step(Time.deltaTime);
        }
    }

    // Makes the updater once (again if it was destroyed, which also drops the old world's tweens).
    public static void init(int maxSimultaneousTweens)
    {
        if (updater != null)
            return;
        tweens.Clear();
        GameObject go = new GameObject("~LeanTween");
        UnityEngine.Object.DontDestroyOnLoad(go);
        updater = go.AddComponent<Updater>();
    }

    // A tween counts from the frame after the one that made it, so timing does not depend on
    // whether the updater runs before or after the caller in that frame.
    static void Step(float dt)
    {
        int frame = Time.frameCount;
        foreach (LTDescr d in tweens.ToArray())
            if (!d.done && !d.paused && d.startFrame != frame)
            {
                try
                {
                    d.Advance(dt);
                }
                catch (Exception ex)
                {
                    Remove(d);
                    Debug.LogException(ex);
                }
            }
    }

    static LTDescr Add(GameObject gameObject, TweenAction type, float time, Vector3 to)
    {
        if (updater == null)
            init(400);
        LTDescr d = new LTDescr(++lastId, gameObject, type, time, to, Time.frameCount);
        tweens.Add(d);
        return d;
    }

    internal static void Remove(LTDescr d)
    {
        d.done = true;
        tweens.Remove(d);
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, TweenAction.MOVE, time, to);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, TweenAction.MOVE_LOCAL, time, to);
    }

    // The first and last points only steer the curve; it runs through the others.
    public static LTDescr moveSpline(GameObject gameObject, Vector3[] to, float time)
    {
        LTDescr d = Add(gameObject, TweenAction.MOVE_SPLINE, time, to[to.Length - 2]);
        d.path = to;
        return d;
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, TweenAction.SCALE, time, to);
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, TweenAction.SCALE_X, time, new Vector3(to, 0f, 0f));
    }

    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        LTDescr d = Add(gameObject, TweenAction.ROTATE_AROUND, time, new Vector3(add, 0f, 0f));
        d.axis = axis;
        return d;
    }

    // Changes nothing by itself: the game turns it into a sprite fade with setSprite().
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, TweenAction.ALPHA, time, new Vector3(to, 0f, 0f));
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(gameObject, TweenAction.VALUE, time, new Vector3(to, 0f, 0f)).setFrom(new Vector3(from, 0f, 0f));
    }

    public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
    {
        LTDescr d = Add(gameObject, TweenAction.VALUE_COLOR, time, Vector3.zero);
        d.fromColor = from;
        d.toColor = to;
        return d;
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Add(null, TweenAction.CALLBACK, delayTime, Vector3.zero).setOnComplete(callback);
    }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        return Add(gameObject, TweenAction.CALLBACK, delayTime, Vector3.zero).setOnComplete(callback);
    }

    static void ForEach(GameObject gameObject, Action<LTDescr> action)
    {
        if ((object)gameObject == null)
            return;
        foreach (LTDescr d in tweens.ToArray())
            if (ReferenceEquals(d.obj, gameObject))
                action(d);
    }

    public static void cancel(GameObject gameObject)
    {
        ForEach(gameObject, Remove);
    }

    public static void cancel(GameObject gameObject, int uniqueId)
    {
        ForEach(gameObject, d => { if (d.id == uniqueId) Remove(d); });
    }

    public static void pause(GameObject gameObject)
    {
        ForEach(gameObject, d => d.paused = true);
    }

    public static void resume(GameObject gameObject)
    {
        ForEach(gameObject, d => d.paused = false);
    }

    public static bool isTweening(GameObject gameObject)
    {
        bool found = false;
        ForEach(gameObject, d => found = true);
        return found;
    }
}
