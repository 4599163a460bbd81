/*
 * Shows two tabs, daily quests and achievements, built from config tables and the player's
 * progress records, plus three activity chest buttons. Bind or a tab toggle sets mType and calls
 * InitType, which rebuilds the active tab's list from a hidden template row and then refreshes the
 * chests. Each successful claim calls InitType again, so the whole view is rebuilt from the
 * updated data. Every row carries its config entry as user data, which the claim handlers read
 * back from the button's parent. Rows end up ordered claimable first, in progress in between,
 * claimed last.
 */
using UnityEngine;

public class DailyQuestWnd : BaseWindow
{
    /// <summary>
    /// Selects the tab; InitType switches on it, and a value other than the two tabs builds no list
    /// but still refreshes the chests.
    /// </summary>
    private EDailyQuestWnd mType;

    private Transform mDailyQuest;
    private Transform mAchievement;

    private UIToggle mToggleDailyQuest;
    private UIToggle mToggleAchievement;

    /// <summary>
    /// Chest buttons named 1, 2 and 3; their names are parsed as activity reward IDs.
    /// </summary>
    private UIButton mButtonChest1;
    private UIButton mButtonChest2;
    private UIButton mButtonChest3;

    public override bool ResourcesWnd
    {
        get { return true; }
    }

    /// <summary>
    /// Opens the in-game main window only if it does not already exist, so closing never creates a
    /// second instance.
    /// </summary>
    public override void OnClickClose(GameObject sender)
    {
        Window<DailyQuestWnd>.Close();

        if (!Window<InGameMainWnd>.Exist)
        {
            Window<InGameMainWnd>.Open();
        }
    }

    private void Awake()
    {
        mDailyQuest = transform.Find("DailyQuest");
        mAchievement = transform.Find("Achievement");

        mToggleDailyQuest = transform.GetComponent<UIToggle>("ToggleDailyQuest");
        mToggleAchievement = transform.GetComponent<UIToggle>("ToggleAchievement");

        mButtonChest1 = transform.GetComponent<UIButton>("DailyQuest/1");
        mButtonChest2 = transform.GetComponent<UIButton>("DailyQuest/2");
        mButtonChest3 = transform.GetComponent<UIButton>("DailyQuest/3");
    }

    public void Bind(EDailyQuestWnd type)
    {
        mType = type;

        InitType();
    }

    private void InitType()
    {
        switch (mType)
        {
            case EDailyQuestWnd.DAILY_QUEST :
            {
                // Setting the toggle value keeps the tab highlight in step when the type comes
                // from Bind rather than a click.
                mToggleDailyQuest.value = true;

                InitDailyQuest();
                break;
            }

            case EDailyQuestWnd.ACHIEVEMENT :
            {
                mToggleAchievement.value = true;

                InitAchievement();
                break;
            }
        }

        // Chests are refreshed after either tab, since their state depends only on daily activity
        // and claim records, not on the visible tab.
        InitDailyChest(mButtonChest1);
        InitDailyChest(mButtonChest2);
        InitDailyChest(mButtonChest3);
    }

