/*
 * Keeps one open window of type T in static state. OpenWindow loads a Resources prefab named after
 * the type, creates it under WindowsRoot.UI, notifies the guide manager and calls the window's
 * open hook. Close calls the window's close hook, clears the instance and fires the one-time
 * OnClose callback. CloseAll and UpdateResources work on every child of the UI root, not only on
 * T.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 窗口管理器
/// </summary>
public class Window<T> where T : BaseWindow
{
    /// <summary>
    /// Static fields belong to each constructed type, so Window&lt;MessageWnd&gt; and
    /// Window&lt;GuideWnd&gt; each hold their own instance and callback.
    /// </summary>
    private static T mInstance;

    /// <summary>
    /// 窗口关闭回调函数
    /// </summary>
    public static Action OnClose = null;

    //获取实类实例
    public static T Instance
    {
        get { return mInstance; }
    }

    /// <summary>
    /// 目前窗口是否存在
    /// </summary>
    public static Boolean Exist
    {
        get { return mInstance != null; }
    }

    /// <summary>
    /// 打开一个窗口
    /// </summary>
    /// <returns></returns>
    public static T Open()
    {
        return OpenWindow();
    }

    /// <summary>
    /// 打开一个窗口
    /// </summary>
    /// <param name="handler">关闭窗口回调函数</param>
    /// <returns></returns>
    public static T Open(Action handler)
    {
        // Replaces any earlier callback. Open() without a handler keeps the callback that is
        // already stored.
        OnClose     = handler;
        return OpenWindow();
    }

    /// <summary>
    /// 关闭当前窗口
    /// </summary>
    /// <returns></returns>
    public static void Close()
    {
        if (mInstance)
        {
            CloseWindow();
        }
    }

    /// <summary>
    /// 显示当前窗口
    /// </summary>
    public static void Show()
    {
        if (mInstance)
        {
            ShowWindow();
        }
    }

    /// <summary>
    /// 隐藏当前窗口
    /// </summary>
    public static void Hide()
    {
        if (mInstance)
        {
            HideWindow();
        }
    }

    #region 私有方法

    /// <summary>
    /// 打开窗口
    /// </summary>
    /// <returns></returns>
    public static T OpenWindow()
    {
        //创建预制体，路径和名字为类名
        String path         = typeof(T).ToString();
        // The path is the full type name. For example, MessageWnd loads the prefab "MessageWnd"
        // from Resources.
        GameObject res      = Resources.Load<GameObject>(path);
        if(!res)
        {
            Debug.LogErrorFormat("Window: 找不到预设体[{0}]", path);
            return null;
        }

        //如果已打开窗口 则重新生成窗口
        if (mInstance)
        {
            // Reopening destroys the old object directly, without running its close hook or the
            // OnClose callback.
            NGUITools.Destroy(mInstance.gameObject);
        }

        //唯一父节点底下生成新的GameObject对象
        GameObject go       = NGUITools.AddChild(WindowsRoot.UI, res);
        mInstance           = go.GetComponent<T>();

        //否则向GameObject添加窗口类
        if (mInstance == null)
        {
            mInstance   = go.AddComponent<T>();
        }

        // The guide manager sees the new object before the window's own open hook runs.
        Singleton<GuideManager>.Instance.OnWindowOpen(go, path);
        mInstance.OnWindowOpen();

        return mInstance;
    }

    //关闭窗口
    public static void CloseWindow()
    {
        mInstance.OnWindowClose();

        mInstance   = null;
        // Cleared before the call, so a callback that opens this window again keeps its new handler.
        Action handler = OnClose;
        OnClose     = null;
        if (handler != null)
            handler();
    }

    //显示窗口
    public static void ShowWindow()
    {
        if (mInstance)
        {
            NGUITools.SetActive(mInstance.gameObject, true);
        }
    }

    //隐藏窗口
    public static void HideWindow()
    {
        if (mInstance)
        {
            NGUITools.SetActive(mInstance.gameObject, false);
        }
    }

    //关闭指定窗口类型的所有窗口【除了首发窗口】
    public static void CloseAll(Boolean self)
    {
        Transform root      = WindowsRoot.UI.transform;
        //储存需要删除窗体的链表
        List<Transform> list= new List<Transform>();

        // Children are collected first and destroyed afterwards, so the loop is not affected by
        // the deletions. When self is true, this type's current instance is kept.
        for (Int32 i = 0; i < root.childCount; ++i)
        {
            Transform child = root.GetChild(i);

            //首发窗口跳过
            if (self && mInstance && child == mInstance.transform)
            {
                continue;
            }

            list.Add(child);
        }

        //查找链表
        for (Int32 i = 0; i < list.Count; i++)
        {
            Transform obj   = list[i];

            //删除前调用回调函数 然后删除
            obj.SendMessage("OnClose", SendMessageOptions.DontRequireReceiver);
            NGUITools.Destroy(obj);
        }
    }

    public static void UpdateResources(PlayerData data)
    {
        //刷新所有窗体中的角色信息
        if (data != null)
        {
            Transform root = WindowsRoot.UI.transform;
            for (Int32 i = 0; i < root.childCount; ++i)
            {
                // GetComponent<BaseWindow> also finds subclasses, so every window type is
                // refreshed.
                BaseWindow win = root.GetChild(i).GetComponent<BaseWindow>();
                if (win != null)
                {
                    win.UpdateResources(data);
                }
            }
        }
    }

    #endregion
}
