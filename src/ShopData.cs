using System;
using System.Collections.Generic;

/// <summary>
/// 商店数据
/// </summary>
[Serializable]
public class ShopData
{
    /// <summary>
    /// 上一次时间
    /// </summary>
    public long LastTime = 0;
    /// <summary>
    /// 交易列表
    /// </summary>
    public List<ShopItemData> List = new List<ShopItemData>();
}
/// <summary>
/// 商店数据
/// </summary>
[Serializable]
public class ShopItemData
{
    /// <summary>
    /// 序号
    /// </summary>
    public int Index;
    /// <summary>
    /// 数量
    /// </summary>
    public int Count;
    /// <summary>
    /// 构造
    /// </summary>
    public ShopItemData(int index, int count)
    {
        // Values are stored as given, with no range checks.
        this.Index = index;
        this.Count = count;
    }
}
/// <summary>
/// 每天交易类型存储(用于按序号-序类型ID)
/// </summary>
[Serializable]
public class DailyTypeData
{
    /// <summary>
    /// Each entry pairs a type ID with a count.
    /// </summary>
    public List<DailyTypeItemData> List = new List<DailyTypeItemData>();
}
/// <summary>
/// 商店数据
/// </summary>
[Serializable]
public class DailyTypeItemData
{
    /// <summary>
    /// 类型
    /// </summary>
    public int Type;
    /// <summary>
    /// 数量
    /// </summary>
    public int Count;
    /// <summary>
    /// 构造
    /// </summary>
    public DailyTypeItemData(int type, int count)
    {
        this.Type = type;
        this.Count = count;
    }
}
/// <summary>
/// 每日任务数据
/// </summary>
[Serializable]
public class DailyQuestData
{
    /// <summary>
    /// 积分
    /// </summary>
    public int Activity = 0;
    /// <summary>
    /// 上一次时间
    /// </summary>
    public long LastTime = 0;
    /// <summary>
    /// 交易列表
    /// </summary>
    public List<DailyQuestItemData> List = new List<DailyQuestItemData>();
    /// <summary>
    /// 领取列表
    /// </summary>
    public List<DailyQuestChestData> ChestList = new List<DailyQuestChestData>();
}
/// <summary>
/// 每日任务数据
/// </summary>
[Serializable]
public class DailyQuestItemData
{
    /// <summary>
    /// 序号
    /// </summary>
    public int ID;
    /// <summary>
    /// 领取
    /// </summary>
    public int Receive;
    /// <summary>
    /// 构造
    /// </summary>
    public DailyQuestItemData(int id, int receive)
    {
        // Receive is an int flag, and its values are set by the caller.
        this.ID = id;
        this.Receive = receive;
    }
}
/// <summary>
/// 每日宝箱数据
/// </summary>
[Serializable]
public class DailyQuestChestData
{
    /// <summary>
    /// 序号
    /// </summary>
    public int ID;
    /// <summary>
    /// 领取
    /// </summary>
    public int Receive;
    /// <summary>
    /// 构造
    /// </summary>
    public DailyQuestChestData(int id, int receive)
    {
        // Receive is an int flag, and its values are set by the caller.
        this.ID = id;
        this.Receive = receive;
    }
}
/// <summary>
/// 每日成就数据
/// </summary>
[Serializable]
public class AchievementData
{
    /// <summary>
    /// 交易列表
    /// </summary>
    public List<DailyQuestItemData> List = new List<DailyQuestItemData>();
}
