/*
 * Shows one tutorial step on top of a target window. Bind stores the window and the current guide
 * record, then starts BeginGuide. BeginGuide finds the target control, places a copy of it on this
 * window and points the arrow at it. Input on the copy is forwarded back here, where OnClick,
 * OnPress and OnDrag compare it with the step's Operation. LateUpdate finishes steps that wait for
 * the control or the window to be destroyed. mDone makes sure a step reaches the guide manager
 * only once, through Process when it completes or through Skip when it fails or is skipped.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 新手引导窗口
/// </summary>
public class GuideWnd : BaseWindow
{
    /// <summary>
    /// 完成类型
    /// </summary>
    public enum EDoneType
    {
        /// <summary>
        /// 鼠标动作完成
        /// </summary>
        ControlAction   = 0,
        /// <summary>
        /// 控件销毁完成
        /// </summary>
        ControlDestroy  = 1,
        /// <summary>
        /// 窗口关闭完成
        /// </summary>
        WindowClose     = 2,
    }

    private const float FunctionStayTime = 2.5f;
    private const float FunctionAnimTime = 1.5f;

    /// <summary>
    /// Read from the guide manager in Bind; every later method reads its fields, so Bind must run
    /// before BeginGuide and the input callbacks.
    /// </summary>
    private NewGuideBase    mCurrentGuide;                                          //当前新手引导
    private GameObject      mWindow;                                                //目标窗口
    private GameObject      mCloneControl;                                          //控件克隆体
    private UIButtonMessage mCloneButtonMessage;                                    //控件按钮信息
    private Transform       mControl;                                               //目标控件
    /// <summary>
    /// Set in Start; ProcessClosed only advances the guide once this is true.
    /// </summary>
    private bool            mStarted;                                               //是否开始
    /// <summary>
    /// True only after BeginGuide has found the control and built its copy; LateUpdate does nothing
    /// until then.
    /// </summary>
    private bool            mBegined;                                               //是否开始引导
    /// <summary>
    /// Guards against reporting the step twice: every completion path sets it before closing, and
    /// ProcessClosed checks it.
    /// </summary>
    private bool            mDone;                                                  //是否已完成
    /// <summary>
    /// Records that this window set Time.timeScale to 0, so the scale is put back to 1 only when
    /// this window paused it.
    /// </summary>
    private bool            mPaused;                                                //是否已暂停

    /// <summary>
    /// 绑定引导至窗口
    /// </summary>
    /// <param name="window"></param>
    /// <returns></returns>
    public void Bind(GameObject window)
    {
        this.mWindow            = window;
        this.mCurrentGuide      = Singleton<GuideManager>.Instance.CurrentGuide;

        // The arrow, skip button and background stay hidden until BeginGuide has checked the
        // control, so a failed step shows none of them.
        NGUITools.SetActive(transform.Find("Arrow").gameObject, false);                                 //隐藏箭头
        NGUITools.SetActive(transform.Find("ButtonSkip").gameObject, false);                            //隐藏按钮
        NGUITools.SetActive(transform.GetComponent<UISprite>("Frame/Ground").gameObject, false);        //隐藏背景
        StartCoroutine(BeginGuide());
    }

    void Start()
    {
        mStarted    = true;

        // BeginGuide sets mControl only after at least one frame, so this is normally still null
        // when Start runs.
        if (mControl)
        {
            NGUITools.SetActive(mControl.gameObject, true);
        }
    }

    void LateUpdate()
    {
        // Unity's overloaded bool is false for a destroyed object, so !mControl and !mWindow
        // become true once the control or window is gone.
        if (mBegined && !mDone)
        {
            //控件销毁完成 并且控件销毁
            if (mCurrentGuide.DoneType == (Int32)EDoneType.ControlDestroy && !mControl)
            {
                // mDone is set before Close, so ProcessClosed, if it runs during closing, does not
                // call Process a second time.
                mDone   = true;
                Window<GuideWnd>.Close();
                Singleton<GuideManager>.Instance.Process();
            }
            //窗口关闭完成 并且窗口关闭
            else if (mCurrentGuide.DoneType == (Int32)EDoneType.WindowClose && !mWindow)
            {
                mDone   = true;
                Window<GuideWnd>.Close();
                Singleton<GuideManager>.Instance.Process();
            }
        }
    }

    /// <summary>
    /// 处理窗口释放
    /// </summary>
    private void ProcessClosed()
    {
        // Without this reset, a paused step closed early would leave the whole game frozen at
        // timeScale 0.
        if (mPaused)
        {
            mPaused = false;
            Time.timeScale = 1f;
        }

        // A close that no completion path has counted, such as CloseAll sending OnClose or a
        // KeepTime timeout, still moves the guide on.
        if (mStarted && !mDone)
        {
            mDone   = true;
            Singleton<GuideManager>.Instance.Process();
        }
    }

    /// <summary>
    /// 窗口关闭前操作
    /// </summary>
    void OnClose()
    {
        // OnClose and OnDestroy can both run for one window; the second call finds mPaused and
        // mDone already changed and does nothing.
        ProcessClosed();
    }

    /// <summary>
    /// 窗口销毁后操作
    /// </summary>
    void OnDestroy()
    {
        ProcessClosed();
    }

    /// <summary>
    /// First looks for the path from mCurrentGuide.Control below mWindow. If that fails, it splits
    /// the path at the first slash and searches the whole scene for the first part. For example,
    /// "Panel/Grid/Button" becomes GameObject.Find("Panel") followed by Find("Grid/Button"). The
    /// method returns null when either step fails.
    /// </summary>
    Transform FindControl(GameObject window, NewGuideBase guideBase)
    {
        //查找控件
        Transform control   = mWindow.transform.Find(mCurrentGuide.Control);
        if (!control)
        {
            String parent   = mCurrentGuide.Control;
            String child    = null;
            Int32 index     = mCurrentGuide.Control.IndexOf('/');
            // A path with no slash, or one that starts with a slash, is passed whole to
            // GameObject.Find.
            if (index > 0)
            {
                parent      = mCurrentGuide.Control.Substring(0, index);
                child       = mCurrentGuide.Control.Substring(index + 1);
            }

            GameObject parentObject = GameObject.Find(parent);
            control     = parentObject ? parentObject.transform : null;

            //如果子控件不为空
            if (control && !String.IsNullOrEmpty(child))
            {
                control     = control.Find(child);
            }
        }
        return control;
    }

    IEnumerator BeginGuide()
    {
        // Waits one frame, so Start has run and mStarted is true before any close path below can
        // call ProcessClosed.
        yield return null;

        // A step with no control cannot be shown. mDone is still false, so closing the window
        // advances the guide through ProcessClosed instead of skipping it.
        if (String.IsNullOrEmpty(mCurrentGuide.Control))
        {
            Window<GuideWnd>.Close();
            yield break;
        }

        // The target window receives the guide record and can react to it before the control is
        // looked up.
        if (!String.IsNullOrEmpty(mCurrentGuide.SendMessage) && mWindow)
        {
            //发送消息至窗口
            mWindow.SendMessage(mCurrentGuide.SendMessage, mCurrentGuide, SendMessageOptions.DontRequireReceiver);
        }

        if (mWindow)
        {
            FindControl(mWindow, mCurrentGuide);
        }

        // Delay is in milliseconds. For example, Delay 500 at timeScale 1 waits 0.5 s.
        yield return new WaitForSeconds(mCurrentGuide.Delay * Time.timeScale * 0.001f);

        //暂停
        mPaused             = mCurrentGuide.Pause != 0;
        // Time is frozen only after the delay. A press on the copy or closing the window sets it
        // back to 1.
        if (mPaused)
        {
            Time.timeScale  = 0;
        }

        //找不到控件
        mControl            = mWindow ? FindControl(mWindow, mCurrentGuide) : null;
        if (!mControl)
        {
            // A missing control skips the whole guide. OnSkipClicked sets mDone, so the manager
            // receives Skip and not Process.
            UnityEngine.Debug.LogError(String.Format("Can not find control in guide: id={0} step={1} control={2}", mCurrentGuide.ID, mCurrentGuide.Step, mCurrentGuide.Control));
            OnSkipClicked(null);
            Window<GuideWnd>.Close();
            yield break;
        }

        // Setting this enables the destroy and close checks in LateUpdate.
        mBegined            = true;
        // The original is activated so that its bounds and the copy made from it reflect a visible
        // widget.
        mControl.gameObject.SetActive(true);

        //复制控件
        mCloneControl       = Instantiate(mControl.gameObject) as GameObject;

        //删除 控件的开关脚本
        UIToggle toggle     = mCloneControl.GetComponent<UIToggle>();
        // The copy's toggle is removed so clicking the copy does not flip the copy. OnClick flips
        // the original's toggle instead.
        if (toggle)
        {
            Destroy(toggle);
        }

        //克隆控件
        Transform cloneTransform    = mCloneControl.transform;
        // The bounds are measured on the original, relative to the UI root.
        Bounds bounds               = NGUIMath.CalculateRelativeWidgetBounds(WindowsRoot.UI.transform, mControl);

        // The copy is first given the original's parent and local transform. Moving it to this
        // window keeps its world position, because the Transform.parent setter preserves it, so
        // the copy sits exactly over the original.
        cloneTransform.parent       = mControl.parent;
        cloneTransform.localPosition= mControl.localPosition;
        cloneTransform.localRotation= mControl.localRotation;
        cloneTransform.localScale   = mControl.localScale;
        cloneTransform.parent       = transform;

        // A zero centre is treated as "no widget bounds". In that case a 100×100 box around the
        // copy's local position is used instead.
        if (bounds.center == Vector3.zero)
        {
            bounds.center           = cloneTransform.localPosition;
            bounds.size             = new Vector3(100, 100, 1);
        }

        //检测是否在屏幕内
        Camera uiCamera             = NGUITools.FindInParents<Camera>(mControl);
        Rect cameraRect             = uiCamera.pixelRect;

        // The centre and both corners are converted to screen pixels and tested against the
        // camera's pixel rectangle.
        Vector3 curScreenPoint      = uiCamera.WorldToScreenPoint(transform.TransformPoint(bounds.center));
        Vector3 minScreenPoint      = uiCamera.WorldToScreenPoint(transform.TransformPoint(bounds.min));
        Vector3 maxScreenPoint      = uiCamera.WorldToScreenPoint(transform.TransformPoint(bounds.max));
        // 目标和中心以及最小值 和 最大值都在屏幕外
        if (!cameraRect.Contains(curScreenPoint) && !cameraRect.Contains(minScreenPoint) && !cameraRect.Contains(maxScreenPoint))
        {
            // The step is skipped only when all three points are off screen. A control that is
            // partly visible still passes.
            UnityEngine.Debug.LogError(String.Format("The control is outside screen: id={0} step={1} control={2}", mCurrentGuide.ID, mCurrentGuide.Step, mCurrentGuide.Control));
            OnSkipClicked(null);
            Window<GuideWnd>.Close();
            yield break;
        }

        //获取控件信息 并 屏蔽点击消息
        mCloneButtonMessage         = mCloneControl.GetComponent<UIButtonMessage>();
        if (mCloneButtonMessage)
        {
            // The copy's own button message is turned off. OnControlAction sends its function to
            // its target after the guide logic has run.
            mCloneButtonMessage.enabled = false;
        }

        //新增转发组件
        UIForwardEvents forwardEvents   = mCloneControl.AddComponent<UIForwardEvents>();
        // Click, drag and press on the copy arrive as OnClick, OnDrag and OnPress on this object.
        forwardEvents.target            = this.gameObject;
        forwardEvents.onClick           = true;
        forwardEvents.onDrag            = true;
        forwardEvents.onPress           = true;

        UIButton uiButton               = mCloneControl.GetComponent<UIButton>();
        // The copy must accept input even when the original button is disabled.
        if (uiButton && uiButton.isEnabled == false)
        {
            uiButton.isEnabled          = true;
        }

        //显示箭头
        Transform arrowRoot             = transform.Find("Arrow");
        arrowRoot.gameObject.SetActive(true);

        // The Arrow field picks a child by suffix. For example, Arrow 2 selects the child named
        // "Arrow2".
        Transform childNode             = arrowRoot.Find("Arrow" + mCurrentGuide.Arrow);
        if (childNode)
        {
            NGUITools.SetActive(childNode.gameObject, true);

            Vector3 localPos            = childNode.localPosition;
            Vector3 arrowPos            = bounds.center;
            // The arrow root moves to the edge of the bounds on the side where the chosen arrow
            // child sits, and the larger axis of the child's offset decides that side. Example: a
            // child at (-80, 20) has |x| > |y| and x < 0. With bounds centred at (0, 0) and 200
            // wide, the root moves to x = -100. A nonzero NoMove keeps the root at the centre.
            if (mCurrentGuide.NoMove == 0)
            {
                if (Mathf.Abs(localPos.x) > Mathf.Abs(localPos.y))
                {
                    if (localPos.x > 0)
                    {
                        arrowPos.x  += bounds.size.x * 0.5f;
                    }
                    else
                    {
                        arrowPos.x  -= bounds.size.x * 0.5f;
                    }
                }
                else
                {
                    if (localPos.y > 0)
                    {
                        arrowPos.y  += bounds.size.y * 0.5f;
                    }
                    else
                    {
                        arrowPos.y  -= bounds.size.y * 0.5f;
                    }
                }
            }
            arrowRoot.localPosition     = arrowPos;

            UILabel label = childNode.GetComponentInChildren<UILabel>();
            if (label)
            {
                // Text holds a localization key, not the displayed text.
                label.text              = Localization.Get(mCurrentGuide.Text);
            }
        }

        //销毁无用节点
        for (int i = 0; i < arrowRoot.childCount; ++i)
        {
            Transform child             = arrowRoot.GetChild(i);
            // The arrow variants that were not chosen are destroyed, or all of them when none
            // matched. Destroy takes effect at the end of the frame, so childCount does not change
            // during the loop.
            if (child != childNode)
            {
                Destroy(child.gameObject);
            }
        }

        // The skip button shows only when NoSkip is 0, and the background only when HideBG is 0.
        transform.Find("ButtonSkip").gameObject.SetActive(mCurrentGuide.NoSkip == 0);
        NGUITools.SetActive(transform.GetComponent<UISprite>("Frame/Ground").gameObject, mCurrentGuide.HideBG == 0);

        if (mCurrentGuide.KeepTime > 0)
        {
            // KeepTime is in milliseconds. For example, 3000 destroys the window after 3 s, and
            // OnDestroy then advances the guide through ProcessClosed.
            Destroy(gameObject, mCurrentGuide.KeepTime * 0.001f);
        }
    }

    /// <summary>
    /// Input on the copy never reaches the original. This method therefore applies the original's
    /// toggle flip and tween play itself.
    /// </summary>
    private void OnClick()
    {
        //多选
        UIToggle toggle     = mControl ? mControl.GetComponent<UIToggle>() : null;
        //这是对toggle自动播放时的功能支持
        if (toggle && toggle.enabled)
        {
            toggle.value    = !toggle.value;
        }

        //执行自动播放动画
        UIPlayTween playTween = mControl ? mControl.GetComponent<UIPlayTween>() : null;
        if (playTween && playTween.enabled)
        {
            playTween.Play(true);
        }

        // An empty Operation counts as a click.
        if (String.IsNullOrEmpty(mCurrentGuide.Operation) || mCurrentGuide.Operation == "OnClick")
        {
            OnControlAction();
        }
    }

    private void OnPress(Boolean pressed)
    {
        // Any press on the copy unfreezes time, whatever the Operation is.
        if (mPaused)
        {
            Time.timeScale      = 1f;
            mPaused             = false;
        }

        // "OnPress" completes on press down, and "OnRelease" completes when the press is released.
        if ((pressed && mCurrentGuide.Operation == "OnPress") || (!pressed && mCurrentGuide.Operation == "OnRelease"))
        {
            OnControlAction();
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (mCurrentGuide.Operation == "OnDrag")
        {
            OnControlAction();
        }
    }

    /// <summary>
    /// 鼠标操作回调函数
    /// </summary>
    private void OnControlAction()
    {
        // Only ControlAction steps complete here. Other steps still pass the action on to the
        // original handler below, but wait in LateUpdate for a destroy or a close.
        if (!mDone && mCurrentGuide.DoneType == (Int32)EDoneType.ControlAction)
        {
            mDone   = true;
            Window<GuideWnd>.Close();
            Singleton<GuideManager>.Instance.Process();
        }

        //执行之前的事件函数
        if (mCloneButtonMessage && mCloneButtonMessage.target)
        {
            // This runs after Close. The original control is passed as the argument, so the
            // handler sees the real control and not the copy.
            mCloneButtonMessage.target.SendMessage(mCloneButtonMessage.functionName, mControl ? mControl.gameObject : null, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void OnSkipClicked(GameObject go)
    {
        // Setting mDone first means ProcessClosed will not also call Process, so the manager
        // receives only Skip.
        mDone   = true;
        Window<GuideWnd>.Close();
        Singleton<GuideManager>.Instance.Skip();
    }
}
