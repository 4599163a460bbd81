/*
 * Plays all UITweener components on this object in reverse, then calls OnFinishedHandler after a
 * fixed 0.5 s Invoke delay, not when the tweens actually finish.
 */
using UnityEngine;

/// <summary>
/// 窗口动画，注意：该动画只能往回退，比如弹出效果，通过PlayReverse回拉
/// </summary>
public class WindowTween : MonoBehaviour 
{
    private UITweener[] mUITweeners;

    public delegate void FinishedHandler();
    public FinishedHandler OnFinishedHandler;
    
	void Awake () 
    {
        mUITweeners = transform.GetComponents<UITweener>();
	}

    //执行播放回退动画
    public void PlayReverse()
    {
        //运行当前节点UiTweener脚本的PlayReverse函数，实现回退动画
        foreach (UITweener tween in mUITweeners)
        {
            tween.PlayReverse();
        }
        //延时0.5秒后调用OnFinished
        Invoke("OnFinished", 0.5f);
    }

    //回退动画完成后被调用
    void OnFinished()
    {
        if (OnFinishedHandler != null)
            OnFinishedHandler();
    }
}
