/*
 * Runs tutorial guides one step at a time. Steps come from NewGuideBaseManager, keyed by guide ID
 * and Step, and mCurrentGuide holds the active step. Window openings either search for a new guide
 * to start or start the current step's window. Process moves to the next step. Completion is sent
 * to PlayerDataManager, whose Guide and Quest lists also answer GuideFinished and QuestFinished.
 */
using UnityEngine;
using System;

/// <summary>
/// 引导管理器
/// </summary>
public class GuideManager : Singleton<GuideManager> {
    /// <summary>
    /// 当前新手引导
    /// </summary>
    private NewGuideBase mCurrentGuide;
    /// <summary>
    /// 获取当前新手引导
    /// </summary>
    public NewGuideBase CurrentGuide { get { return mCurrentGuide; } }
    /// <summary>
    /// 窗口打开
    /// </summary>
    public void OnWindowOpen(GameObject window, string name)
    {
        if (mCurrentGuide == null)
        {
            CheckNewGuide(window);
        }
        else
        {
            // The current step starts only when its own window opens. Other windows are ignored
            // unless they are in CancelWindows.
            if (mCurrentGuide.Window == name)
            {
                StartGuide(window);
            }
            else
            {
                if (mCurrentGuide.CancelWindows != null && Array.Exists(mCurrentGuide.CancelWindows, x => x == name))
                {
                    // A cancel window drops the current guide and searches again, passing the
                    // window that just opened.
                    mCurrentGuide = null;
                    CheckNewGuide(window);
                }
            }
        }
    }
    /// <summary>
    /// 检查进图打开的窗口
    /// </summary>
    public bool CheckNewGuide(GameObject window)
    {
        // Guides run only when the MainScript.Guide flag is set.
        if (!MainScript.Instance.Guide)
        {
            return false;
        }
        if (mCurrentGuide == null && Singleton<PlayerDataManager>.Instance.Data != null)
        {
            var items = Singleton<NewGuideBaseManager>.Instance.GetAllItem();
            for (int i = 0; i < items.Length; i++)
            {
                NewGuideBase item = items[i];
                // Only first steps (Step ≤ 1) can begin a guide. Later steps are reached through
                // Process.
                if (item.Step > 1)
                {
                    continue;
                }

                bool pass = true;
                if (pass && GuideFinished(item.ID))
                {
                    pass = false;
                }
                // A guide is eligible when it is not finished, its PreGuide (if above 0) is
                // finished, and its Quest (if above 0) is finished.
                if (pass && item.PreGuide > 0 && !GuideFinished(item.PreGuide))
                {
                    pass = false;
                }
                if (pass && item.Quest > 0 && !QuestFinished(item.Quest))
                {
                    pass = false;
                }

                if (pass)
                {
                    GameObject go = window;
                    // Instantiated Unity objects get the "(Clone)" suffix, so window objects are
                    // matched by that name.
                    string name = item.Window + "(Clone)";

                    // When a window is given, the guide starts only if it is that exact window.
                    // When window is null, the search looks for an already open window under
                    // WindowsRoot.UI.
                    if (window)
                    {
                        if (window.name != name)
                        {
                            go = null;
                        }
                    }
                    else
                    {
                        var child = WindowsRoot.UI.transform.Find(name);
                        go = child ? child.gameObject : null;
                    }

                    if (go)
                    {
                        mCurrentGuide = item;
                        StartGuide(go);
                        // The first eligible item in GetAllItem order wins.
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 开始进行新手指引
    /// </summary>
    private void StartGuide(GameObject window)
    {
        Debug.LogWarningFormat("新手引导步骤: ID[{0}] Name[{1}] Step[{2}]", mCurrentGuide.ID, mCurrentGuide.Name, mCurrentGuide.Step);
        Window<GuideWnd>.Open().Bind(window);
    }
    /// <summary>
    /// 执行
    /// </summary>
    public void Process()
    {
        if (mCurrentGuide != null)
        {
            // A step with Finished > 0 ends the guide. Otherwise the next step is (ID, Step + 1):
            // guide 3 at step 2 looks up (3, 3), and a missing entry completes the guide.
            if (mCurrentGuide.Finished > 0)
            {
                RequestGuideFinish(mCurrentGuide.ID);
            }
            else
            {
                int id = mCurrentGuide.ID;
                mCurrentGuide = Singleton<NewGuideBaseManager>.Instance.GetItem(id, mCurrentGuide.Step + 1);

                if (mCurrentGuide == null)
                {
                    RequestGuideFinish(id);
                }
                else
                {
                    var child = WindowsRoot.UI.transform.Find(mCurrentGuide.Window + "(Clone)");
                    // If the next step's window is not open, the step waits until OnWindowOpen
                    // reports that window.
                    if (child)
                    {
                        StartGuide(child.gameObject);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 跳过
    /// </summary>
    public void Skip()
    {
        if (mCurrentGuide != null)
        {
            RequestGuideFinish(mCurrentGuide.ID);
        }
        mCurrentGuide = null;
    }
    /// <summary>
    /// 请求引导完成
    /// </summary>
    private void RequestGuideFinish(int id)
    {
        // The guide is cleared before the check, so it ends even if it was already recorded as
        // finished.
        mCurrentGuide = null;
        if (GuideFinished(id))
        {
            return;
        }
        Singleton<PlayerDataManager>.Instance.RequestGuideFinish(id);
        Debug.LogWarningFormat("完成引导: ID[{0}]", id);
    }
    /// <summary>
    /// 检查引导是否完成
    /// </summary>
    public bool GuideFinished(int id)
    {
        // Requires player data to be loaded. CheckNewGuide checks Data before it calls this.
        return Singleton<PlayerDataManager>.Instance.Data.Guide.Contains(id);
    }
    /// <summary>
    /// 检查任务是否完成
    /// </summary>
    public bool QuestFinished(int id)
    {
        return Singleton<PlayerDataManager>.Instance.Data.Quest.Contains(id);
    }
}