    private void InitDailyQuest()
    {
        NGUITools.SetActive(mDailyQuest.gameObject, true);
        NGUITools.SetActive(mAchievement.gameObject, false);

        UIGrid grid = mDailyQuest.GetComponent<UIGrid>("Scroll View/ItemGrid");
        Transform item = mDailyQuest.Find("Scroll View/ItemGrid/ItemControl");

        UILabel labelActivity = mDailyQuest.GetComponent<UILabel>("SliderActivity/LabelActivity");
        UISlider sliderActivity = mDailyQuest.GetComponent<UISlider>("SliderActivity");

        // The template row is hidden so only clones show; each clone is made active again after it
        // is added.
        NGUITools.SetActive(item.gameObject, false);

        // 初始化
        foreach (Transform child in grid.GetChildList())
        {
            NGUITools.Destroy(child.gameObject);
        }

        // A null result returns early, leaving the list emptied and the activity bar unchanged.
        DailyQuestData dailyQuestData = Singleton<PlayerDataManager>.Instance.RequestDailyQuestData();

        if (dailyQuestData == null)
        {
            return;
        }

        DailyTypeData dailyTypeData = Singleton<PlayerDataManager>.Instance.Data.DailyTypeData;

        // Activity is shown against a fixed maximum of 100: an activity of 45 shows 45/100 and
        // sets the slider to 0.45.
        labelActivity.text = string.Format(Localization.Get("活跃度: {0}/{1}"), dailyQuestData.Activity, 100);
        sliderActivity.value = dailyQuestData.Activity / 100f;

        foreach (TaskDaily itemBase in Singleton<TaskDailyManager>.Instance.GetAllItem())
        {
            GameObject clone = NGUITools.AddChild(grid.gameObject, item.gameObject);

            NGUITools.SetActive(clone, true);

            // The row keeps its TaskDaily so OnClickButtonReceiveDailyQuest can tell which quest
            // to claim.
            clone.SetUserData(itemBase);

            // Progress is counted per task type, so all quests of one type read the same count; a
            // type with no record counts as 0.
            DailyTypeItemData itemTypeData = dailyTypeData.List.Find(x => x.Type == itemBase.Type);
            DailyQuestItemData itemQuestData = dailyQuestData.List.Find(x => x.ID == itemBase.ID);

            UILabel labelName = clone.transform.GetComponent<UILabel>("LabelName");
            UILabel count = clone.transform.GetComponent<UILabel>("LabelCount");

            Transform buttonReceive = clone.transform.Find("ButtonReceiveDailyQuest");
            Transform labelDone = clone.transform.Find("LabelDone");
            Transform labelUnDone = clone.transform.Find("LabelUnDone");

            UIGrid itemGrid = clone.transform.GetComponent<UIGrid>("ItemGrid");
            Transform itemReqard = clone.transform.Find("ItemGrid/ItemControl");

            NGUITools.SetActive(itemReqard.gameObject, false);

            int finishBaseCount = itemTypeData != null ? itemTypeData.Count : 0;

            labelName.text = string.Format(Localization.Get(Singleton<TaskTypeManager>.Instance.GetItem(itemBase.Type).Desc), itemBase.Target);
            count.text = string.Format("{0}/{1}", finishBaseCount, itemBase.Target);

            // Three states: claimed when Receive is 1; in progress when the count is below the
            // target, e.g. 3 of 5; otherwise claimable, e.g. 5 or more of 5, which shows the claim
            // button and moves the row to the top.
            if (itemQuestData != null && itemQuestData.Receive == 1)
            {
                clone.transform.SetAsLastSibling();

                NGUITools.SetActive(buttonReceive.gameObject, false);
                NGUITools.SetActive(labelDone.gameObject, true);
                NGUITools.SetActive(labelUnDone.gameObject, false);
            }
            else
            if (finishBaseCount < itemBase.Target)
            {
                NGUITools.SetActive(buttonReceive.gameObject, false);
                NGUITools.SetActive(labelDone.gameObject, false);
                NGUITools.SetActive(labelUnDone.gameObject, true);
            }
            else
            {
                clone.transform.SetAsFirstSibling();

                NGUITools.SetActive(buttonReceive.gameObject, true);
                NGUITools.SetActive(labelDone.gameObject, false);
                NGUITools.SetActive(labelUnDone.gameObject, false);
            }

            // Rewards are added only when the reward ID resolves; otherwise the row shows no
            // reward items.
            RewardBase rewardBase = Singleton<RewardBaseManager>.Instance.GetItem(itemBase.RewardItem);

            if (rewardBase != null)
            {
                UIHelper.AddRewardItems(rewardBase, itemGrid, itemReqard, false);
            }
        }

        MoveClaimedLast(grid);

        // Lays out the children in their final sibling order.
        grid.Reposition();
    }

    /// <summary>
    /// Builds the achievement tab the same way as the daily list, but claim records come from
    /// AchievementData and the reward is a single gem amount written to the row's reward item.
    /// </summary>
    private void InitAchievement()
    {
        NGUITools.SetActive(mDailyQuest.gameObject, false);
        NGUITools.SetActive(mAchievement.gameObject, true);

        UIGrid grid = mAchievement.GetComponent<UIGrid>("Scroll View/ItemGrid");
        Transform item = mAchievement.Find("Scroll View/ItemGrid/ItemControl");

        NGUITools.SetActive(item.gameObject, false);

        // 初始化
        foreach (Transform child in grid.GetChildList())
        {
            NGUITools.Destroy(child.gameObject);
        }

        DailyTypeData dailyTypeData = Singleton<PlayerDataManager>.Instance.Data.DailyTypeData;
        AchievementData achievementData = Singleton<PlayerDataManager>.Instance.Data.AchievementData;

        foreach (TaskAchieve achieveBase in Singleton<TaskAchieveManager>.Instance.GetAllItem())
        {
            GameObject clone = NGUITools.AddChild(grid.gameObject, item.gameObject);

            NGUITools.SetActive(clone, true);

            clone.SetUserData(achieveBase);

            // Achievements read the same per-type counters as daily quests.
            DailyTypeItemData itemTypeData = dailyTypeData.List.Find(x => x.Type == achieveBase.Type);
            DailyQuestItemData itemQuestData = achievementData.List.Find(x => x.ID == achieveBase.Id);

            UILabel labelName = clone.transform.GetComponent<UILabel>("LabelName");
            UILabel count = clone.transform.GetComponent<UILabel>("LabelCount");

            Transform buttonReceive = clone.transform.Find("ButtonReceiveAchievement");
            Transform labelDone = clone.transform.Find("LabelDone");
            Transform labelUnDone = clone.transform.Find("LabelUnDone");

            ItemControl itemControl = clone.transform.GetComponent<ItemControl>("ItemGrid/ItemControl");
            itemControl.Gem = achieveBase.RewardDiamond;

            int finishBaseCount = itemTypeData != null ? itemTypeData.Count : 0;

            labelName.text = string.Format(Localization.Get(Singleton<TaskTypeManager>.Instance.GetItem(achieveBase.Type).Desc), achieveBase.Target);
            count.text = string.Format("{0}/{1}", finishBaseCount, achieveBase.Target);

            if (itemQuestData != null && itemQuestData.Receive == 1)
            {
                clone.transform.SetAsLastSibling();

                NGUITools.SetActive(buttonReceive.gameObject, false);
                NGUITools.SetActive(labelDone.gameObject, true);
                NGUITools.SetActive(labelUnDone.gameObject, false);
            }
            else
            if (finishBaseCount < achieveBase.Target)
            {
                NGUITools.SetActive(buttonReceive.gameObject, false);
                NGUITools.SetActive(labelDone.gameObject, false);
                NGUITools.SetActive(labelUnDone.gameObject, true);
            }
            else
            {
                clone.transform.SetAsFirstSibling();

                NGUITools.SetActive(buttonReceive.gameObject, true);
                NGUITools.SetActive(labelDone.gameObject, false);
                NGUITools.SetActive(labelUnDone.gameObject, false);
            }
        }

        MoveClaimedLast(grid);

        grid.Reposition();
    }

