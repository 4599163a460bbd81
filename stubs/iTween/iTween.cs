// Replacement for iTween: ValueTo runs a float from "from" to "to" over "time" seconds (after "delay"),
// eased, handing each frame's value (boxed float) to "onupdate" and calling "oncomplete" at the end.
// A component added to the GameObject runs it. Written from the game's calls.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInQuad, easeOutQuad, easeInOutQuad,
        easeInCubic, easeOutCubic, easeInOutCubic,
        easeInSine, easeOutSine, easeInOutSine,
        easeInExpo, easeOutExpo, easeInOutExpo,
    }

    private float mFrom;
    private float mTo;
    private float mTime = 1f;
    private float mDelay;
    private EaseType mEase = EaseType.easeOutExpo;
    private bool mIgnoreTimeScale;
    private Action<object> mOnUpdate;
    private Action<object> mOnComplete;
    private float mElapsed;
    private bool mDone;

    /// <summary>A Hashtable from key, value, key, value, ...</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Starts a value tween on the object (keys: from, to, time, delay, easetype, onupdate, oncomplete, ignoretimescale).</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        if (target == null || args == null)
            return;
        iTween tween = target.AddComponent<iTween>();
        tween.mFrom = ToFloat(Arg(args, "from"), 0f);
        tween.mTo = ToFloat(Arg(args, "to"), 0f);
        tween.mTime = ToFloat(Arg(args, "time"), 1f);
        tween.mDelay = ToFloat(Arg(args, "delay"), 0f);
        object ease = Arg(args, "easetype");
        if (ease is EaseType)
            tween.mEase = (EaseType)ease;
        else if (ease is string && Enum.IsDefined(typeof(EaseType), (string)ease))
            tween.mEase = (EaseType)Enum.Parse(typeof(EaseType), (string)ease);
        object ignore = Arg(args, "ignoretimescale");
        tween.mIgnoreTimeScale = ignore is bool && (bool)ignore;
        tween.mOnUpdate = Arg(args, "onupdate") as Action<object>;
        tween.mOnComplete = Arg(args, "oncomplete") as Action<object>;
    }

    /// <summary>Stops (removes) every tween on the object.</summary>
    public static void Stop(GameObject target)
    {
        if (target == null)
            return;
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.mDone = true;
            Destroy(tween);
        }
    }

    private static object Arg(Hashtable args, string key)
    {
        foreach (DictionaryEntry entry in args)
        {
            if (entry.Key is string && string.Equals((string)entry.Key, key, StringComparison.OrdinalIgnoreCase))
                return entry.Value;
        }
        return null;
    }

    private static float ToFloat(object value, float fallback)
    {
        if (value == null || value is string)
            return fallback;
        return Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    void Update()
    {
        if (mDone)
            return;
        float dt = mIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (mDelay > 0f)
        {
            mDelay -= dt;
            if (mDelay > 0f)
                return;
            dt = -mDelay;
            mDelay = 0f;
        }
        mElapsed += dt;
        float t = mTime > 0f ? Math.Min(mElapsed / mTime, 1f) : 1f;
        float value = t >= 1f ? mTo : mFrom + (mTo - mFrom) * Ease(mEase, t);
        if (mOnUpdate != null)
            mOnUpdate(value);
        if (t >= 1f)
        {
            mDone = true;
            Destroy(this);
            if (mOnComplete != null)
                mOnComplete(null);
        }
    }

    /// <summary>Eased progress (0..1) at time t (0..1).</summary>
    private static float Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return t * (2f - t);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
            case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
            case EaseType.easeInSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
            case EaseType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
            case EaseType.easeInOutSine: return 0.5f - 0.5f * (float)Math.Cos(t * Math.PI);
            case EaseType.easeInExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
            case EaseType.easeOutExpo: return 1f - (float)Math.Pow(2, -10 * t);
            case EaseType.easeInOutExpo:
                if (t <= 0f) return 0f;
                return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1f - 0.5f * (float)Math.Pow(2, -20 * t + 10);
            default: return t;
        }
    }
}
