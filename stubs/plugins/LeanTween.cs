// Stand-in for the LeanTween plugin: a small tween engine on the frame loop (value, move, scale and
// delayed calls with the eases the game uses, delay, ping-pong, update and complete callbacks,
// cancel, pause and resume), advanced in scaled time by a hidden object, as the plugin does.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    linear,
    easeOutQuad,
    easeOutBounce,
    easeInOutBounce,
    easeShake,
    punch
}

public class LTDescr
{
    private static int lastId;

    internal GameObject target;
    internal Action<float> apply;
    internal float from, to, time, delay, passed;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal bool pingPong, paused;
    internal Action<float> onUpdate;
    internal Action onComplete;

    public int id { get; private set; }

    internal LTDescr(GameObject target, float time)
    {
        this.target = target;
        this.time = time;
        id = ++lastId;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    // Advances by dt; returns true when the tween has ended.
    internal bool update(float dt)
    {
        if (paused)
            return false;
        if (delay > 0)
        {
            delay -= dt;
            return false;
        }
        passed += dt;
        float t = time > 0 ? Math.Min(passed / time, 1f) : 1f;
        float value = from + (to - from) * curve(t);
        if (apply != null)
            apply(value);
        if (onUpdate != null)
            onUpdate(value);
        if (t < 1f)
            return false;
        if (pingPong)
        {
            passed = 0;
            float start = from;
            from = to;
            to = start;
            return false;
        }
        if (onComplete != null)
            onComplete();
        return true;
    }

    private float curve(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutQuad:
                return 1 - (1 - t) * (1 - t);
            case LeanTweenType.easeOutBounce:
                return bounce(t);
            case LeanTweenType.easeInOutBounce:
                return t < 0.5f ? (1 - bounce(1 - 2 * t)) / 2 : (1 + bounce(2 * t - 1)) / 2;
            // Punch and shake are sine approximations here, whereas the real plugin samples fixed
            // animation curves for these eases, so the shapes differ.
            case LeanTweenType.punch:
                return (float)(Math.Sin(t * Math.PI * 3) * (1 - t));
            case LeanTweenType.easeShake:
                return (float)(Math.Sin(t * Math.PI * 8) * (1 - t) * 0.5);
            default:
                return t;
        }
    }

    private static float bounce(float t)
    {
        if (t < 1 / 2.75f)
            return 7.5625f * t * t;
        if (t < 2 / 2.75f)
            return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
        if (t < 2.5f / 2.75f)
            return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
        return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
    }
}

public class LeanTween : MonoBehaviour
{
    /// <summary>
    /// This list has no limit, whereas the real plugin preallocates a fixed pool of tweens, 400
    /// unless init is given another size.
    /// </summary>
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static GameObject runner;

    public static void init()
    {
        if (runner == null)
        {
            tweens.Clear();
            runner = new GameObject("~LeanTween");
            runner.AddComponent<LeanTween>();
        }
    }

    private void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (!tweens.Contains(tween))
                continue;
            if (!ReferenceEquals(tween.target, null) && tween.target == null)
                tweens.Remove(tween);
            else if (tween.update(Time.deltaTime))
                tweens.Remove(tween);
        }
    }

    private static LTDescr add(LTDescr tween)
    {
        init();
        tweens.Add(tween);
        return tween;
    }

    // Vector tweens run one progress value from 0 to 1 and place the vector from it.
    private static LTDescr vector(GameObject target, Vector3 start, Vector3 end, float time, Action<Vector3> place)
    {
        LTDescr tween = new LTDescr(target, time);
        tween.to = 1f;
        tween.apply = p => place(start + (end - start) * p);
        return add(tween);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr tween = new LTDescr(gameObject, time);
        tween.from = from;
        tween.to = to;
        return add(tween);
    }

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        return vector(rectTrans.gameObject, rectTrans.anchoredPosition, to, time, v => rectTrans.anchoredPosition = v);
    }

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
    {
        return vector(rectTrans.gameObject, rectTrans.localScale, to, time, v => rectTrans.localScale = v);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return scale((RectTransform)gameObject.transform, to, time);
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        LTDescr tween = new LTDescr(null, delayTime);
        tween.onComplete = callback;
        return add(tween);
    }

    public static bool isTweening(GameObject gameObject)
    {
        return tweens.Exists(t => t.target == gameObject && !ReferenceEquals(gameObject, null));
    }

    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(t => t.target == gameObject && !ReferenceEquals(gameObject, null));
    }

    public static void pause(int uniqueId)
    {
        tweens.ForEach(t => t.paused |= t.id == uniqueId);
    }

    public static void resume(int uniqueId)
    {
        tweens.ForEach(t => t.paused &= t.id != uniqueId);
    }
}
