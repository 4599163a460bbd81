/*
 * Drives the first-charge, shop, package and reward windows by clicking hierarchy paths from the
 * main menu, then checks the saved Data. Tests start with LaunchPastGuide, or LaunchIn plus a
 * guide skip, and may seed Data through Save first. AndroidActivity's ReadyAds and NextPaymentPaid
 * decide whether an ad is ready and whether the next payment succeeds, and its Calls list records
 * each request made.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>First-charge bonus, shop tabs, inventory use and the reward window, driven from the main menu.</summary>
public class ShopTests : GameTest
{
    /// <summary>
    /// Paths of cloned window objects; the row paths end in the name of a cloned grid cell.
    /// </summary>
    const string Menu = "InGameMainWnd(Clone)/AnchorBottomRight/";
    const string First = "FirstChargeWnd(Clone)/";
    const string Shop = "ShopWnd(Clone)/";
    const string ShopRow = Shop + "Scroll View/ItemGridShop/ItemControlShop(Clone)/";
    const string GoldRow = Shop + "Scroll View/ItemGrid/ItemControlGold(Clone)/";
    const string GemRow = Shop + "Scroll View/ItemGrid/ItemControlGem(Clone)/";
    const string Message = "MessageWnd(Clone)/";
    const string Use = "PackageWnd(Clone)/Scroll View/ItemGrid/ItemControl(Clone)/ButtonUse";

    /// <summary>
    /// Counts only direct children whose own active flag is set, so switched-off children are left
    /// out.
    /// </summary>
    static int Cells(string grid)
    {
        return EngineDriver.Find(grid).transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
    }

    [Fact]
    public void WatchingTheAdQualifiesAndReceiveGrantsTheBonusOnceInTheRewardWindow()
    {
        LaunchPastGuide();
        Click("InGameMainWnd(Clone)/AnchorTopLeft/ButtonFirstCharge");
        // With an ad ready, the movie button is offered and the buy button is not.
        Assert.False(Shown(First + "ButtonBuy"));
        Click(First + "ButtonMovie");
        // Watching the ad sets FirstCharge to 1 and records one daily entry of type 30; receiving
        // then moves it to 2.
        Assert.Equal(1, Data.FirstCharge);
        Assert.Equal(1, Data.DailyTypeData.List.Find(x => x.Type == 30).Count);
        Assert.False(Shown(First + "ButtonMovie"));
        Click(First + "ButtonReceive");
        Assert.Equal(2, Data.FirstCharge);
        Assert.Equal(35000, Data.Gold);
        Assert.Equal(50, Data.Gem);
        Assert.Equal(1, Data.Package.FindItem(11).Num);
        // The grant shows as three reward cells, the first counting 5000.
        Assert.Equal(3, Cells("RewardWnd(Clone)/ItemGrid"));
        Assert.Equal("5000", Text("RewardWnd(Clone)/ItemGrid/ItemControl(Clone)/LabelCount"));
        Assert.True(Shown(First + "LabelDone"));
        Assert.False(Shown(First + "ButtonReceive"));
        Click("RewardWnd(Clone)/ButtonClose");
        Assert.False(Window<RewardWnd>.Exist);
    }

    [Fact]
    public void WithoutAnAdBuyOpensTheGemTabAndAPaidPackQualifiesOnReturn()
    {
        LaunchPastGuide();
        // With no ad ready, the movie button stays hidden and an ad request with argument 1 is
        // recorded instead.
        AndroidActivity.ReadyAds.Clear();
        Click("InGameMainWnd(Clone)/AnchorTopLeft/ButtonFirstCharge");
        Assert.False(Shown(First + "ButtonMovie"));
        Assert.Contains("AdmobRequest(1)", AndroidActivity.Calls);
        Click(First + "ButtonBuy");
        Assert.False(Shown("FirstChargeWnd(Clone)"));
        Assert.True(Get<UIToggle>(Shop + "ToggleGem").value);
        // The next payment succeeds, so buying a gem pack and closing the shop brings back
        // FirstChargeWnd with the receive button.
        AndroidActivity.NextPaymentPaid = true;
        Click(GemRow + "ButtonGem");
        Click(Message + "ItemGrid/ButtonConfirm");
        Click(Shop + "ButtonClose");
        Assert.True(Shown(First + "ButtonReceive"));
        Assert.False(Shown(First + "ButtonBuy"));
    }

    [Fact]
    public void ItemBuysStopAtTheDailyLimitResetNextDayAndTooFewGemsLeadsToTheGemTab()
    {
        LaunchPastGuide();
        Save(d => d.Gem = 50);
        Click(Menu + "ButtonShop");
        // Fifty gems cover exactly five buys: the label reaches 5/5 and gems reach 0, so each buy
        // costs 10.
        for (int i = 0; i < 5; i++) Click(ShopRow + "ButtonBuy");
        Assert.Equal("Limit: 5/5", Text(ShopRow + "LabelBuyCount"));
        Assert.False(Shown(ShopRow + "ButtonBuy"));
        Assert.True(Shown(ShopRow + "LabelDone"));
        Assert.Equal(0, Data.Gem);
        Assert.Equal(10, Data.Package.FindItem(3).Num);
        Assert.True(Window<RewardWnd>.Exist);
        Click(Shop + "ButtonClose");

        // Moving LastTime back a day makes the next opening reset the count to 0/5.
        Save(d => d.ShopData.LastTime = DateTime.Now.AddDays(-1).Ticks);
        Click(Menu + "ButtonShop");
        Assert.Equal("Limit: 0/5", Text(ShopRow + "LabelBuyCount"));
        Click(ShopRow + "ButtonBuy");
        // With no gems left, buying asks to top up, and confirming switches to the gem tab.
        Assert.Equal("Not enough gems! Go top up?", Text(Message + "LabelContent"));
        Click(Message + "ItemGrid/ButtonConfirm");
        Assert.True(Get<UIToggle>(Shop + "ToggleGem").value);
        Assert.True(Shown(GemRow + "ButtonGem"));
    }

    [Fact]
    public void GoldExchangeSpendsGemsAndIsRefusedWhenShort()
    {
        LaunchPastGuide();
        Save(d => d.Gem = 15);
        Click(Menu + "ButtonShop");
        Click(Shop + "ToggleGold");
        // One exchange spends 10 of the 15 gems; the remaining 5 are too few, so the second is
        // refused and nothing changes.
        Click(GoldRow + "ButtonGold");
        Assert.Equal("Exchange successful", Text(Message + "LabelContent"));
        Assert.Equal(31000, Data.Gold);
        Assert.Equal(5, Data.Gem);
        Click(Message + "ItemGrid/ButtonConfirm");
        Click(GoldRow + "ButtonGold");
        Assert.Equal("Not enough gems! Go top up?", Text(Message + "LabelContent"));
        Assert.Equal(31000, Data.Gold);
        Assert.Equal(5, Data.Gem);
    }

    [Fact]
    public void TraditionalChineseBuysEnglishPacksUnpaidFailsAndPaidAddsTheBonusOnce()
    {
        LaunchIn("zh-TW");
        Click("GuideWnd(Clone)/ButtonSkip");
        Click(Menu + "ButtonShop");
        Click(Shop + "ToggleGem");
        Assert.Equal(3, Cells(Shop + "Scroll View/ItemGrid"));
        Assert.Equal("0.99 美元", Text(GemRow + "LabelNum"));
        // Without NextPaymentPaid, the payment call is made with argument 0 and fails, leaving
        // gems and FirstCharge at 0.
        Click(GemRow + "ButtonGem");
        Assert.Contains("XiaoMipaySDK(0)", AndroidActivity.Calls);
        Assert.Equal("支付失败", Text(Message + "LabelContent"));
        Assert.Equal(0, Data.Gem);
        Assert.Equal(0, Data.FirstCharge);

        // Two paid buys of the same pack give 130 gems in all, while FirstCharge stops at 1 and
        // the first-charge label is hidden.
        for (int i = 0; i < 2; i++)
        {
            AndroidActivity.NextPaymentPaid = true;
            Click(GemRow + "ButtonGem");
            Assert.Equal("儲值成功", Text(Message + "LabelContent"));
            Click(Message + "ItemGrid/ButtonConfirm");
        }
        Assert.Equal(130, Data.Gem);
        Assert.Equal(1, Data.FirstCharge);
        Assert.False(Shown(GemRow + "LabelFirst"));
    }

    [Fact]
    public void UsingACarChestAChestAndAGiftPackGrantsThemAndRebuildsTheList()
    {
        LaunchPastGuide();
        // Seeds one of item 10, two of item 20 and one of item 30, after which the package grid
        // shows seven cells.
        Save(d => { d.Package.AddItem(10, 1); d.Package.AddItem(20, 2); d.Package.AddItem(30, 1); });
        Click(Menu + "ButtonPackage");
        Assert.Equal(7, Cells("PackageWnd(Clone)/Scroll View/ItemGrid"));
        // This use consumes item 30, grants car 2 and opens ChestGetWnd; closing it leaves the
        // rebuilt list with six cells.
        Click(Use);
        Assert.NotNull(Data.Cars.FindItem(2));
        Assert.Null(Data.Package.FindItem(30));
        Assert.True(Shown("ChestGetWnd(Clone)/LabelName"));
        Click("ChestGetWnd(Clone)/ButtonClose");
        Assert.Equal(6, Cells("PackageWnd(Clone)/Scroll View/ItemGrid"));

        // The next use takes one item 20 and brings gold to 35000 with one reward cell.
        Click(Use);
        Assert.Equal(35000, Data.Gold);
        Assert.Equal(1, Data.Package.FindItem(20).Num);
        Assert.Equal(1, Cells("RewardWnd(Clone)/ItemGrid"));
        Click("RewardWnd(Clone)/ButtonClose");

        // Two more uses bring gold to 41000 and item 3 to 7 and remove item 10; four cells remain
        // and the use button is hidden.
        Click(Use);
        Click(Use);
        Assert.Equal(41000, Data.Gold);
        Assert.Equal(7, Data.Package.FindItem(3).Num);
        Assert.Null(Data.Package.FindItem(10));
        Assert.Equal(3, Cells("RewardWnd(Clone)/ItemGrid"));
        Assert.Equal(4, Cells("PackageWnd(Clone)/Scroll View/ItemGrid"));
        Assert.False(Shown(Use));
    }
}
