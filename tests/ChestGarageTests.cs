/*
 * Drives the chest and garage screens through their UI paths from the main menu and checks the
 * save data and scene each action leaves behind. Each test launches the game first. Counts reads
 * how many copies of each of the six cars the save holds, so a draw is found by comparing counts
 * taken before and after it. Named rebuilds the quality-coloured name markup that the result label
 * should show. Several tests change the gold, gems or cars first, so that the path under test runs
 * against a known balance.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Chest draws (scene 3000, ChestWnd) and the garage (scene 4000, CarsWnd), from the main menu.</summary>
public class ChestGarageTests : GameTest
{
    const string Menu = "InGameMainWnd(Clone)/AnchorBottomRight/";
    const string Chest = "ChestWnd(Clone)/";
    const string Get = "ChestGetWnd(Clone)/";
    const string Cars = "CarsWnd(Clone)/";
    const string Slots = Cars + "SoftClip/ItemGrid/";
    const string Confirm = "MessageWnd(Clone)/ItemGrid/ButtonConfirm";

    /// <summary>
    /// Most tests enter here: past the guide, press a menu button, then wait half a second for its
    /// window to come up.
    /// </summary>
    void Open(string button)
    {
        LaunchPastGuide();
        Click(Menu + button);
        Wait(0.5f);
    }

    /// <summary>
    /// The index is the car id, 0 to 5, and a car missing from the save reads 0 instead of null.
    /// For example, a save holding one copy of car 0 reads {1,0,0,0,0,0}, which is why
    /// Counts().Sum() is still 1 after the failed draws below.
    /// </summary>
    static int[] Counts() { return Enumerable.Range(0, 6).Select(id => Data.Cars.FindItem(id)?.Num ?? 0).ToArray(); }

    static string Named(int id)
    {
        UnitBase car = Singleton<UnitBaseManager>.Instance.GetItem(id);
        // This is the same colour-tag wrapping that the result label uses: the quality colour
        // opens it and "[-]" closes it, around the localized car name.
        return string.Format("[{0}]{1}[-]", UIHelper.GetQualityColor(car.Quality), Localization.Get(car.Name));
    }

    [Fact]
    public void OneDrawTakesGoldAddsACarPlaysItsQualityAndShowsItAfterThreeSeconds()
    {
        Open("ButtonChest");
        int[] before = Counts();
        Click(Chest + "AnchorBottom/ButtonOne");
        // The single-draw price is read off the gold. 29000 left means 1000 was taken from a
        // starting 30000, the same start that the level-up test's 500 cost leaving 29500 implies.
        Assert.Equal(29000, Data.Gold);
        // Single fails unless exactly one car id rose by one, so the draw must add one car and
        // nothing else. For example, before {1,0,0,0,0,0} and after {1,0,0,1,0,0} gives id 3.
        int id = Enumerable.Range(0, 6).Single(i => Counts()[i] == before[i] + 1);
        string[] states = { "ChouJiangJi_Common", "ChouJiangJi_Rare", "ChouJiangJi_Epic", "ChouJiangJi_Legendary" };
        // Quality runs from 1 to 4 and picks the animator state through Quality - 1, so quality 3
        // expects "ChouJiangJi_Epic".
        Assert.Equal(states[Singleton<UnitBaseManager>.Instance.GetItem(id).Quality - 1], GameObject.Find("ChouJiangJi").GetComponent<Animator>().CurrentState);
        // Pressing the resource bar's gold button while the draw plays must not open the shop.
        Click(Chest + "ResourcesWnd(Clone)/ButtonGold");
        Assert.False(Shown("ShopWnd(Clone)"));
        // The waits of 2.8 s and then 0.3 s bracket the three-second delay: the name is still
        // hidden at 2.8 s and shown by 3.1 s.
        Wait(2.8f);
        Assert.False(Shown(Get + "LabelName"));
        Wait(0.3f);
        Assert.Equal(Named(id), Text(Get + "LabelName"));
        Click(Get + "ButtonClose");
        Assert.True(Shown(Chest + "AnchorBottom/ButtonOne"));
    }

    [Fact]
    public void TenDrawsTakeGemsAndRevealTenCarsOneByOneTheLastNeverGreen()
    {
        Without("Car_5_Show.view");
        Open("ButtonChest");
        Singleton<PlayerDataManager>.Instance.AddGem(100);
        int total = Counts().Sum();
        Click(Chest + "AnchorBottom/ButtonTen");
        // Ten draws are paid in gems, and the 100 added above is spent down to none.
        Assert.Equal(0, Data.Gem);
        Assert.Equal(total + 10, Counts().Sum());
        Assert.Equal("ChouJiangJi_Ten", GameObject.Find("ChouJiangJi").GetComponent<Animator>().CurrentState);
        // At 6.6 s the first of the ten names is up and the tenth is not. Five more seconds must
        // be enough to reveal the rest.
        Wait(6.6f);
        Assert.True(Shown(Get + "ItemGridName/0"));
        Assert.False(Shown(Get + "ItemGridName/9"));
        Wait(5f);
        // The tenth result must not carry quality 1's colour, which is the Common quality in the
        // animator states of the first test.
        Assert.DoesNotContain(UIHelper.GetQualityColor(1), Text(Get + "ItemGridName/9"));
        // A result whose show model is missing stays blank, and the reveals after it go on.
        Assert.False(Shown(Get + "ItemGridName/4"));
        Assert.True(Shown(Get + "ItemGridName/9"));
    }

    [Fact]
    public void TooLittleGoldOrGemsOpensTheRightShopTabAndTheChestComesBack()
    {
        Open("ButtonChest");
        // 500 gold is less than the 1000 one draw took in the first test, and the save holds no
        // gems, so both buttons run into the shortfall prompt.
        Singleton<PlayerDataManager>.Instance.AddGold(-29500);
        // Each draw button is paired with the shop tab its shortfall should open: gold for the
        // single draw, gems for the ten.
        foreach (var (button, tab) in new[] { ("ButtonOne", "ToggleGold"), ("ButtonTen", "ToggleGem") })
        {
            Click(Chest + "AnchorBottom/" + button);
            Click(Confirm);
            Assert.False(Shown("ChestWnd(Clone)"));
            Assert.True(Get<UIToggle>("ShopWnd(Clone)/" + tab).value);
            Click("ShopWnd(Clone)/ButtonClose");
            Assert.True(Shown(Chest + "AnchorBottom/ButtonOne"));
        }
        // Nothing was spent or drawn: the gold stays at 500 and the one starting car is still the
        // only one.
        Assert.Equal(500, Data.Gold);
        Assert.Equal(1, Counts().Sum());
    }

    [Fact]
    public void ChestCloseReturnsToTheMenuAndItsGarageButtonOpensTheGarage()
    {
        Open("ButtonChest");
        Click(Chest + "AnchorBottomRight/ButtonClose");
        Wait(0.5f);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.True(Shown(Menu + "ButtonChest"));
        Click(Menu + "ButtonChest");
        Click(Chest + "AnchorBottomLeft/ButtonGarage");
        Wait(0.5f);
        Assert.Equal("Garage", SceneManager.GetActiveScene().name);
        Assert.True(Shown(Cars + "Sort/AnchorBottomRight/ButtonStart"));
    }

    [Fact]
    public void GarageCountsOwnedGreysTheRestAndCentringShowsStartOrTheWayToTheChest()
    {
        Without("Car_5_Show.view");  // its slot stays empty; the list, count and centring still come up
        Open("ButtonGarage");
        // "1/6" is the number of cars owned out of all six.
        Assert.Equal("1/6", Text(Cars + "Sort/AnchorBottomLeft/LabelCount"));
        // Slot 4 holds a car that is not owned, and its model is drawn in this dark grey.
        Assert.Equal(new Color(45f / 255, 45f / 255, 45f / 255), EngineDriver.Find(Slots + "4/Rotation").GetComponentInChildren<MeshRenderer>().materials[0].color);
        // Clicking a slot centres it, and the name, quality sprite and speed slider switch to that
        // car. An unowned car shows no Start button, only the way to the chest.
        Click(Slots + "4");
        Assert.Contains(UIHelper.GetQualityColor(4), Text(Cars + "Sort/AnchorTop/LabelName"));
        Assert.Equal(new Color(166f / 255, 153f / 255, 51f / 255), Get<UISprite>(Cars + "SpriteQuality").color);
        Assert.Equal(0.915f, Get<UISlider>(Cars + "Sort/AnchorTopLeft/LabelSpeed/SliderSpeed").value, 3);
        Assert.False(Shown(Cars + "Sort/AnchorBottomRight/ButtonStart"));
        Click(Cars + "Sort/AnchorBottomButton/ButtonCars");
        Wait(0.5f);
        Assert.Equal("Chest", SceneManager.GetActiveScene().name);
        Click(Chest + "AnchorBottomLeft/ButtonGarage");
        Wait(0.5f);
        Click(Slots + "0");
        // The expected text fills the localized format string with level 1, so the check holds in
        // any language.
        Assert.Equal(string.Format(Localization.Get("等级: Lv.{0}"), 1), Text(Cars + "Sort/AnchorBottom/LabelLv"));
        Assert.False(Shown(Cars + "Sort/AnchorBottomRight/ButtonMain"));
    }

    [Fact]
    public void LevelUpShowsHpAndCostTakesGoldAndWhenShortOffersTheGoldShop()
    {
        Open("ButtonGarage");
        // ButtonUp opens the upgrade panel. Its right side shows the HP now and at the next level,
        // plus the gold price.
        Click(Cars + "Sort/AnchorBottom/ButtonUp");
        Assert.Equal("300", Text(Cars + "Sort/AnchorRight/LabelMinHP"));
        Assert.Equal("315", Text(Cars + "Sort/AnchorRight/LabelMaxHP"));
        Assert.Equal("500", Text(Cars + "Sort/AnchorRight/LabelCount"));
        Click(Cars + "Sort/AnchorRight/LabelCount/ButtonLvUp");
        // The 500 shown is the price actually charged: 30000 drops to 29500 and car 0 reaches
        // level 2.
        Assert.Equal(29500, Data.Gold);
        Assert.Equal(2, Data.Cars.FindItem(0).Level);
        Assert.Equal("Lv.2", Text(Cars + "Sort/AnchorRight/LabelHPLvMin"));
        // Taking 29000 leaves 500 gold, which the test expects to be short for the next level. The
        // level stays at 2 and the prompt opens the gold tab.
        Singleton<PlayerDataManager>.Instance.AddGold(-29000);
        Click(Cars + "Sort/AnchorRight/LabelCount/ButtonLvUp");
        Assert.Equal(2, Data.Cars.FindItem(0).Level);
        Click(Confirm);
        Assert.True(Get<UIToggle>("ShopWnd(Clone)/ToggleGold").value);
        Click("ShopWnd(Clone)/ButtonClose");
        Assert.True(Shown(Cars + "Sort/AnchorRight/LabelCount/ButtonLvUp"));
    }

    [Fact]
    public void SkillUpSpendsDuplicatesAndWhenShortLeadsToTheChest()
    {
        Open("ButtonGarage");
        Click(Cars + "Sort/AnchorBottom/ButtonUp");
        // "1/1" is the copies held against the copies needed. The upgrade spends that one copy, so
        // Num drops to 0 and the skill level reaches 2.
        Assert.Equal("1/1", Text(Cars + "Sort/AnchorLeft/LabelCount"));
        Click(Cars + "Sort/AnchorLeft/LabelCount/ButtonSkillUp");
        Assert.Equal(2, Data.Cars.FindItem(0).SkillLv);
        Assert.Equal(0, Data.Cars.FindItem(0).Num);
        Assert.NotEqual(Text(Cars + "Sort/AnchorLeft/LabelMinDesc"), Text(Cars + "Sort/AnchorLeft/LabelMaxDesc"));
        // With no copies left, the second skill upgrade is refused and its prompt leads to the
        // chest scene.
        Click(Cars + "Sort/AnchorLeft/LabelCount/ButtonSkillUp");
        Assert.Equal(2, Data.Cars.FindItem(0).SkillLv);
        Click(Confirm);
        Wait(0.5f);
        Assert.Equal("Chest", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AtTheCapsThePanelsShowFullAndTheUpgradeButtonsHide()
    {
        Launch();
        // The save is changed before the guide is skipped, so the garage opens on car 0 at level
        // 10 and skill 20 with 9 copies, the caps the test's name refers to.
        Save(d => { d.Cars.FindItem(0).Level = 10; d.Cars.FindItem(0).SkillLv = 20; d.Cars.FindItem(0).Num = 9; });
        Click("GuideWnd(Clone)/ButtonSkip");
        Click(Menu + "ButtonGarage");
        Wait(0.5f);
        // "[FF0000]" is the red colour markup the labels carry at the caps.
        Assert.Contains("[FF0000]", Text(Cars + "Sort/AnchorBottom/LabelLv"));
        Assert.Contains("[FF0000]", Text(Cars + "Sort/AnchorBottom/LabelSkill"));
        Click(Cars + "Sort/AnchorBottom/ButtonUp");
        Assert.True(Shown(Cars + "Sort/AnchorRight/LabelLvMax"));
        Assert.True(Shown(Cars + "Sort/AnchorLeft/LabelSkillMax"));
        Assert.NotNull(EngineDriver.Click(Cars + "Sort/AnchorRight/LabelCount/ButtonLvUp"));
        Assert.NotNull(EngineDriver.Click(Cars + "Sort/AnchorLeft/LabelCount/ButtonSkillUp"));
    }

    [Fact]
    public void StartStoresTheCarAndTheMainSceneSpawnsItAsThePlayer()
    {
        Launch();
        // Car 3 is added straight through the data manager before the guide is skipped, which
        // makes the count 2/6.
        Singleton<PlayerDataManager>.Instance.RequestChest(new System.Collections.Generic.List<int> { 3 });
        Click("GuideWnd(Clone)/ButtonSkip");
        Click(Menu + "ButtonGarage");
        Wait(0.5f);
        Assert.Equal("2/6", Text(Cars + "Sort/AnchorBottomLeft/LabelCount"));
        Click(Slots + "3");
        Click(Cars + "Sort/AnchorBottomRight/ButtonStart");
        Wait(1f);
        // Start stores the car id in Role, and the main scene then spawns that car's prefab as the
        // local player.
        Assert.Equal(3, Data.Role);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Equal("Car_3(Clone)", Singleton<UnitManager>.Instance.LocalPlayer.Transform.name);
    }
}
