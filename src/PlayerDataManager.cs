/*
 * Keeps one player's save record, stored as a JSON string in a DBData row keyed by the device's
 * unique identifier, and applies game actions to it. OnPlayerData loads that row or inserts a
 * default one. Most Request methods then re-read and deserialize the row into mData and check
 * their preconditions against that fresh copy and the static tables held by other singletons. They
 * then change it, refresh the main window's resource display where needed, and write the whole
 * object back as JSON. A false return always comes before the write, so a refused action leaves
 * the stored row untouched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Exposes the loaded save through read-only properties and rebuilds DateTime values from its
/// stored tick counts. All state lives in mData, which is null until OnPlayerData runs and again
/// after Clear.
/// </summary>
public class PlayerDataManager : Singleton<PlayerDataManager>
{
    /// <summary>
    /// Seconds (five hours). A new save's AdsTime is set this many seconds before creation, so it
    /// starts one full interval in the past.
    /// </summary>
    public const int ConstAdsTime = 18000;
    /// <summary>
    /// Seconds (one day), used the same way to back-date a new save's CommentTime.
    /// </summary>
    public const int ConstCommentTime = 86400;

    /// <summary>
    /// The deserialized save. It is replaced by a fresh copy from the database at the start of most
    /// Request calls, so edits made to it without a following save are lost at the next reload.
    /// </summary>
    PlayerData mData;

    /// <summary>
    /// Returns the live object, not a copy, so a caller that changes it alters what the next save
    /// writes, unless a reload replaces it first.
    /// </summary>
    public PlayerData Data
    {
        get
        {
            return mData;
        }
    }

    /// <summary>
    /// Like the other properties, this dereferences mData and so throws NullReferenceException
    /// while mData is null.
    /// </summary>
    public Package Cars
    {
        get
        {
            return mData.Cars;
        }
    }

    public Package Package
    {
        get
        {
            return mData.Package;
        }
    }

    /// <summary>
    /// The save stores times as DateTime ticks (100-nanosecond units), and these properties turn
    /// them back into DateTime values.
    /// </summary>
    public DateTime AdsTime
    {
        get
        {
            return new DateTime(mData.AdsTime);
        }
    }

    public DateTime CommentTime
    {
        get
        {
            return new DateTime(mData.CommentTime);
        }
    }

    public DateTime LastSigninTime
    {
        get
        {
            return new DateTime(mData.LastSigninTime);
        }
    }

    /// <summary>
    /// Tick stamp of the last shop reset; RequestShopData compares its date with today's.
    /// </summary>
    public DateTime LastShopTime
    {
        get
        {
            return new DateTime(mData.ShopData.LastTime);
        }
    }

    /// <summary>
    /// Tick stamp of the last daily-quest reset, compared by date in RequestDailyQuestData.
    /// </summary>
    public DateTime LastDailyQuestTime
    {
        get
        {
            return new DateTime(mData.DailyQuestData.LastTime);
        }
    }

    /// <summary>
    /// Only called when scene is a InGame.
    /// </summary>
    public void OnPlayerData()
    {
        bool success;
        // Looks up the row whose ID is this device's identifier. Any failure of the query, not
        // only a missing row, leads to a new default save below.
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);

        if (success)
        {
            Debug.Log("加载数据成功");
        }
        else
        {
            Debug.LogError("加载数据失败 尝试新建数据");
        }

        // New save: starting gold, one car item, an empty quest list, and timestamps back-dated so
        // each is already one interval old.
        if (!success)
        {
            mData = new PlayerData
            {
                UserID = SystemInfo.deviceUniqueIdentifier,
                Name = "WhirlRoad",
                Cars = new Package(new List<Item>() { new Item(0, 1, 1, 1) }),
                Role = 0,
                Top = 0,
                Gold = 30000,
                Gem = 0,
                AdsTime = DateTime.Now.AddSeconds(-ConstAdsTime).Ticks,
                Quest = new List<int>(),
                LastSigninTime = DateTime.Now.AddDays(-1).Ticks, //默认签到的临界点
                CommentTime = DateTime.Now.AddSeconds(-ConstCommentTime).Ticks
            };
            // ShopData and Package are not set in the initializer, so these lines depend on
            // PlayerData creating them. The shop stamp is set to yesterday, so the first
            // RequestShopData sees a different date and resets.
            mData.ShopData.LastTime = DateTime.Now.AddDays(-1).Ticks;

            // Four inventory items, ids 3 to 6, five of each.
            mData.Package.AddItem(3, 5);
            mData.Package.AddItem(4, 5);
            mData.Package.AddItem(5, 5);
            mData.Package.AddItem(6, 5);

            // The later Request methods only UPDATE this row, so this INSERT is what creates the
            // row they rely on.
            MainScript.Instance.DBManager.Execute("INSERT INTO DBData (ID, Data) VALUES (?, ?)", SystemInfo.deviceUniqueIdentifier, JsonUtility.ToJson(mData));
        }
        else
        {
            // Existing save: the stored JSON replaces mData wholesale.
            mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        }
    }

    /// <summary>
    /// Add gold.
    /// </summary>
    /// <param name="gold">Gold.</param>
    public bool AddGold(int gold)
    {
        bool success;
        // Re-reads the save so the balance check below runs against the stored value rather than a
        // possibly stale mData.
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        // A negative amount spends gold and is refused when larger than the balance. For example,
        // Gold 30 with gold -50 fails, while gold -30 leaves 0. Positive amounts are always added.
        if (gold < 0 && Mathf.Abs(gold) > mData.Gold)
        {
            return false;
        }
        mData.Gold += gold;
        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        // Refreshes the main window's resource display after the write.
        Window<InGameMainWnd>.UpdateResources(Singleton<PlayerDataManager>.Instance.Data);
        return true;
    }

    /// <summary>
    /// Add gem.
    /// </summary>
    /// <returns><c>true</c>, if gem was added, <c>false</c> otherwise.</returns>
    /// <param name="gem">Gem.</param>
    public bool AddGem(int gem)
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        // Same spend check as AddGold, applied to gems: Gem 10 with gem -11 fails.
        if (gem < 0 && Mathf.Abs(gem) > mData.Gem)
        {
            return false;
        }
        mData.Gem += gem;
        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        Window<InGameMainWnd>.UpdateResources(Singleton<PlayerDataManager>.Instance.Data);
        return true;
    }

    /// <summary>
    /// Requests the reward movie.
    /// </summary>
    /// <returns><c>true</c>, if reward movie was requested, <c>false</c> otherwise.</returns>
    /// <param name="gem">Gem.</param>
    public bool RequestRewardMovie(int gem)
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        // Adds gems with no sign check and stamps AdsTime with the current time.
        PlayerData data = JsonUtility.FromJson<PlayerData>(dbData.Data);
        data.Gem += gem;
        data.AdsTime = DateTime.Now.Ticks;
        mData = data;
        // Here the display refresh runs before the save, unlike AddGem. mData is already assigned,
        // so the window sees the new total.
        Window<InGameMainWnd>.UpdateResources(Singleton<PlayerDataManager>.Instance.Data);
        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the reward.
    /// </summary>
    /// <returns><c>true</c>, if reward was requested, <c>false</c> otherwise.</returns>
    public bool RequestReward(int gold)
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        // Gold counterpart of RequestRewardMovie: adds gold unchecked and restamps AdsTime.
        PlayerData data = JsonUtility.FromJson<PlayerData>(dbData.Data);
        data.Gold += gold;
        data.AdsTime = DateTime.Now.Ticks;
        mData = data;
        Window<InGameMainWnd>.UpdateResources(Singleton<PlayerDataManager>.Instance.Data);
        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the quest level.
    /// </summary>
    /// <returns><c>true</c>, if quest level was requested, <c>false</c> otherwise.</returns>
    /// <param name="questID">Quest I.</param>
    /// <param name="gold">Gold.</param>
    /// <param name="fraction">Fraction.</param>
    /// <param name="sceneMoney">是否探索出钱.</param>
    /// <param name="policeCar">是否敌人出现.</param>
    /// <param name="sceneItem">是否探索做道具.</param>
    /// <param name="sceneTree">树.</param>
    /// <param name="waterCar">水.</param>
    /// <param name="sceneGoods">角色.</param>
    public bool RequestQuestLevel(int questID, int gold, int fraction, int sceneMoney, int policeCar, int sceneItem, int sceneTree, int waterCar, int sceneGoods)
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        // Each quest can be completed once; a questID already in Quest is refused before any
        // reward.
        if (mData.Quest.Contains(questID))
        {
            return false;
        }

        // Both the task and the reward entry named by its RewardId must exist in the loaded
        // tables, otherwise nothing changes.
        Task task = Singleton<TaskManager>.Instance.GetItem(questID);
        if (task == null)
        {
            return false;
        }
        RewardBase rewardBase = Singleton<RewardBaseManager>.Instance.GetItem(task.RewardId);
        if (rewardBase == null)
        {
            return false;
        }
        // The reward entry's gold, gems and items are added, and the gold argument is added on top
        // of them.
        AddRewardBase(rewardBase);
        mData.Gold += gold;
        mData.Quest.Add(questID);
        //分数记录
        AddDailyType(5, fraction);
        // Most arguments feed a pair of counters with the same value. For example, sceneMoney
        // feeds types 6 and 12 and sceneTree feeds 22 and 25, while fraction feeds only type 5 and
        // sceneItem only type 8. Type 18 gains one per completed quest.
        AddDailyType(6, sceneMoney);
        AddDailyType(7, policeCar);
        AddDailyType(8, sceneItem);
        AddDailyType(12, sceneMoney);
        AddDailyType(13, policeCar);
        AddDailyType(18, 1);
        AddDailyType(22, sceneTree);
        AddDailyType(25, sceneTree);
        AddDailyType(23, waterCar);
        AddDailyType(26, waterCar);
        AddDailyType(24, sceneGoods);
        AddDailyType(27, sceneGoods);
        Window<InGameMainWnd>.UpdateResources(Singleton<PlayerDataManager>.Instance.Data);
        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the endless level.
    /// </summary>
    /// <returns><c>true</c>, if endless level was requested, <c>false</c> otherwise.</returns>
    /// <param name="gold">Gold.</param>
    /// <param name="fraction">Fraction.</param>
    /// <param name="money">Money.</param>
    /// <param name="policeCar">Police car.</param>
    /// <param name="sceneItem">Scene item.</param>
    /// <param name="sceneTree">Scene tree.</param>
    /// <param name="waterCar">Water car.</param>
    /// <param name="sceneGoods">Scene goods.</param>
    public bool RequestEndlessLevel(int gold, int fraction, int money, int policeCar, int sceneItem, int sceneTree, int waterCar, int sceneGoods)
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        // Endless runs add the gold argument directly; no quest list or reward table is involved.
        mData.Gold += gold;
        // Top keeps the best score. With Top 900, a fraction of 1200 raises it to 1200 while 800
        // leaves it; an equal score changes nothing.
        if (fraction > mData.Top)
        {
            mData.Top = fraction;
        }
        //分数记录
        AddDailyType(5, fraction);
        // Same counter updates as RequestQuestLevel, with money in place of sceneMoney and no type
        // 18 count.
        AddDailyType(6, money);
        AddDailyType(7, policeCar);
        AddDailyType(8, sceneItem);
        AddDailyType(12, money);
        AddDailyType(13, policeCar);
        AddDailyType(22, sceneTree);
        AddDailyType(25, sceneTree);
        AddDailyType(23, waterCar);
        AddDailyType(26, waterCar);
        AddDailyType(24, sceneGoods);
        AddDailyType(27, sceneGoods);
        Window<InGameMainWnd>.UpdateResources(Singleton<PlayerDataManager>.Instance.Data);
        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the chest.
    /// </summary>
    /// <returns><c>true</c>, if chest was requested, <c>false</c> otherwise.</returns>
    /// <param name="ids">Identifiers.</param>
    public bool RequestChest(List<int> ids)
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        // Adds one copy of each id in list order, so a repeated id is added once per occurrence.
        foreach (int id in ids)
        {
            mData.Cars.AddItem(id, 1);
        }
        // Counts ids.Count including repeats. An empty list still saves, with both counters
        // gaining zero.
        AddDailyType(10, ids.Count);
        AddDailyType(15, ids.Count);
        // No display refresh here, because the chest contents go only to Cars.
        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the first charge.
    /// </summary>
    /// <returns><c>true</c>, if first charge was requested, <c>false</c> otherwise.</returns>
    public bool RequestFirstCharge()
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        // FirstCharge acts as a small state. It stays 0 until RequestFirstChargeMovie or
        // RequestBuyGem sets it to 1, and this method turns 1 into 2, so the reward can be claimed
        // once and only after that first step.
        if (mData.FirstCharge != 1)
        {
            return false;
        }
        // Takes the first entry of the first-charge table; its Reward field names the reward entry
        // to grant.
        RewardBase rewardBase = Singleton<RewardBaseManager>.Instance.GetItem(Singleton<FirstchargeManager>.Instance.GetAllItem()[0].Reward);
        if (rewardBase == null)
        {
            return false;
        }
        AddRewardBase(rewardBase);

        // The reward window opens before FirstCharge and the save are updated.
        Window<RewardWnd>.Open().BindRewardBase(rewardBase);

        mData.FirstCharge = 2;

        Window<InGameMainWnd>.UpdateResources(Singleton<PlayerDataManager>.Instance.Data);

        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the first charge movie.
    /// </summary>
    /// <returns><c>true</c>, if first charge movie was requested, <c>false</c> otherwise.</returns>
    public bool RequestFirstChargeMovie()
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        // Moves 0 to 1 only. A save already at 1 or 2 is written back unchanged, and the method
        // still returns true.
        if (mData.FirstCharge == 0)
        {
            mData.FirstCharge = 1;
        }
        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the signin.
    /// </summary>
    /// <returns><c>true</c>, if signin was requested, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool RequestSignin(int id)
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        // Sign-ins must go in sequence: with SigninCount 2 only id 3 is accepted, and a skipped or
        // repeated id returns false. This method does not compare LastSigninTime with today.
        if (mData.SigninCount + 1 != id)
        {
            return false;
        }
        Sign signBase = Singleton<SignManager>.Instance.GetItem(id);
        if (signBase == null)
        {
            return false;
        }
        // The Sign entry's Reward field names the reward entry to grant; a missing entry refuses
        // before anything changes.
        RewardBase rewardBase = Singleton<RewardBaseManager>.Instance.GetItem(signBase.Reward);
        if (rewardBase == null)
        {
            return false;
        }
        AddRewardBase(rewardBase);

        Window<RewardWnd>.Open().BindRewardBase(rewardBase);

        // The count and timestamp advance only after the reward has been added to mData.
        mData.SigninCount++;
        mData.LastSigninTime = DateTime.Now.Ticks;

        Window<InGameMainWnd>.UpdateResources(Singleton<PlayerDataManager>.Instance.Data);

        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the use item.
    /// </summary>
    /// <returns><c>true</c>, if use item was requested, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool RequestUseItem(int id)
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        // The item must be held in Package; its ItemBase entry decides the effect.
        Item item = mData.Package.FindItem(id);
        if (item == null)
        {
            return false;
        }
        ItemBase itemBase = Singleton<ItemBaseManager>.Instance.GetItem(item.ID);
        if (itemBase == null)
        {
            return false;
        }
        // Types 6 and 4 treat Effect as a reward entry id. Type 5 treats it as a car id and adds
        // one to Cars. Type 3 only raises counters 9 and 14. Any other type has no effect beyond
        // being removed.
        if (itemBase.Type == 6 || itemBase.Type == 4)
        {//礼物包 宝箱
            RewardBase rewardBase = Singleton<RewardBaseManager>.Instance.GetItem(itemBase.Effect);
            if (rewardBase == null)
            {
                // A missing reward entry returns here, before RemoveItem, so the item is kept.
                return false;
            }
            AddRewardBase(rewardBase);
            Window<RewardWnd>.Open().BindRewardBase(rewardBase);
        }
        else if (itemBase.Type == 5)
        {//开车宝箱
            mData.Cars.AddItem(itemBase.Effect, 1);
            Window<ChestGetWnd>.Open().Bind(new List<int> { itemBase.Effect });
        }
        else if (itemBase.Type == 3)
        {//加速药水
            AddDailyType(9, 1);
            AddDailyType(14, 1);
        }
        // Every accepted use ends in RemoveItem with the item base id, whatever the type.
        mData.Package.RemoveItem(itemBase.ID);
        Window<InGameMainWnd>.UpdateResources(Singleton<PlayerDataManager>.Instance.Data);

        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the skill up.
    /// </summary>
    /// <returns><c>true</c>, if skill up was requested, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool RequestSkillUp(int id)
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        //是否获得
        Item item = Cars.FindItem(id);
        if (item == null)
        {
            return false;
        }
        //是否存在
        SkillLevelUp skillLevelUpBase = Singleton<SkillLevelUpManager>.Instance.GetItem(item.SkillLv);
        if (skillLevelUpBase == null)
        {
            return false;
        }
        //碎片量是否满足
        if (item.Num < skillLevelUpBase.Num)
        {
            return false;
        }
        //升级
        item.Num -= skillLevelUpBase.Num;
        item.SkillLv++;
        AddDailyType(17, 1);
        // No display refresh follows, since gold and gems are unchanged.
        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the lv up.
    /// </summary>
    /// <returns><c>true</c>, if lv up was requested, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool RequestLvUp(int id)
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        //是否获得
        Item item = Cars.FindItem(id);
        if (item == null)
        {
            return false;
        }
        //是否存在
        PlayerLevelUp playerLevelUpBase = Singleton<PlayerLevelUpManager>.Instance.GetItem(item.Level);
        if (playerLevelUpBase == null)
        {
            return false;
        }

        UnitBase unitBase = Singleton<UnitBaseManager>.Instance.GetItem(id);
        if (unitBase == null)
        {
            return false;
        }

        //金币是否满足
        int costGold = UIHelper.GetLevelUpGold(playerLevelUpBase, unitBase.Quality);
        if (mData.Gold < costGold)
        {
            return false;
        }

        //升级
        mData.Gold -= costGold;
        item.Level++;
        AddDailyType(11, 1);
        AddDailyType(16, 1);
        Window<InGameMainWnd>.UpdateResources(Singleton<PlayerDataManager>.Instance.Data);
        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the start.
    /// </summary>
    /// <returns><c>true</c>, if start was requested, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool RequestStart(int id)
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        // Only an owned car can be selected.
        if (!mData.Cars.List.Exists(x => x.ID == id))
        {//未拥有该车
            return false;
        }
        // Selecting the current car succeeds without a database write.
        if (mData.Role == id)
        {
            return true;
        }
        mData.Role = id;

        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the buy gold.
    /// </summary>
    /// <returns><c>true</c>, if buy gold was requested, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool RequestBuyGold(int id)
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        // An unknown GoldBuy id refuses before anything changes.
        GoldBuy goldBuyBase = Singleton<GoldBuyManager>.Instance.GetItem(id);
        if (goldBuyBase == null)
        {
            return false;
        }
        // Converts gems into gold at the GoldBuy entry's amounts. An equal balance is enough, so
        // Gem 50 with Cost 50 leaves 0.
        if (mData.Gem < goldBuyBase.Cost)
        {
            return false;
        }
        mData.Gem -= goldBuyBase.Cost;
        mData.Gold += goldBuyBase.Gold;

        Window<InGameMainWnd>.UpdateResources(Singleton<PlayerDataManager>.Instance.Data);

        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the buy gem.
    /// </summary>
    /// <returns><c>true</c>, if buy gem was requested, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool RequestBuyGem(int id)
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        // No gems are charged here; the Pay entry only says how many gems to add.
        Pay payBase = Singleton<PayManager>.Instance.GetItem(id);
        if (payBase == null)
        {
            return false;
        }
        //记录充值次数以确定首次充值
        bool firstCharge = mData.PayList.Contains(payBase.ID);
        if (firstCharge)
        {
            mData.Gem += payBase.Gem;
        }
        else
        {
            mData.Gem += payBase.Gem + payBase.Reward;
            mData.PayList.Add(payBase.ID);
        }

        // Any gem purchase also unlocks the first-charge reward by moving FirstCharge from 0 to 1.
        if (mData.FirstCharge == 0)
        {
            mData.FirstCharge = 1;
        }

        Window<InGameMainWnd>.UpdateResources(Singleton<PlayerDataManager>.Instance.Data);

        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the shop data.
    /// </summary>
    /// <returns><c>true</c>, if shop data was requested, <c>false</c> otherwise.</returns>
    public ShopData RequestShopData()
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            // Returns null when the save cannot be read; otherwise callers get the live ShopData
            // object.
            return null;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);

        DateTime now = DateTime.Now;
        // Compares calendar dates only. A stamp at 23:59 and a call at 00:01 the next day count as
        // a new day and clear the purchase counts, while two calls on the same day leave them.
        if (now.Date != LastShopTime.Date)
        {//跨天
            mData.ShopData.List.Clear();
            mData.ShopData.LastTime = DateTime.Now.Ticks;

            // The row is written only when a reset happened.
            MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        }
        return mData.ShopData;
    }

    /// <summary>
    /// Requests the buy shop item.
    /// </summary>
    /// <returns><c>true</c>, if buy shop item was requested, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool RequestBuyShopItem(int id, bool showReward)
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        Shop shopBase = Singleton<ShopManager>.Instance.GetItem(id);
        if (shopBase == null)
        {
            return false;
        }
        // The gem check comes before the purchase limit, so a player short of gems is refused
        // whatever the limit state.
        if (mData.Gem < shopBase.Gem)
        {//钻石不足
            return false;
        }
        //判断上限
        ShopItemData item = mData.ShopData.List.Find(x => x.Index == id);
        if (item == null)
        {
            mData.ShopData.List.Add(new ShopItemData(id, 1));
        }
        else
        {
            if (item.Count >= shopBase.Num)
            {
                return false;
            }
            item.Count++;
        }

        mData.Gem -= shopBase.Gem;
        mData.Package.AddItem(shopBase.ItemID, 1);
        AddDailyType(28, 1);
        AddDailyType(29, 1);
        // showReward lets callers skip the reward window.
        if (showReward)
        {
            Window<RewardWnd>.Open().BindItemBaseID(shopBase.ItemID);
        }
        Window<InGameMainWnd>.UpdateResources(Singleton<PlayerDataManager>.Instance.Data);

        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the buy shop item movie.
    /// </summary>
    /// <returns><c>true</c>, if buy shop item movie was requested, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool RequestBuyShopItemMovie(int id)
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        Shop shopBase = Singleton<ShopManager>.Instance.GetItem(id);
        if (shopBase == null)
        {
            return false;
        }
        //判断上限
        ShopItemData item = mData.ShopData.List.Find(x => x.Index == id);
        if (item == null)
        {
            mData.ShopData.List.Add(new ShopItemData(id, 1));
        }
        else
        {
            if (item.Count >= shopBase.Num)
            {
                return false;
            }
            item.Count++;
        }

        mData.Package.AddItem(shopBase.ItemID, 1);

        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the daily quest data.
    /// </summary>
    /// <returns><c>true</c>, if daily quest data was requested, <c>false</c> otherwise.</returns>
    public DailyQuestData RequestDailyQuestData()
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return null;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);

        DateTime now = DateTime.Now;
        // Same date-only comparison as the shop reset.
        if (now.Date != LastDailyQuestTime.Date)
        {//跨天
            // Only counters whose task type entry has Type 1 are zeroed. Other counters, and
            // counters with no entry in TaskTypeManager, keep accumulating across days.
            foreach (DailyTypeItemData item in mData.DailyTypeData.List)
            {
                TaskType taskType = Singleton<TaskTypeManager>.Instance.GetItem(item.Type);
                if (taskType != null)
                {
                    if (taskType.Type == 1)
                    {
                        item.Count = 0;
                    }
                }
            }
            // Claimed quests, claimed chests and Activity reset together with the stamp, so claims
            // and the activity they earned start over each day.
            mData.DailyQuestData.List.Clear();
            mData.DailyQuestData.ChestList.Clear();
            mData.DailyQuestData.Activity = 0;
            mData.DailyQuestData.LastTime = DateTime.Now.Ticks;

            MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        }
        return mData.DailyQuestData;
    }

    /// <summary>
    /// Requests the receive daily quest.
    /// </summary>
    /// <returns><c>true</c>, if receive daily quest was requested, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool RequestReceiveDailyQuest(int id)
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        TaskDaily dailyQuestBase = Singleton<TaskDailyManager>.Instance.GetItem(id);
        if (dailyQuestBase == null)
        {
            return false;
        }
        // Progress is read from the shared DailyTypeData counter of the quest's Type; a missing
        // counter means no progress and refuses.
        DailyTypeItemData dailyTypeItemData = mData.DailyTypeData.List.Find(x => x.Type == dailyQuestBase.Type);
        if (dailyTypeItemData == null)
        {
            return false;
        }
        // Example: Target 3 with Count 2 fails, while Count 3 or more passes.
        if (dailyTypeItemData.Count < dailyQuestBase.Target)
        {
            return false;
        }
        // A claim is recorded as a new entry whose second constructor argument is 1. An existing
        // entry refuses only when its Receive is 1.
        DailyQuestItemData item = mData.DailyQuestData.List.Find(x => x.ID == dailyQuestBase.ID);
        if (item == null)
        {
            mData.DailyQuestData.List.Add(new DailyQuestItemData(dailyQuestBase.ID, 1));
        }
        else if (item.Receive == 1)
        {
            return false;
        }
        // The entry is added before this lookup. If the lookup fails, the method returns without
        // saving, so the entry stays only in mData until the next reload replaces it.
        RewardBase rewardBase = Singleton<RewardBaseManager>.Instance.GetItem(dailyQuestBase.RewardItem);
        if (rewardBase == null)
        {
            return false;
        }
        AddRewardBase(rewardBase);
        // Each claim adds the quest's Score to Activity, which gates the chests in
        // RequestReceiveDailyQuestChest.
        mData.DailyQuestData.Activity += dailyQuestBase.Score;
        Window<RewardWnd>.Open().BindRewardBase(rewardBase);

        Window<InGameMainWnd>.UpdateResources(Singleton<PlayerDataManager>.Instance.Data);

        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the receive daily quest chest.
    /// </summary>
    /// <returns><c>true</c>, if receive daily quest chest was requested, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool RequestReceiveDailyQuestChest(int id)
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        TaskActive dailyQuestChestBase = Singleton<TaskActiveManager>.Instance.GetItem(id);
        if (dailyQuestChestBase == null)
        {
            return false;
        }
        // Example: a chest with Active 60 needs an Activity of at least 60.
        if (mData.DailyQuestData.Activity < dailyQuestChestBase.Active)
        {
            return false;
        }
        // Any existing ChestList entry for this id refuses the claim, so each chest can be opened
        // once until the next daily reset clears ChestList.
        DailyQuestChestData item = mData.DailyQuestData.ChestList.Find(x => x.ID == id);
        if (item == null)
        {
            mData.DailyQuestData.ChestList.Add(new DailyQuestChestData(id, 1));
        }
        else
        {
            return false;
        }
        RewardBase rewardBase = Singleton<RewardBaseManager>.Instance.GetItem(dailyQuestChestBase.RewardItem);
        if (rewardBase == null)
        {
            return false;
        }
        AddRewardBase(rewardBase);
        Window<RewardWnd>.Open().BindRewardBase(rewardBase);

        Window<InGameMainWnd>.UpdateResources(Singleton<PlayerDataManager>.Instance.Data);

        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the receive achievement.
    /// </summary>
    /// <returns><c>true</c>, if receive achievement was requested, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool RequestReceiveAchievement(int id)
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        TaskAchieve achievementBase = Singleton<TaskAchieveManager>.Instance.GetItem(id);
        if (achievementBase == null)
        {
            return false;
        }
        // Reads the same counters as daily quests, compared against the achievement's Target.
        DailyTypeItemData dailyTypeItemData = mData.DailyTypeData.List.Find(x => x.Type == achievementBase.Type);
        if (dailyTypeItemData == null)
        {
            return false;
        }
        if (dailyTypeItemData.Count < achievementBase.Target)
        {
            return false;
        }
        // Claims are kept in AchievementData, separate from daily claims, and nothing in this
        // class clears them.
        DailyQuestItemData item = mData.AchievementData.List.Find(x => x.ID == achievementBase.Id);
        if (item == null)
        {
            mData.AchievementData.List.Add(new DailyQuestItemData(achievementBase.Id, 1));
        }
        else if (item.Receive == 1)
        {
            return false;
        }
        // The reward is gems only, shown through BindGem rather than through a reward entry.
        mData.Gem += achievementBase.RewardDiamond;
        Window<RewardWnd>.Open().BindGem(achievementBase.RewardDiamond);

        Window<InGameMainWnd>.UpdateResources(Singleton<PlayerDataManager>.Instance.Data);

        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the guide finish.
    /// </summary>
    /// <returns><c>true</c>, if guide finish was requested, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool RequestGuideFinish(int id)
    {
        // Works on the in-memory mData without reloading, so OnPlayerData must have run first, and
        // the save writes whatever mData holds. A guide id already recorded is refused.
        if (mData.Guide.Contains(id))
        {
            return false;
        }
        mData.Guide.Add(id);

        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the later comment.
    /// </summary>
    /// <returns><c>true</c>, if later comment was requested, <c>false</c> otherwise.</returns>
    public bool RequestLaterComment()
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        // Stamps CommentTime with now; a new save instead starts it ConstCommentTime seconds back.
        mData.CommentTime = DateTime.Now.Ticks;

        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the comment.
    /// </summary>
    /// <returns><c>true</c>, if comment was requested, <c>false</c> otherwise.</returns>
    public bool RequestComment()
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        // Sets the Comment flag; nothing in this class sets it back to false.
        mData.Comment = true;

        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }

    /// <summary>
    /// Requests the movie.
    /// </summary>
    /// <returns><c>true</c>, if movie was requested, <c>false</c> otherwise.</returns>
    public bool RequestMovie()
    {
        bool success;
        DBData dbData = MainScript.Instance.DBManager.QueryFirstRecord<DBData>(out success, "SELECT ID, Data FROM DBData WHERE ID = ?", SystemInfo.deviceUniqueIdentifier);
        if (!success)
        {
            return false;
        }
        mData = JsonUtility.FromJson<PlayerData>(dbData.Data);
        // Only raises counters 30 and 31. AdsTime is not touched here, unlike in RequestReward and
        // RequestRewardMovie.
        AddDailyType(30, 1);
        AddDailyType(31, 1);

        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(mData), SystemInfo.deviceUniqueIdentifier);
        return true;
    }



    /// <summary>
    /// 获取最新没通过的任务
    /// </summary>
    /// <returns>The quest.</returns>
    public Task CurrentQuest()
    {
        // Walks tasks in the order TaskManager returns them and gives the first whose Id is not in
        // Quest, or null when all are done. Reads the in-memory data without reloading.
        foreach (Task item in Singleton<TaskManager>.Instance.GetAllItem())
        {
            if (!Singleton<PlayerDataManager>.Instance.Data.Quest.Contains(item.Id))
            {
                return item;
            }
        }
        return null;
    }

    public void Clear()
    {
        // Afterwards Data returns null, and the other properties, CurrentQuest and
        // RequestGuideFinish throw until OnPlayerData loads again. Request methods that reload
        // assign mData before using it.
        mData = null;
    }

    /// <summary>
    /// Adds a reward entry to mData in place without saving, so callers must write the row
    /// afterwards.
    /// </summary>
    private void AddRewardBase(RewardBase rewardBase)
    {
        // Only positive gold and gem values are added; zero or negative values are skipped.
        if (rewardBase.Gold > 0)
        {
            mData.Gold += rewardBase.Gold;
        }
        if (rewardBase.Gem > 0)
        {
            mData.Gem += rewardBase.Gem;
        }
        if (rewardBase.Items != null)
        {
            // Items is a flat array of id and count pairs: [3, 5, 4, 2] adds five of item 3 and
            // two of item 4, so its length is expected to be even.
            for (int i = 0; i < rewardBase.Items.Length; i += 2)
            {
                // Package reads the current mData, so rewards land in the copy the caller will
                // save.
                Package.AddItem(rewardBase.Items[i], rewardBase.Items[i + 1]);
            }
        }
    }

    /// <summary>
    /// Keeps counters keyed by type: the first call creates an entry and later calls add to it. For
    /// example, with type 5 absent, count 120 creates 120 and a later 30 makes 150. A zero count
    /// still creates the entry.
    /// </summary>
    private void AddDailyType(int type, int count)
    {
        DailyTypeItemData typeItemData = mData.DailyTypeData.List.Find(x => x.Type == type);
        if (typeItemData == null)
        {
            mData.DailyTypeData.List.Add(new DailyTypeItemData(type, count));
        }
        else
        {
            typeItemData.Count += count;
        }
    }
}
