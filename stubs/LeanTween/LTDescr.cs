// Stand-in for LeanTween's LTDescr (one running tween, with its setters), TweenAction and
// LeanTweenType. Every ease uses one smooth curve: it never changes where a tween ends or when it
// calls back.
// setRepeat(n) / setLoopPingPong(n): n runs in all, each way of a ping-pong counting as one run
// (so ping-pong with 2 goes there and back); any negative n runs forever; 0 and 1 run once.
using System;
using UnityEngine;

public enum TweenAction { MOVE, MOVE_LOCAL, MOVE_SPLINE, SCALE, SCALE_X, SCALE_Y, SCALE_Z, ROTATE_AROUND, ALPHA, VALUE, VALUE_COLOR, CALLBACK }

public enum LeanTweenType { linear, easeInSine, easeOutSine, easeInOutSine, easeInBack, easeOutBack, easeInElastic, easeOutElastic, easeOutBounce, easeShake }

public class LTDescr
{
    public readonly int id;
    public TweenAction type;
    public Transform trans;
    public Action<float> onUpdateFloat;

    internal readonly GameObject obj;
    internal readonly int startFrame;
    internal bool done, paused;
    internal Vector3[] path;
    internal Vector3 axis;
    internal Color fromColor, toColor;
    Vector3 from, to;
    Quaternion fromRotation;
    bool hasFrom, started, pingPong, backward;
    float time, passed;
    int loops = 1, runs;
    LeanTweenType ease;
    Action<float, object> onUpdateFloatObject;
    object onUpdateParam;
    Action<Color> onUpdateColor;
    Action onComplete;

    internal LTDescr(int id, GameObject obj, TweenAction type, float time, Vector3 to, int startFrame)
    {
        this.id = id;
        this.obj = obj;
        trans = (object)obj == null ? null : obj.transform;
        this.type = type;
        this.time = time;
        this.to = to;
        this.startFrame = startFrame;
    }

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setFrom(Vector3 from) { this.from = from; hasFrom = true; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { onUpdateFloat = onUpdate; return this; }
    public LTDescr setOnUpdateColor(Action<Color> onUpdate) { onUpdateColor = onUpdate; return this; }
    public LTDescr setRepeat(int repeat) { loops = repeat; return this; }
    public LTDescr setLoopPingPong(int loops = -1) { pingPong = true; this.loops = loops; return this; }

    public void cancel() { LeanTween.Remove(this); }

    public LTDescr setOnUpdate(Action<float, object> onUpdate, object onUpdateParam)
    {
        onUpdateFloatObject = onUpdate;
        this.onUpdateParam = onUpdateParam;
        return this;
    }

    // One frame of the tween; a tween whose object was destroyed stops without calling back.
    internal void Advance(float dt)
    {
        if ((object)obj != null && obj == null)
        {
            LeanTween.Remove(this);
            return;
        }
        if (!started)
            Begin();
        passed += dt;
        bool runEnd = passed >= time - 0.0001f;
        float t = runEnd ? 1f : passed / time;
        float e = ease == LeanTweenType.linear ? t : t * t * (3f - 2f * t);
        Apply(backward ? 1f - e : e);
        if (!runEnd || done)
            return;
        runs++;
        if (loops < 0 || runs < loops)
        {
            passed = 0f;
            backward = pingPong && !backward;
            return;
        }
        LeanTween.Remove(this);
        Call(() => onComplete?.Invoke());
    }

    void Begin()
    {
        started = true;
        if (type == TweenAction.ROTATE_AROUND)
            fromRotation = trans.localRotation;
        else if (!hasFrom && (type == TweenAction.MOVE || type == TweenAction.MOVE_LOCAL))
            from = type == TweenAction.MOVE ? trans.position : trans.localPosition;
        else if (!hasFrom && (type == TweenAction.SCALE || type == TweenAction.SCALE_X))
            from = trans.localScale;
    }

    // p runs 0..1; at 1 every value is exactly its end value.
    void Apply(float p)
    {
        Vector3 v = from * (1f - p) + to * p;
        switch (type)
        {
            case TweenAction.MOVE: trans.position = v; break;
            case TweenAction.MOVE_LOCAL: trans.localPosition = v; break;
            case TweenAction.MOVE_SPLINE: trans.position = p >= 1f ? to : Spline(p); break;
            case TweenAction.SCALE: trans.localScale = v; break;
            case TweenAction.SCALE_X: trans.localScale = new Vector3(v.x, trans.localScale.y, trans.localScale.z); break;
            case TweenAction.ROTATE_AROUND: trans.localRotation = fromRotation * Quaternion.AngleAxis(v.x, axis); break;
        }
        if (onUpdateFloat != null)
            Call(() => onUpdateFloat(v.x));
        if (onUpdateFloatObject != null)
            Call(() => onUpdateFloatObject(v.x, onUpdateParam));
        if (onUpdateColor != null)
            Call(() => onUpdateColor(fromColor * (1f - p) + toColor * p));
    }

    // Catmull-Rom through path[1..n-2], one equal share of p per segment.
    Vector3 Spline(float p)
    {
        int segments = path.Length - 3;
        float u = p * segments;
        int i = Mathf.Min((int)u, segments - 1);
        float t = u - i;
        Vector3 a = path[i], b = path[i + 1], c = path[i + 2], d = path[i + 3];
        return 0.5f * (2f * b + (c - a) * t + (2f * a - 5f * b + 4f * c - d) * (t * t) + (3f * b - a - 3f * c + d) * (t * t * t));
    }

    /// <summary>
    /// An exception thrown by a callback is logged and the tween carries on, whereas LeanTween
    /// calls its callbacks without catching.
    /// </summary>
    static void Call(Action callback)
    {
        try
        {
            callback();
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }
}
