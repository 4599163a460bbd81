/*
 * Offer window that sets GameLevel.DoubleGold. After the ad finishes, BindMovieDone sets it true,
 * and Cancle sets it false. Both first run ConfirmHandler, which the opener assigns after Open,
 * and then close the window.
 */
using UnityEngine;

public class QuestDoubleWnd : BaseWindow
{
    // 回调
    public delegate void OnClickConfirmHandler();
    public OnClickConfirmHandler ConfirmHandler;

    public delegate void OnClickCancleHandler();
    public OnClickCancleHandler CancleHandler;

    // 看完视频后的回调
    public void BindMovieDone()
    {
        if(ConfirmHandler != null)
        {
            ConfirmHandler();
        }
        // The flag is written after ConfirmHandler returns, so the handler itself still sees the
        // previous value.
        GameLevel.DoubleGold = true;
        Window<QuestDoubleWnd>.Close();
    }

    private void Awake()
    {
    }

    //==========================================================================
    // OnClickButton
    //==========================================================================

    private void OnClickButtonMovie(GameObject sender)
    {
        // 播放视频
        XiaoMiGameSDK.showAds(10, -1);
    }

    private void OnClickButtonCancle(GameObject sender)
    {
        if(ConfirmHandler != null)
        {
            ConfirmHandler();
        }
        GameLevel.DoubleGold = false;
        Window<QuestDoubleWnd>.Close();
    }
}
