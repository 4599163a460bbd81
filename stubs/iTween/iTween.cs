// Replacement for iTween: ValueTo runs a float from "from" to "to" over "time" seconds (after "delay"),
// eased, handing each frame's value (boxed float) to "onupdate" and calling "oncomplete" at the end.
// A component added to the GameObject runs it. Written from the game's calls.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>The one ease the game names; without an easetype the value moves linearly.</summary>
    public enum EaseType { linear, easeInOutQuad }

    private float mFrom;
    private float mTo;
    private float mTime;
    private float mDelay;
    private EaseType mEase;
    private bool mIgnoreTimeScale;
    private Action<object> mOnUpdate;
    private Action<object> mOnComplete;
    private float mElapsed;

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
        iTween tween = target.AddComponent<iTween>();
        tween.mFrom = ToFloat(args["from"], 0f);
        tween.mTo = ToFloat(args["to"], 0f);
        tween.mTime = ToFloat(args["time"], 1f);
        tween.mDelay = ToFloat(args["delay"], 0f);
        tween.mEase = args["easetype"] is EaseType ease ? ease : EaseType.linear;
        tween.mIgnoreTimeScale = args["ignoretimescale"] is bool ignore && ignore;
        tween.mOnUpdate = args["onupdate"] as Action<object>;
        tween.mOnComplete = args["oncomplete"] as Action<object>;
    }

    private static float ToFloat(object value, float fallback)
    {
        return value == null ? fallback : Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    void Update()
    {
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
        float eased = mEase == EaseType.easeInOutQuad ? (t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t)) : t;
        if (mOnUpdate != null)
            mOnUpdate(t >= 1f ? mTo : mFrom + (mTo - mFrom) * eased);
        if (t >= 1f)
        {
            Destroy(this);
            if (mOnComplete != null)
                mOnComplete(null);
        }
    }
}