    private void OnToggleDailyQuest(GameObject sender)
    {
        mType = EDailyQuestWnd.DAILY_QUEST;

        InitType();
    }

    private void OnToggleAchievement(GameObject sender)
    {
        mType = EDailyQuestWnd.ACHIEVEMENT;

        InitType();
    }

    private void OnClickButtonReceiveDailyQuest(GameObject sender)
    {
        // The clicked button is a direct child of the row, so its parent holds the TaskDaily
        // stored when the row was built; a missing entry ends the click silently.
        TaskDaily itemBase = sender.transform.parent.gameObject.GetUserData<TaskDaily>();

        if (itemBase == null)
        {
            return;
        }

        // A failed claim shows an error box and leaves the list as it is; success rebuilds the tab
        // and chests.
        if (!Singleton<PlayerDataManager>.Instance.RequestReceiveDailyQuest(itemBase.ID))
        {
            Window<MessageWnd>.Open().SetMessage("错误", "数据异常", EMessageStyle.OK);
        }
        else
        {
            InitType();
        }
    }

    private void OnClickButtonReceiveDailyQuestChest(GameObject sender)
    {
        // The button name is parsed as the TaskActive ID; int.Parse throws on a non-numeric name.
        TaskActive taskActiveBase = Singleton<TaskActiveManager>.Instance.GetItem(int.Parse(sender.name));

        if (taskActiveBase == null)
        {
            return;
        }

        // Repeats the activity check from InitDailyChest, so a click below the threshold does
        // nothing.
        if (Singleton<PlayerDataManager>.Instance.Data.DailyQuestData.Activity < taskActiveBase.Active)
        {
            return;
        }

        if (Singleton<PlayerDataManager>.Instance.RequestReceiveDailyQuestChest(taskActiveBase.Id))
        {
            InitType();
        }
    }

    private void OnClickButtonReceiveAchievement(GameObject sender)
    {
        TaskAchieve itemBase = sender.transform.parent.gameObject.GetUserData<TaskAchieve>();

        if (itemBase == null)
        {
            return;
        }

        if (Singleton<PlayerDataManager>.Instance.RequestReceiveAchievement(itemBase.Id))
        {
            InitType();
        }
        else
        {
            Window<MessageWnd>.Open().SetMessage("错误", "数据异常", EMessageStyle.OK);
        }
    }

    /// <summary>
    /// Puts one chest button in one of three states. Example with a threshold of 60: activity 45
    /// disables it and hides its highlight; activity 60 with no claim record enables it with the
    /// highlight; once a claim record exists, the whole button is hidden.
    /// </summary>
    private void InitDailyChest(UIButton button)
    {
        TaskActive taskActiveBase = Singleton<TaskActiveManager>.Instance.GetItem(int.Parse(button.name));

        if (taskActiveBase == null)
        {
            return;
        }

        Transform hight = button.transform.Find("Hight");

        if (Singleton<PlayerDataManager>.Instance.Data.DailyQuestData.Activity < taskActiveBase.Active)
        {
            button.isEnabled = false;
            NGUITools.SetActive(hight.gameObject, false);
            return;
        }

        // ChestList holds the chests already claimed, matched by TaskActive ID.
        if (!Singleton<PlayerDataManager>.Instance.Data.DailyQuestData.ChestList.Exists(x => x.ID == taskActiveBase.Id))
        {
            button.isEnabled = true;
            NGUITools.SetActive(hight.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(button.gameObject, false);
        }
    }

    // Rows made after a claimed one land behind it: move the claimed rows last once all are made.
    private void MoveClaimedLast(UIGrid grid)
    {
        foreach (Transform child in grid.GetChildList())
        {
            if (child.Find("LabelDone").gameObject.activeSelf)
            {
                child.SetAsLastSibling();
            }
        }
    }
}
