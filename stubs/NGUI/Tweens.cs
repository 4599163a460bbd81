// Replacement for NGUI's UITweener: a tween that reaches its end state at once (forward: the end,
// reverse: the start). Written from the game's calls.
using UnityEngine;

public class UITweener : MonoBehaviour
{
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

    private void Play(bool forward)
    {
        mForward = forward;
        tweenFactor = forward ? 1f : 0f;
    }

    /// <summary>Back to where the current direction starts.</summary>
    public void ResetToBeginning()
    {
        tweenFactor = mForward ? 0f : 1f;
    }
}
