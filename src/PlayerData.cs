using System;
using System.Collections.Generic;

/// <summary>
/// 玩家数据
/// </summary>
[Serializable]
public class PlayerData
{
    /// <summary>
    /// 用户ID
    /// </summary>
    public string UserID;
    /// <summary>
    /// 用户角色ID
    /// </summary>
    public string Name;
    /// <summary>
    /// 角色
    /// </summary>
    public int Role;
    /// <summary>
    /// 评级
    /// </summary>
    public int Top;
    /// <summary>
    /// 显示金钱
    /// </summary>
    public int Gold;
    /// <summary>
    /// 花费金钱
    /// </summary>
    public int Gem;
    /// <summary>
    /// 获取上次广告观看时间
    /// </summary>
    public long AdsTime;
    /// <summary>
    /// 第一次充值
    /// </summary>
    public int FirstCharge;
    /// <summary>
    /// 获取上次签到时间
    /// </summary>
    public long LastSigninTime;
    /// <summary>
    /// 签到天数
    /// </summary>
    public int SigninCount;
    /// <summary>
    /// 评星时间
    /// </summary>
    public long CommentTime;
    /// <summary>
    /// 是否评星
    /// </summary>
    public bool Comment;
    /// <summary>
    /// 车辆集合
    /// </summary>
    public Package Cars = new Package();
    /// <summary>
    /// 物品集合
    /// </summary>
    public Package Package = new Package();
    /// <summary>
    /// 任务
    /// </summary>
    public List<int> Quest = new List<int>();
    /// <summary>
    /// 商店刷新数据
    /// </summary>
    public ShopData ShopData = new ShopData();
    /// <summary>
    /// 交易类型购币存储
    /// </summary>
    public DailyTypeData DailyTypeData = new DailyTypeData();
    /// <summary>
    /// 每日任务数据
    /// </summary>
    public DailyQuestData DailyQuestData = new DailyQuestData();
    /// <summary>
    /// 每日成就数据
    /// </summary>
    public AchievementData AchievementData = new AchievementData();
    /// <summary>
    /// 充值商品
    /// </summary>
    public List<int> PayList = new List<int>();
    /// <summary>
    /// 引导
    /// </summary>
    public List<int> Guide = new List<int>();
}
