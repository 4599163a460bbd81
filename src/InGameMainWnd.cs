/*
 * Main lobby window that lights small hint sprites on the sign-in, daily-quest and package
 * buttons, may pop the rating window, and routes button clicks to other windows or scenes.
 * InitHight computes the hints in Awake and again in HandleReopen. Each sub-window opened here is
 * handed HandleReopen after this window hides itself. Update keeps the local player's car at full
 * accelerator with no brake once UnitManager reports a player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InGameMainWnd : BaseWindow
{
    public override bool ResourcesWnd
    {
        get
        {
            return true;
        }
    }

    private LocalPlayer mPlayer;
    /// <summary>
    /// Despite its name, this is the hint sprite under ButtonSignin.
    /// </summary>
    private Transform mHightFirstCharge;
    private Transform mHightDailyQuest;
    private Transform mHightPackage;

    public override void HandleReopen()
    {
        base.HandleReopen();

        InitHight();
    }

    private void Awake()
    {
        mHightFirstCharge = transform.Find("AnchorTopLeft/ButtonSignin/SpriteHight");
        mHightDailyQuest = transform.Find("AnchorBottomRight/ButtonDailyQuest/SpriteHight");
        mHightPackage = transform.Find("AnchorBottomRight/ButtonPackage/SpriteHight");

        InitHight();

        // 弹出评价窗口
        if(!Singleton<PlayerDataManager>.Instance.Data.Comment)
        {
            // 完成任务6以后开始弹出
            if(Singleton<PlayerDataManager>.Instance.Data.Quest.Contains(6))
            {
                // Duration makes the span absolute, so CommentTime must be at least 18000 seconds
                // (five hours) away from now in either direction. The popup also needs the rating
                // flag unset and quest 6 in the completed list.
                var span = DateTime.Now.Subtract(Singleton<PlayerDataManager>.Instance.CommentTime).Duration();
                if(span.TotalSeconds >= 18000)
                {
                    Window<CommentWnd>.Open();
                }
            }
        }
    }

    private void Update()
    {
        // The player is looked up each frame until UnitManager returns one, then cached; driving
        // starts on the frame after it is found.
        if(mPlayer == null)
        {
            mPlayer = Singleton<UnitManager>.Instance.LocalPlayer;
        }
        else
        {
            mPlayer.CarController.SetAccel(1);
            mPlayer.CarController.SetBrake(0);
        }
    }

    // 按键提示
    private void InitHight()
    {
        // The sign-in hint shows whenever the last sign-in fell on a calendar day other than
        // today.
        NGUITools.SetActive(mHightFirstCharge.gameObject,
            Singleton<PlayerDataManager>.Instance.LastSigninTime.Date != DateTime.Now.Date);

        bool showDailyQuestHight = false;
        DailyQuestData dailyQuestData = Singleton<PlayerDataManager>.Instance.RequestDailyQuestData();
        // With no daily quest data the method returns here, so the daily-quest and package hints
        // keep whatever state they had.
        if(dailyQuestData == null)
        {
            return;
        }

        DailyTypeData dailyTypeData = Singleton<PlayerDataManager>.Instance.Data.DailyTypeData;
        
        TaskDaily[] taskDailys = Singleton<TaskDailyManager>.Instance.GetAllItem();
        for(int i = 0; i < taskDailys.Length; i++)
        {
            TaskDaily dailyBase = taskDailys[i];
            // Progress is counted per task type, while the claimed flag is stored per task ID, and
            // a type with no progress entry counts as 0. For example, Target 3, count 4 and no
            // claim record make a claimable task, which lights the hint.
            DailyTypeItemData typeData = dailyTypeData.List.Find(x => x.Type == dailyBase.Type);
            DailyQuestItemData questData = dailyQuestData.List.Find(x => x.ID == dailyBase.ID);
            int count = typeData != null ? typeData.Count : 0;
            if(questData != null && questData.Receive == 1)
            {
                // 已领取
                continue;
            }
            else
            {
                if(count < dailyBase.Target)
                {
                    // 未达成
                    continue;
                }
                else
                {
                    // 可以领取
                    showDailyQuestHight = true;
                    break;
                }
            }
        }

        // 活跃度
        TaskActive[] taskActives = Singleton<TaskActiveManager>.Instance.GetAllItem();
        // Each break only leaves its own loop, so the chest and achievement scans still run after
        // a daily task has set the hint; they can only set it, never clear it.
        for(int i = 0; i < taskActives.Length; i++)
        {
            TaskActive dailyChestBase = taskActives[i];
            // 活跃值不够
            if(Singleton<PlayerDataManager>.Instance.Data.DailyQuestData.Activity < dailyChestBase.Active)
            {
                continue;
            }
            // 是否已领取
            if(!Singleton<PlayerDataManager>.Instance.Data.DailyQuestData.ChestList.Exists(x => x.ID == dailyChestBase.Id))
            {
                showDailyQuestHight = true;
                break;
            }
        }

        // 成就
        AchievementData achievementData  = Singleton<PlayerDataManager>.Instance.Data.AchievementData;
        TaskAchieve[] taskAchieves = Singleton<TaskAchieveManager>.Instance.GetAllItem();
        for(int i = 0; i < taskAchieves.Length; i++)
        {
            TaskAchieve achieveBase = taskAchieves[i];
            // Achievements reuse the same per-type counts as daily tasks but read their claimed
            // flags from AchievementData.
            DailyTypeItemData typeData = dailyTypeData.List.Find(x => x.Type == achieveBase.Type);
            DailyQuestItemData questData = achievementData.List.Find(x => x.ID == achieveBase.Id);
            int count = typeData != null ? typeData.Count : 0;
            if(questData != null && questData.Receive == 1)
            {
                // 已领取
                continue;
            }
            else
            {
                if(count < achieveBase.Target)
                {
                    // 未达成
                    continue;
                }
                else
                {
                    // 可以领取
                    showDailyQuestHight = true;
                    break;
                }
            }
        }

        NGUITools.SetActive(mHightDailyQuest.gameObject, showDailyQuestHight);

        // 升级、抽奖
        bool showPackageHight = false;
        foreach(Item item in Singleton<PlayerDataManager>.Instance.Data.Package.List)
        {
            var itemBase = Singleton<ItemBaseManager>.Instance.GetItem(item.ID);
            if(itemBase == null)
            {
                continue;
            }

            // Holding any item whose base type is 4, 5 or 6 lights the package hint; items missing
            // from the item table are skipped.
            if(itemBase.Type == 4 || itemBase.Type == 5 || itemBase.Type == 6)
            {
                showPackageHight = true;
                break;
            }
        }

        NGUITools.SetActive(mHightPackage.gameObject, showPackageHight);
    }

    //==========================================================================
    // OnClickButton
    //==========================================================================

    private void OnClickButtonEndless(GameObject sender)
    {
        // Endless mode stays locked until quest 12 is in the completed list.
        if(!Singleton<PlayerDataManager>.Instance.Data.Quest.Contains(12))
        {
            Window<MessageWnd>.Open().SetMessage(Localization.Get("提示"), Localization.Get("通关 [FF0000]任务12[-] 解锁挑战模式"), EMessageStyle.OK);
            return;
        }

        Window<InGameMainWnd>.Close();
        Window<FightMainWnd>.Open();
    }
    
    private void OnClickButtonSetup(GameObject sender)
    {
        Window<InGameMainWnd>.Hide();
        Window<SetupWnd>.Open(HandleReopen);
    }

    private void OnClickButtonGarage(GameObject sender)
    {
        // The garage and chest buttons leave the lobby by loading a scene instead of opening a
        // window.
        LoadingHelper.LoadScene(ESceneType.GARAGE);
    }

    private void OnClickButtonChest(GameObject sender)
    {
        LoadingHelper.LoadScene((int)EScene.SHOP);
    }

    private void OnClickButtonQuest(GameObject sender)
    {
        Window<InGameMainWnd>.Hide();
        Window<QuestWnd>.Open(HandleReopen);
    }

    private void OnClickButtonRank(GameObject sender)
    {
        XiaoMiGameSDK.XiaoMiShowGoogleRank();
    }

    private void OnClickButtonFirstCharge(GameObject sender)
    {
        Window<InGameMainWnd>.Hide();
        Window<FirstChargeWnd>.Open(HandleReopen);
    }

    private void OnClickButtonSignin(GameObject sender)
    {
        Window<InGameMainWnd>.Hide();
        Window<SigninWnd>.Open(HandleReopen);
    }

    private void OnClickButtonPackage(GameObject sender)
    {
        Window<InGameMainWnd>.Hide();
        Window<PackageWnd>.Open(HandleReopen);
    }

    private void OnClickButtonShop(GameObject sender)
    {
        Window<InGameMainWnd>.Hide();
        Window<ShopWnd>.Open(HandleReopen).Bind(EShopWnd.ITEM);
    }

    private void OnClickButtonDailyQuest(GameObject sender)
    {
        Window<InGameMainWnd>.Hide();
        Window<DailyQuestWnd>.Open(HandleReopen).Bind(EDailyQuestWnd.DAILY_QUEST);
    }
}
