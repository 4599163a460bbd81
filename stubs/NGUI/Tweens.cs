// Replacement for NGUI's UITweener: a tween that reaches its end state at once (forward: the end,
// reverse: the start), turns itself off and calls onFinished. Written from the game's calls.
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public int tweenGroup;
    public float duration = 1f;
    public float delay;
    /// <summary>Called each time a play reaches its end.</summary>
    public System.Action onFinished;

    /// <summary>0 = the start state, 1 = the end state.</summary>
    public float tweenFactor;
    private bool mForward = true;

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
        mForward = forward;
        tweenFactor = forward ? 1f : 0f;
        OnUpdate(tweenFactor, true);
        enabled = false;
        if (onFinished != null)
            onFinished();
    }

    /// <summary>Back to where the current direction starts.</summary>
    public void ResetToBeginning()
    {
        tweenFactor = mForward ? 0f : 1f;
        OnUpdate(tweenFactor, false);
    }

    /// <summary>Applies the state at a factor; the plain tweener has nothing to apply.</summary>
    protected virtual void OnUpdate(float factor, bool isFinished)
    {
    }
}
