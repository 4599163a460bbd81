/*
 * Runs a quest mission on top of GameLevel. OnAwake takes the current Task from PlayerDataManager.
 * Each counter override calls the base counter first, then, if the quest type matches, compares
 * the count with Target, calls OnWin when it is reached and refreshes the progress text. Type
 * codes used: 1 time, 2 police cars, 3 items, 4 gold, 19 trees, 20 water cars, 21 deliveries. A
 * win submits the results, and a loss offers revives limited by the number of ReliveManager
 * entries.
 */
using UnityEngine;

/// <summary>
/// 任务关卡类
/// </summary>
public class QuestLevel : GameLevel {
    /// <summary>
    /// 实例
    /// </summary>
    public static QuestLevel Instance { get; private set; }
    /// <summary>
    /// 任务数据
    /// </summary>
    private Task mCurrentQuest;
    public Task CurrentQuest { get { return mCurrentQuest; } }
    /// <summary>
    /// 复活次数
    /// </summary>
    private int mReviveCount;
    /// <summary>
    /// 执行
    /// </summary>
    public override void OnAwake()
    {
        Instance = this;
        // Instance and the quest are set before base.OnAwake runs.
        mCurrentQuest = Singleton<PlayerDataManager>.Instance.CurrentQuest();
        base.OnAwake();
    }
    /// <summary>
    /// 关卡加载完成
    /// </summary>
    public override void OnLoadingFinished()
    {
        base.OnLoadingFinished();

        // Shows the localized goal text: the quest type's localized description is used as a
        // format string, with Target as its argument.
        Window<FightMainWnd>.Open().BindQuestText(Localization.Get("任务目标: ") + string.Format(Localization.Get(Singleton<TaskTypeManager>.Instance.GetItem(mCurrentQuest.Type).Desc), mCurrentQuest.Target));
    }
    /// <summary>
    /// 战斗
    /// </summary>
    public override void OnFight()
    {
        // When the fight starts, the goal text is cleared and replaced with progress for the quest
        // type. Types not listed in the switch show no progress.
        if (Window<FightMainWnd>.Exist)
        {
            Window<FightMainWnd>.Instance.BindQuestText(string.Empty);
        }

        if (Window<FightMainWnd>.Exist)
        {
            switch (mCurrentQuest.Type)
            {
                case 1:
                    Window<FightMainWnd>.Instance.UpdateDesc((int)EQuestEvent.TIMEOUT, mLevelTime, mCurrentQuest.Target);
                    break;
                case 2:
                    Window<FightMainWnd>.Instance.UpdateDesc((int)EQuestEvent.KILL_UNIT_POLICE, PoliceCar, mCurrentQuest.Target);
                    break;
                case 3:
                    Window<FightMainWnd>.Instance.UpdateDesc((int)EQuestEvent.PICK_ITEM, SceneItem, mCurrentQuest.Target);
                    break;
                case 4:
                    Window<FightMainWnd>.Instance.UpdateDesc((int)EQuestEvent.PICK_GOLD, SceneGold, mCurrentQuest.Target);
                    break;
                case 19:
                    Window<FightMainWnd>.Instance.UpdateDesc((int)EQuestEvent.KILL_TREE, SceneTree, mCurrentQuest.Target);
                    break;
                case 20:
                    Window<FightMainWnd>.Instance.UpdateDesc((int)EQuestEvent.KILL_POLICE_IN_WATER, WaterCar, mCurrentQuest.Target);
                    break;
                case 21:
                    Window<FightMainWnd>.Instance.UpdateDesc((int)EQuestEvent.DELIVER_COUNT, SceneGoods, mCurrentQuest.Target);
                    break;
            }
        }

        base.OnFight();
    }
    /// <summary>
    /// 胜利
    /// </summary>
    public override void OnWin()
    {
        // An open FightLoseWnd blocks settlement. Because a successful win opens that window,
        // later OnWin calls from continued counting are skipped.
        if (!Window<FightLoseWnd>.Exist)
        {
            if (Window<FightMainWnd>.Exist)
            {
                Window<FightMainWnd>.Close();
            }

            // Level value passed is (Level × 10 + Money), doubled with DoubleGold: Level 3 and
            // Money 50 give 80, or 160 when doubled. Reward gold is added only if the request
            // returns true and the reward record exists.
            if (Singleton<PlayerDataManager>.Instance.RequestQuestLevel(mCurrentQuest.Id, (Level * 10 + Money) * (DoubleGold ? 2 : 1), Fraction, SceneGold, PoliceCar, SceneItem, SceneTree, WaterCar, SceneGoods))
            {
                RewardBase reward = Singleton<RewardBaseManager>.Instance.GetItem(mCurrentQuest.RewardId);
                if (reward != null)
                {
                    AddQuestMoney(reward.Gold);

                    // The result window is also used for a win, with StateDead set to 3 before it
                    // opens.
                    FightLoseWnd.StateDead = 3;
                    Window<FightLoseWnd>.Open();
                }
            }
        }

        base.OnWin();
    }
    /// <summary>
    /// 失败
    /// </summary>
    public override void OnLose()
    {
        if (!Window<FightLoseWnd>.Exist)
        {
            mReviveCount++;
            // Revives are limited by the number of relive entries. With 2 entries, losses 1 and 2
            // offer a revive and loss 3 opens the lose window.
            if (mReviveCount > Singleton<ReliveManager>.Instance.GetAllItem().Length)
            {
                Window<FightLoseWnd>.Open();
            }
            else
            {
                // Invoke looks the method up by its name string, so renaming DelayLose needs this
                // string changed too.
                Invoke("DelayLose", 0.3f);
            }
        }

        base.OnLose();
    }
    /// <summary>
    /// 延时失败
    /// </summary>
    private void DelayLose()
    {
        if (Window<FightMainWnd>.Exist)
        {
            Window<FightMainWnd>.Hide();
        }

        // The relive entry is looked up by the current revive count.
        Relive item = Singleton<ReliveManager>.Instance.GetItem(mReviveCount);
        Window<SceneReviveWnd>.Open().Bind(item);
        Window<SceneReviveWnd>.Instance.ConfirmHandler = () =>
        {
            LocalPlayer localPlayer = Singleton<UnitManager>.Instance.LocalPlayer;
            localPlayer.Revive();

            if (ProceduralWorld.Instance != null)
            {
                // Random.Range with ints excludes the upper bound, so any respawn point can be
                // picked.
                Transform point = ProceduralWorld.Instance.CurrentTilesInfo.RespawnPoint[Random.Range(0, ProceduralWorld.Instance.CurrentTilesInfo.RespawnPoint.Length)];
                // The body is made kinematic and its velocities are zeroed so that the teleport is
                // not affected by physics. DelayIsKinematic turns physics back on 0.1 s later.
                localPlayer.Rigidbody.isKinematic = true;
                localPlayer.Transform.position = point.position + Vector3.up;
                localPlayer.Transform.rotation = point.rotation;
                localPlayer.Rigidbody.velocity = Vector3.zero;
                localPlayer.Rigidbody.angularVelocity = Vector3.zero;

                Invoke("DelayIsKinematic", 0.1f);
            }

            if (Window<FightMainWnd>.Exist)
            {
                Window<FightMainWnd>.Show();
            }
        };
        // Declining the revive opens the lose window.
        Window<SceneReviveWnd>.Instance.CancleHandler = () =>
        {
            Window<FightLoseWnd>.Open();
        };
    }
    /// <summary>
    /// 延时是否运动学
    /// </summary>
    private void DelayIsKinematic()
    {
        LocalPlayer localPlayer = Singleton<UnitManager>.Instance.LocalPlayer;
        localPlayer.Rigidbody.isKinematic = false;
    }
    /// <summary>
    /// 关卡退出
    /// </summary>
    public override void OnExit()
    {
        if (Window<FightMainWnd>.Exist)
        {
            Window<FightMainWnd>.Close();
        }

        base.OnExit();
    }
    /// <summary>
    /// 增加关卡时间
    /// </summary>
    public override void AddTime()
    {
        // The base counter is updated before the comparison, so the check sees the new time.
        base.AddTime();

        if (mCurrentQuest.Type == 1)
        {
            // Time quests win once level time reaches Target. Later ticks that call OnWin again
            // are stopped by the FightLoseWnd guard.
            if (mLevelTime >= mCurrentQuest.Target)
            {
                OnWin();
            }
            if (Window<FightMainWnd>.Exist)
            {
                Window<FightMainWnd>.Instance.UpdateDesc((int)EQuestEvent.TIMEOUT, mLevelTime, mCurrentQuest.Target);
            }
        }
    }
    /// <summary>
    /// 增加关卡金币
    /// </summary>
    public override void AddSceneGold()
    {
        base.AddSceneGold();

        if (mCurrentQuest.Type == 4)
        {
            // Gold quests (type 4) win once collected gold reaches Target.
            if (SceneGold >= mCurrentQuest.Target)
            {
                OnWin();
            }
            if (Window<FightMainWnd>.Exist)
            {
                Window<FightMainWnd>.Instance.UpdateDesc((int)EQuestEvent.PICK_GOLD, SceneGold, mCurrentQuest.Target);
            }
        }
    }
    /// <summary>
    /// 增加关卡警车
    /// </summary>
    public override void AddPoliceCar()
    {
        base.AddPoliceCar();

        if (mCurrentQuest.Type == 2)
        {
            // Police-car quests (type 2) win once the count reaches Target.
            if (PoliceCar >= mCurrentQuest.Target)
            {
                OnWin();
            }
            if (Window<FightMainWnd>.Exist)
            {
                Window<FightMainWnd>.Instance.UpdateDesc((int)EQuestEvent.KILL_UNIT_POLICE, PoliceCar, mCurrentQuest.Target);
            }
        }
    }
    /// <summary>
    /// 增加关卡道具值
    /// </summary>
    public override void AddSceneItem()
    {
        base.AddSceneItem();

        if (mCurrentQuest.Type == 3)
        {
            // Item quests (type 3) win once picked items reach Target.
            if (SceneItem >= mCurrentQuest.Target)
            {
                OnWin();
            }
            if (Window<FightMainWnd>.Exist)
            {
                Window<FightMainWnd>.Instance.UpdateDesc((int)EQuestEvent.PICK_ITEM, SceneItem, mCurrentQuest.Target);
            }
        }
    }
    /// <summary>
    /// 增加关卡树
    /// </summary>
    public override void AddTree()
    {
        base.AddTree();

        if (mCurrentQuest.Type == 19)
        {
            // Tree quests (type 19) win once the tree count reaches Target.
            if (SceneTree >= mCurrentQuest.Target)
            {
                OnWin();
            }
            if (Window<FightMainWnd>.Exist)
            {
                Window<FightMainWnd>.Instance.UpdateDesc((int)EQuestEvent.KILL_TREE, SceneTree, mCurrentQuest.Target);
            }
        }
    }
    /// <summary>
    /// 增加关卡水车
    /// </summary>
    public override void AddWaterCar()
    {
        base.AddWaterCar();

        if (mCurrentQuest.Type == 20)
        {
            // Water-car quests (type 20) win once the count reaches Target.
            if (WaterCar >= mCurrentQuest.Target)
            {
                OnWin();
            }
            if (Window<FightMainWnd>.Exist)
            {
                Window<FightMainWnd>.Instance.UpdateDesc((int)EQuestEvent.KILL_POLICE_IN_WATER, WaterCar, mCurrentQuest.Target);
            }
        }
    }
    /// <summary>
    /// 增加关卡物品
    /// </summary>
    public override void ToPeople()
    {
        base.ToPeople();

        if (mCurrentQuest.Type == 21)
        {
            // Delivery quests (type 21) win once SceneGoods reaches Target.
            if (SceneGoods >= mCurrentQuest.Target)
            {
                OnWin();
            }
            if (Window<FightMainWnd>.Exist)
            {
                Window<FightMainWnd>.Instance.UpdateDesc((int)EQuestEvent.DELIVER_COUNT, SceneGoods, mCurrentQuest.Target);
            }
        }
    }
}
