/*
 * Shows a dialog with a content label, an optional title and confirm/cancel buttons. Each
 * SetMessage overload fills the labels, optionally formatting the content with arguments, and then
 * calls SetWindowStyle. SetWindowStyle shows the buttons the style asks for and lays out the grid
 * again. Each button runs its optional callback and then closes the window through
 * Window<MessageWnd>, so callers set the callbacks after opening the window.
 */
using System;
using UnityEngine;

/// <summary>
/// 消息窗口
/// </summary>
public class MessageWnd : BaseWindow
{
    public delegate void OnClickConfirmHandler();   //确认按钮回调函数
    public delegate void OnClickCancleHandler();    //取消按钮回调函数

    /// <summary>
    /// Both callbacks are null unless a caller assigns them; either button closes the window
    /// whether a callback is set or not.
    /// </summary>
    public OnClickConfirmHandler ConfirmHandler = null;
    public OnClickCancleHandler CancleHandler   = null;

    /// <summary>
    /// 设置内容
    /// </summary>
    /// <param name="content">内容</param>
    /// <returns></returns>
    public void SetMessage(string content)
    {
        UILabel label   = transform.GetComponent<UILabel>("LabelContent");
        label.text      = content;
        // The overloads without a style argument always show both buttons.
        SetWindowStyle(EMessageStyle.OK_CANCEL);
    }

    /// <summary>
    /// 设置内容
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="content">内容</param>
    /// <returns></returns>
    public void SetMessage(string title, string content)
    {
        UILabel titleLabel      = transform.GetComponent<UILabel>("LabelTitle");
        titleLabel.text         = title;

        UILabel label           = transform.GetComponent<UILabel>("LabelContent");
        label.text              = content;
        SetWindowStyle(EMessageStyle.OK_CANCEL);
    }

    /// <summary>
    /// 设置内容和窗体格式
    /// </summary>
    /// <param name="content">内容</param>
    /// <param name="style">窗体格式</param>
    /// <returns></returns>
    public void SetMessage(string content, EMessageStyle style)
    {
        UILabel label       = transform.GetComponent<UILabel>("LabelContent");
        label.text          = content;
        SetWindowStyle(style);
    }

    /// <summary>
    /// 设置内容和窗体格式
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="content">内容</param>
    /// <param name="style">窗体格式</param>
    /// <returns></returns>
    public void SetMessage(string title, string content, EMessageStyle style)
    {
        UILabel titleLabel  = transform.GetComponent<UILabel>("LabelTitle");
        titleLabel.text     = title;

        UILabel label       = transform.GetComponent<UILabel>("LabelContent");
        label.text          = content;
        SetWindowStyle(style);
    }

    /// <summary>
    /// 设置内容和窗体格式
    /// </summary>
    /// <param name="content">内容</param>
    /// <param name="style">窗体格式</param>
    /// <param name="args">参数</param>
    /// <returns></returns>
    public void SetMessage(string content, EMessageStyle style, params System.Object[] args)
    {
        UILabel label       = transform.GetComponent<UILabel>("LabelContent");
        // Uses composite formatting. For example, content "Gold {0}" with argument 50 gives "Gold
        // 50". Literal braces must be doubled, and a placeholder without a matching argument
        // throws a FormatException.
        label.text          = string.Format(content, args);
        SetWindowStyle(style);
    }

    /// <summary>
    /// 设置内容和窗体格式
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="content">内容</param>
    /// <param name="style">窗体格式</param>
    /// <param name="args">参数</param>
    /// <returns></returns>
    public void SetMessage(string title, string content, EMessageStyle style, params System.Object[] args)
    {
        UILabel titleLabel  = transform.GetComponent<UILabel>("LabelTitle");
        titleLabel.text     = title;

        UILabel label       = transform.GetComponent<UILabel>("LabelContent");
        label.text          = string.Format(content, args);
        SetWindowStyle(style);
    }

    /// <summary>
    /// 设置窗体格式
    /// </summary>
    /// <param name="style">窗体格式</param>
    /// <returns></returns>
    void SetWindowStyle(EMessageStyle style)
    {
        UIGrid grid                 = transform.GetComponent<UIGrid>("ItemGrid");
        Transform confirm           = transform.Find("ItemGrid/ButtonConfirm");
        Transform cancle            = transform.Find("ItemGrid/ButtonCancel");
        // A style other than these three leaves both buttons as they were.
        switch(style)
        {
            case EMessageStyle.OK_CANCEL:
            {
                NGUITools.SetActive(cancle.gameObject, true);
                NGUITools.SetActive(confirm.gameObject, true);
            }
            break;
            case EMessageStyle.OK:
            {
                NGUITools.SetActive(cancle.gameObject, false);
                NGUITools.SetActive(confirm.gameObject, true);
            }
            break;
            case EMessageStyle.CANCLE:
            {
                NGUITools.SetActive(confirm.gameObject, false);
                NGUITools.SetActive(cancle.gameObject, true);
            }
            break;
        }
        // The grid is laid out again so that a single remaining button takes the free slot and
        // leaves no gap.
        grid.Reposition();
    }

    void OnClickButtonConfirm(GameObject sender)
    {
        if(ConfirmHandler!=null)
        {
            // The callback runs while the dialog still exists; the window is closed afterwards in
            // every case.
            ConfirmHandler();
        }
        Window<MessageWnd>.Close();
    }

    void OnClickButtonCancle(GameObject sender)
    {
        if(CancleHandler!=null)
        {
            CancleHandler();
        }
        Window<MessageWnd>.Close();
    }
}
