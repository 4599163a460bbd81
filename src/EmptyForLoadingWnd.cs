/*
 * Waiting overlay that shows three tip messages in turn, ten seconds apart, from a coroutine; if
 * the coroutine is still running after 30 seconds, it closes the overlay and opens a timeout
 * message box.
 */
using UnityEngine;
using System.Collections;

public class EmptyForLoadingWnd : BaseWindow
{
    void Start()
    {
        mLabelTip = transform.GetComponent<UILabel>("LabelTip");

        StartCoroutine("WaitForCallBack");
    }

    IEnumerator WaitForCallBack()
    {
        mLabelTip.text = "请稍候...";
        yield return new WaitForSeconds(10f);

        mLabelTip.text = "正在努力连接中...";
        yield return new WaitForSeconds(10f);

        mLabelTip.text = "正在做最后尝试...";
        yield return new WaitForSeconds(10f);

        Window<EmptyForLoadingWnd>.Close();
        Window<MessageWnd>.Open().SetMessage("超时", "请求超时!请稍候重试?", EMessageStyle.OK);
    }

    UILabel mLabelTip;
}
