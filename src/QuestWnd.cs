/*
 * Quest list window. Awake hides the row template, and Start records the player's current quest
 * and starts the Init coroutine. Init builds one row per task with its name, target text, done
 * mark and rewards, then centers the scroll view on the current quest's row. The start button
 * loads scene 5000, passing first through the double-gold offer when an ad can play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestWnd : BaseWindow
{
    private UIGrid mItemGrid;
    private Transform mItemControl;
    private UICenterOnChild mCenterOnChild;

    private Task mCurrentQuest;

    public override void OnClickClose(GameObject sender)
    {
        Window<QuestWnd>.Close();
    }

    private void Awake()
    {
        mItemGrid = transform.GetComponent<UIGrid>("Scroll View/ItemGrid");
        mItemControl = transform.Find("Scroll View/ItemGrid/ItemControl");
        mCenterOnChild = transform.GetComponent<UICenterOnChild>("Scroll View");

        NGUITools.SetActive(mItemControl.gameObject, false);
    }

    private void Start()
    {
        mCurrentQuest = Singleton<PlayerDataManager>.Instance.CurrentQuest();

        StartCoroutine(Init());
    }

    // 初始化
    private IEnumerator Init()
    {
        // 清空
        foreach(Transform tran in mItemGrid.GetChildList())
        {
            NGUITools.Destroy(tran.gameObject);
        }

        Transform currentSpring = null;

        // 任务实例化
        Task[] tasks = Singleton<TaskManager>.Instance.GetAllItem();
        for(int i = 0; i < tasks.Length; i++)
        {
            Task quest = tasks[i];
            GameObject go = NGUITools.AddChild(mItemGrid.gameObject, mItemControl.gameObject);
            NGUITools.SetActive(go, true);

            UILabel labelName = go.transform.GetComponent<UILabel>("LabelName");
            UILabel labelTarget = go.transform.GetComponent<UILabel>("LabelTarget");
            UIGrid itemGrid = go.transform.GetComponent<UIGrid>("ItemGrid");
            Transform item = go.transform.Find("ItemGrid/ItemControl");
            Transform done = go.transform.Find("SpriteDone");
            NGUITools.SetActive(item.gameObject, false);

            labelName.text = string.Format(Localization.Get("任务{0}"), quest.Id);
            // The task type's Desc is a localized format string whose {0} takes the task's Target.
            labelTarget.text = string.Format(Localization.Get(Singleton<TaskTypeManager>.Instance.GetItem(quest.Type).Desc), quest.Target);
            // 是否完成
            NGUITools.SetActive(done.gameObject, Singleton<PlayerDataManager>.Instance.Data.Quest.Contains(quest.Id));

            // 奖励
            RewardBase rewardBase = Singleton<RewardBaseManager>.Instance.GetItem(quest.RewardId);
            if(rewardBase == null)
            {
                // A missing reward row is only logged; the quest row is still shown, without
                // rewards.
                Debug.LogErrorFormat("找不到表格数据RewardBase QuestID[{0}] RewardBaseID[{1}]", quest.Id, quest.RewardId);
            }
            else
            {
                UIHelper.AddRewardItems(rewardBase, itemGrid, item, false);
            }

            if(mCurrentQuest != null && mCurrentQuest.Id == quest.Id)
            {
                currentSpring = go.transform;
            }
        }

        mItemGrid.Reposition();

        // Centering waits for the end of the frame so the positions set by Reposition are in place
        // first.
        yield return new WaitForEndOfFrame();
        if(currentSpring != null)
        {
            mCenterOnChild.CenterOn(currentSpring);
        }
    }

    //==========================================================================
    // OnClickButton
    //==========================================================================

    private void OnClickButtonStart(GameObject sender)
    {
        // With no current quest the button does nothing.
        if(mCurrentQuest == null)
        {
            return;
        }

        if(XiaoMiGameSDK.AdmobCanPlay())
        {
            // When an ad is ready, the scene load is deferred to the offer window's
            // ConfirmHandler, which runs whether the player watches or cancels.
            Window<QuestDoubleWnd>.Open().ConfirmHandler = delegate()
            {
                LoadingHelper.LoadScene(5000);
            };
        }
        else
        {
            // Without a ready ad, one is requested for a later offer and the scene loads at once.
            XiaoMiGameSDK.AdmobRequest(1);
            LoadingHelper.LoadScene(5000);
        }
    }
}
