/*
 * Opens the daily-quest window from the main menu and checks what claiming quests, activity chests
 * and achievements pays, and what a day-old save clears. Progress is made through
 * PlayerDataManager calls or written into the save with Save before the window is opened, so the
 * window builds its rows from that data. LastRow and Count read the grid and the per-type counters
 * that the assertions compare against.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>DailyQuestWnd from the main menu: daily quests, activity chests, achievements, the new-day reset.</summary>
public class DailyQuestTests : GameTest
{
    const string Wnd = "DailyQuestWnd(Clone)/";
    const string Daily = Wnd + "DailyQuest/";
    const string Row = Daily + "Scroll View/ItemGrid/ItemControl(Clone)/";
    const string AchieveRow = Wnd + "Achievement/Scroll View/ItemGrid/ItemControl(Clone)/";

    void Open()
    {
        Click("InGameMainWnd(Clone)/AnchorBottomRight/ButtonDailyQuest");
    }

    static Transform LastRow(string grid)
    {
        // Only active children count, so any hidden rows at the end of the grid are passed over.
        return EngineDriver.Find(grid).transform.Cast<Transform>().Last(t => t.gameObject.activeSelf);
    }

    static int Count(int type)
    {
        // A type with no entry yet reads 0.
        DailyTypeItemData item = Data.DailyTypeData.List.Find(x => x.Type == type);
        return item == null ? 0 : item.Count;
    }

    [Fact]
    public void ReceivingAReachedDailyQuestPaysShowsTheRewardAndAddsActivity()
    {
        LaunchPastGuide();
        // RequestLvUp returning true is the one car upgrade that the "1 times" quest needs.
        Assert.True(Singleton<PlayerDataManager>.Instance.RequestLvUp(0)); // a car upgrade in the garage
        Open();
        Assert.Equal("Upgrade cars 1 times", Text(Row + "LabelName"));
        Assert.Equal("1/1", Text(Row + "LabelCount"));
        Assert.True(Shown(Row + "ButtonReceiveDailyQuest"));
        int gold = Data.Gold;
        Click(Row + "ButtonReceiveDailyQuest");
        // Claiming pays 500 gold and adds 20 activity out of 100, so the slider reads 20 / 100 =
        // 0.2.
        Assert.Equal(gold + 500, Data.Gold);
        Assert.True(Window<RewardWnd>.Exist);
        Assert.EndsWith("20/100", Text(Daily + "SliderActivity/LabelActivity"));
        Assert.Equal(0.2f, Get<UISlider>(Daily + "SliderActivity").value, 3);
        // The claimed quest is expected as the last row, marked done and without its receive
        // button, so the top row no longer offers a claim.
        Transform claimed = LastRow(Daily + "Scroll View/ItemGrid");
        Assert.Equal("Upgrade cars 1 times", claimed.Find("LabelName").GetComponent<UILabel>().text);
        Assert.True(claimed.Find("LabelDone").gameObject.activeSelf);
        Assert.False(claimed.Find("ButtonReceiveDailyQuest").gameObject.activeSelf);
        Assert.False(Shown(Row + "ButtonReceiveDailyQuest"));
    }

    [Fact]
    public void ActivityChestsOpenAtTheirThresholdAndAreClaimedOnce()
    {
        LaunchPastGuide();
        // Setting LastTime to now keeps the open from counting as a new day, which would clear the
        // 60 activity, as the new-day test shows.
        Save(d => { d.DailyQuestData.Activity = 60; d.DailyQuestData.LastTime = DateTime.Now.Ticks; });
        Open();
        // At 60 activity, chest 2 is open and lit while chest 3 is still locked. Chest 1 pays 1000
        // gold and then hides, while chest 2 stays.
        Assert.True(Get<UIButton>(Daily + "2").isEnabled);
        Assert.True(Shown(Daily + "2/Hight"));
        Assert.False(Get<UIButton>(Daily + "3").isEnabled);
        Assert.False(Shown(Daily + "3/Hight"));
        Assert.NotNull(EngineDriver.Click(Daily + "3"));
        int gold = Data.Gold;
        Click(Daily + "1");
        Assert.Equal(gold + 1000, Data.Gold);
        Assert.True(Window<RewardWnd>.Exist);
        Assert.False(Shown(Daily + "1"));
        Assert.True(Shown(Daily + "2"));
    }

    [Fact]
    public void AchievementPaysItsGemsOnce()
    {
        LaunchPastGuide();
        // Passing story level 1 fills the first achievement to 1/1. It pays 10 gems, and a second
        // request returns false and pays nothing.
        Singleton<PlayerDataManager>.Instance.RequestQuestLevel(1, 0, 0, 0, 0, 0, 0, 0, 0); // first story level done
        Open();
        Click(Wnd + "ToggleAchievement");
        Assert.True(Shown(Wnd + "Achievement"));
        Assert.False(Shown(Wnd + "DailyQuest"));
        Assert.Equal("1/1", Text(AchieveRow + "LabelCount"));
        Click(AchieveRow + "ButtonReceiveAchievement");
        Assert.Equal(10, Data.Gem);
        Assert.True(Window<RewardWnd>.Exist);
        Assert.False(Shown(AchieveRow + "ButtonReceiveAchievement"));
        Assert.False(Singleton<PlayerDataManager>.Instance.RequestReceiveAchievement(1));
        Assert.Equal(10, Data.Gem);
    }

    [Fact]
    public void ANewDayResetsDailyCountersClaimsAndActivityButNotAchievements()
    {
        LaunchPastGuide();
        // Each of these calls feeds a daily counter: a car upgrade, RequestMovie, and a shop
        // purchase paid from the 10 gems set just before it.
        Singleton<PlayerDataManager>.Instance.RequestLvUp(0);
        Singleton<PlayerDataManager>.Instance.RequestMovie();
        Save(d => d.Gem = 10);
        Singleton<PlayerDataManager>.Instance.RequestBuyShopItem(1, false);
        Open();
        Click(Row + "ButtonReceiveDailyQuest");
        Click("RewardWnd(Clone)/ButtonClose");
        Click(Wnd + "ButtonClose");
        Save(d =>
        {
            d.AchievementData.List.Add(new DailyQuestItemData(4, 1));
            d.DailyQuestData.ChestList.Add(new DailyQuestChestData(1, 1));
            // Moving LastTime back a day makes the next open a new day. The achievement and chest
            // claim added here show what the reset keeps and what it clears.
            d.DailyQuestData.LastTime = DateTime.Now.AddDays(-1).Ticks;
        });
        Open();
        Assert.EndsWith("0/100", Text(Daily + "SliderActivity/LabelActivity"));
        // Types 11, 30 and 28 are expected back at 0, while types 16, 31 and 29 keep their 1
        // through the reset.
        Assert.Equal(0, Count(11));
        Assert.Equal(0, Count(30));
        Assert.Equal(1, Count(16));
        Assert.Equal(1, Count(31));
        Assert.Equal(0, Count(28));
        Assert.Equal(1, Count(29));
        // Daily-quest claims and activity-chest claims are both emptied, while the achievement
        // claim added above still shows as done at "1/5".
        Assert.Empty(Data.DailyQuestData.List);
        Assert.Empty(Data.DailyQuestData.ChestList);
        Assert.False(Shown(Row + "ButtonReceiveDailyQuest"));
        Click(Wnd + "ToggleAchievement");
        Transform last = LastRow(Wnd + "Achievement/Scroll View/ItemGrid");
        Assert.True(last.Find("LabelDone").gameObject.activeSelf);
        Assert.Equal("1/5", last.Find("LabelCount").GetComponent<UILabel>().text);
    }
}
