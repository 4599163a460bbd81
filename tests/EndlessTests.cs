/*
 * Plays endless runs through the fight windows and checks the score, gold, items, car skill and
 * the rewards given after being caught. StartRun and GetCaught bracket most tests: StartRun writes
 * a save with quests 1 to 12 done and presses Fire, and GetCaught holds the steering keys until
 * the lose window appears. Drive steps the engine frame by frame. For each frame in which a coin,
 * tree, water or delivery counter rose, it records the points and gold that frame paid. The gold
 * checks add the run's money to the 30000 the save holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Endless run (unlock, HUD, items, car skill, caught, what the tiles pay, result), after-run rewards, pause.</summary>
public class EndlessTests : GameTest
{
    const string Menu = "InGameMainWnd(Clone)/";
    const string Fight = "FightMainWnd(Clone)/";
    const string Lose = "FightLoseWnd(Clone)/AlphaPanel/";

    /// <summary>From the menu of a save with every quest done, into a running endless race.</summary>
    void StartRun(Action<PlayerData> change = null)
    {
        LaunchPastGuide();
        // Quests 1 to 12 being done unlocks the endless mode. Any extra change goes into the same
        // save, so it is in place before the run starts.
        Save(d => { d.Quest.AddRange(Enumerable.Range(1, 12)); change?.Invoke(d); });
        Click(Menu + "AnchorBottomRight/ButtonEndless");
        Click(Fight + "AnchorBottomBotton/ButtonFire");
    }

    /// <summary>Holds both steering keys (reverse, then brake) until the police stop the car and catch it.</summary>
    static void GetCaught()
    {
        EngineDriver.Key(KeyCode.A, true);
        EngineDriver.Key(KeyCode.D, true);
        // This allows up to 30 half-second waits, 15 s in all, and ends early once the lose window
        // exists. The keys are released before the final check either way.
        for (int i = 0; i < 30 && !Window<FightLoseWnd>.Exist; i++) Wait(0.5f);
        EngineDriver.Key(KeyCode.A, false);
        EngineDriver.Key(KeyCode.D, false);
        Wait(0.5f);
        Assert.True(Window<FightLoseWnd>.Exist);
    }

    /// <summary>
    /// Drives straight on, or with the keys along the delivery arrow, and notes what each coin, tree, police car in the
    /// water and delivery paid in that frame: "coin|tree|water|delivery points gold".
    /// </summary>
    static List<string> Drive(bool arrow, float seconds)
    {
        GameLevel level = GameLevel.Instance;
        Transform car = Singleton<UnitManager>.Instance.LocalPlayer.Transform;
        var paid = new List<string>();
        bool left = false, right = false;
        // The loop steps seconds × 60 frames, so Drive(false, 4) steps 240 frames.
        for (int f = 0; f < seconds * 60; f++)
        {
            GameObject look = GameObject.Find("LookAt(Clone)");
            // The turn is the signed yaw from the car to the arrow. It is 0 when not following the
            // arrow or when no arrow is active.
            float turn = arrow && look != null && look.activeInHierarchy ? Mathf.DeltaAngle(car.eulerAngles.y, look.transform.eulerAngles.y) : 0f;
            // A key is pressed or released only when its wanted state changes, and the assignment
            // inside the call flips the flag and passes the new state. A is held while the arrow
            // lies more than 10 degrees to one side and D to the other, with both released inside
            // ±10 degrees.
            if (left != turn < -10f) EngineDriver.Key(KeyCode.A, left = !left);
            if (right != turn > 10f) EngineDriver.Key(KeyCode.D, right = !right);
            // Points and gold (run money plus quest money) are taken before the frame, so each
            // entry holds only that frame's gain. If two counters rise in the same frame, both
            // entries carry the same gain.
            int points = level.Fraction, gold = level.Money + level.QuestMoney;
            int[] counts = { level.SceneGold, level.SceneTree, level.WaterCar, level.SceneGoods };
            EngineDriver.Frame();
            int[] now = { level.SceneGold, level.SceneTree, level.WaterCar, level.SceneGoods };
            for (int i = 0; i < 4; i++)
                if (now[i] > counts[i]) paid.Add($"{new[] { "coin", "tree", "water", "delivery" }[i]} {level.Fraction - points} {level.Money + level.QuestMoney - gold}");
        }
        // Any key still held is released, so the next step starts without steering.
        if (left) EngineDriver.Key(KeyCode.A, false);
        if (right) EngineDriver.Key(KeyCode.D, false);
        return paid;
    }

    [Fact]
    public void EndlessRunUnlocksAtQuest12ScoresAndEndsWhenCaught()
    {
        LaunchPastGuide();
        Click(Menu + "AnchorBottomRight/ButtonEndless");
        // Before quest 12 is done, the button only shows the unlock message and no fight window
        // opens.
        Assert.Equal(Localization.Get("通关 [FF0000]任务12[-] 解锁挑战模式"), Text("MessageWnd(Clone)/LabelContent"));
        Assert.False(Window<FightMainWnd>.Exist);

        Save(d => d.Quest.AddRange(Enumerable.Range(1, 12)));
        Click(Menu + "AnchorBottomRight/ButtonEndless");
        Assert.Equal(Localization.Get("挑战最高分!加入排行榜!"), Text(Fight + "AnchorTopBotton/LabelQuestText"));
        Click(Fight + "AnchorBottomBotton/ButtonFire");
        Wait(4);
        GameLevel level = GameLevel.Instance;
        // Four seconds into the run, it has scored at least 4 and picked up coins.
        Assert.True(level.Fraction >= 4 && level.SceneGold > 0 && level.Level >= 1);
        Assert.Equal(level.Fraction.ToString(), Text(Fight + "AnchorTopRight/LabelFraction"));
        // The HUD gold is the save's 30000 plus the run's money so far.
        Assert.Equal((30000 + level.Money).ToString(), Text(Fight + "AnchorTopLeft/ButtonGold/LabelGold"));
        Assert.Equal("300/300", Text(Fight + "AnchorTopLeft/SliderHP/LabelHP"));
        Assert.Equal(Localization.Get("甩开警察!别搞砸了!"), Text(Fight + "AnchorTop/LabelText"));
        Assert.True(Shown(Fight + "AnchorTop/GridLevel/1"));
        Assert.NotEmpty(Singleton<UnitManager>.Instance.PoliceCar);

        GetCaught();
        int score = level.Fraction;
        // Being caught banks 10 gold per level reached plus the run and quest money. For example,
        // level 2, money 30 and quest money 0 give 30050.
        Assert.Equal(30000 + level.Level * 10 + level.Money + level.QuestMoney, Data.Gold);
        Assert.Equal(Localization.Get("您被捕了!") + Localization.Get("你应该还能获得更高的分数"), Text("FightLoseWnd(Clone)/AnchorTop/LabelDead"));
        Assert.Equal(score.ToString(), Text(Lose + "AnchorTop/LabelFraction"));
        // On a first run the best score equals this score, so the new-high mark shows and this
        // score is the one uploaded.
        Assert.Equal(score.ToString(), Text(Lose + "AnchorTop/LabelTop"));
        Assert.True(Shown(Lose + "AnchorTop/LabelTop/LabelTopHight"));
        Assert.Equal(score, AndroidActivity.LastUploadedScore);

        // Rank goes back to the fight window ready to start, not to the menu. Fire then starts a
        // new run whose level timer runs.
        Click(Lose + "AnchorBottom/ButtonRank");
        Wait(1);
        Assert.True(Shown(Fight + "AnchorBottomBotton/ButtonFire"));
        Assert.False(Window<InGameMainWnd>.Exist);
        Click(Fight + "AnchorBottomBotton/ButtonFire");
        Wait(1);
        Assert.True(EndlessLevel.Instance.UpdateLevelTime);
    }

    [Fact]
    public void TheTilesPayCoinsRaisedByTheGoldSkillFivePointsATreeAndGoodsGoldAnd50ADelivery()
    {
        StartRun(d => { d.Role = 2; d.Cars.List.Add(new Item(2, 1, 1, 1)); });
        GameLevel level = GameLevel.Instance;
        Assert.Equal(3 * 10, level.Money);  // Tile_0's coins: PickGold
        // With the gold skill, each coin pays 10 × (1000 + 500) / 1000 = 15 instead of the 10 seen
        // above.
        Click(Fight + "AnchorTopRight/ButtonItemCar");  // car 2's skill 202: gold +500‰
        // The expected order along the straight is two coins, a tree paying 5 points and no gold,
        // then another coin.
        Assert.Equal(new[] { "coin 0 15", "coin 0 15", "tree 5 0", "coin 0 15" }, Drive(false, 4));
        Assert.True(level.People);  // through the pick-up ring 60 ahead of the start
        // Along the arrow to the drop-off three tiles on; a police car following through a water counts on the way.
        Assert.Equal(new[] { "water 0 0", "delivery 50 100" }, Drive(true, 11));
        Assert.Equal(Localization.Get("干的漂亮!老大很欣赏你!"), Text(Fight + "AnchorTop/LabelText"));
        Assert.Equal((30000 + level.Money + level.QuestMoney).ToString(), Text(Fight + "AnchorTopLeft/ButtonGold/LabelGold"));
        Assert.Equal(level.Fraction.ToString(), Text(Fight + "AnchorTopRight/LabelFraction"));

        // A tanker met on the road blows up: the crash and 50 more to the car.
        LocalPlayer car = Singleton<UnitManager>.Instance.LocalPlayer;
        // HP is lowered first, then the blast's loss must fall between 70 and 149 below that.
        car.AddHP(-100);
        int hp = car.GetCurrentHP();
        // The tanker is placed 8 units ahead along the car's facing. The loop then steps up to 60
        // frames until the HP changes.
        GameObject.Find("Tanker").transform.position = car.Transform.position + car.Transform.rotation * Vector3.forward * 8f;
        for (int f = 0; f < 60 && car.GetCurrentHP() == hp; f++) EngineDriver.Frame();
        Assert.InRange(car.GetCurrentHP(), hp - 149, hp - 70);
    }

    [Fact]
    public void ItemButtonsUseItemsOrOpenTheBuyPromptAndTheCarButtonFiresItsSkill()
    {
        // Removing items 3 and 6 makes their buttons open the buy prompt, and the 100 gems pay for
        // it.
        StartRun(d => { d.Package.List.RemoveAll(i => i.ID == 3 || i.ID == 6); d.Gem = 100; });
        Click(Fight + "AnchorBottom/ButtonItem1");
        // Item 1's button uses one of item 4, leaving 4, and starts its cooldown.
        Assert.Equal("4", Text(Fight + "AnchorBottom/ButtonItem1/LabelCount"));
        Assert.True(Get<UISlider>(Fight + "AnchorBottom/ButtonItem1/SliderCD").value > 0f);
        Assert.Equal(4, Data.Package.FindItem(4).Num);

        AndroidActivity.ReadyAds.Clear();
        // With no ad ready, item 0 opens the buy prompt with time stopped. Confirming costs 10
        // gems and uses item 3 at once without adding it to the package.
        Click(Fight + "AnchorBottom/ButtonItem0");
        Assert.True(Shown("SceneBuyItemWnd(Clone)/ItemGrid/ButtonConfirm"));
        Assert.Equal(0f, Time.timeScale);
        Click("SceneBuyItemWnd(Clone)/ItemGrid/ButtonConfirm");
        Assert.False(Window<SceneBuyItemWnd>.Exist);
        Assert.Equal(90, Data.Gem);
        Assert.Null(Data.Package.FindItem(3));
        Assert.True(Shown(Fight + "AnchorBottom/ButtonItem0"));
        Assert.True(Get<UISlider>(Fight + "AnchorBottom/ButtonItem0/SliderCD").value > 0f);

        // With an ad ready, the prompt's movie button uses item 3 and costs no gems.
        AndroidActivity.ReadyAds.Add(1);
        Click(Fight + "AnchorBottom/ButtonItem3");
        Click("SceneBuyItemWnd(Clone)/ItemGrid/ButtonMovie");
        Assert.False(Window<SceneBuyItemWnd>.Exist);
        Assert.Equal(90, Data.Gem);
        Assert.True(Get<UISlider>(Fight + "AnchorBottom/ButtonItem3/SliderCD").value > 0f);

        // The car button fires the skill: its cooldown runs and FX_UI is hidden.
        Click(Fight + "AnchorTopRight/ButtonItemCar");
        Assert.True(Get<UISlider>(Fight + "AnchorTopRight/ButtonItemCar/SliderCD").value > 0f);
        Assert.False(Shown(Fight + "AnchorTopRight/ButtonItemCar/FX_UI"));
    }

    [Fact]
    public void AfterRunRewardsGoFreeRewardThenAdThenCountdownAndChest()
    {
        StartRun();
        GetCaught();
        // The first catch offers the free reward of 500 to 999 gold, paid at once. Closing it
        // returns to the lose window without that button.
        Assert.True(Shown(Lose + "AnchorCenter/ButtonReward"));
        int gold = Data.Gold;
        Click(Lose + "AnchorCenter/ButtonReward");
        int reward = int.Parse(Text("FightRewardWnd(Clone)/LabelGold"));
        Assert.InRange(reward, 500, 999);
        Assert.Equal(gold + reward, Data.Gold);
        Wait(3);
        Click("FightRewardWnd(Clone)/ButtonClose");
        Assert.True(Shown("FightLoseWnd(Clone)"));
        Assert.False(Shown(Lose + "AnchorCenter/ButtonReward"));

        Click(Lose + "AnchorBottom/ButtonRank");
        Wait(1);
        Click(Fight + "AnchorBottomBotton/ButtonFire");
        GetCaught();
        // The second catch offers the ad, which pays 10 gems.
        Assert.True(Shown(Lose + "AnchorCenter/ButtonMovie"));
        Click(Lose + "AnchorCenter/ButtonMovie");
        Assert.Equal(10, Data.Gem);
        Assert.True(Shown(Lose + "AnchorCenter/LabelGetMovieGold"));

        Click(Lose + "AnchorBottom/ButtonRank");
        Wait(1);
        Click(Fight + "AnchorBottomBotton/ButtonFire");
        // With no ad ready, the third catch hides the movie button and shows a countdown just
        // under five hours, next to a chest button.
        AndroidActivity.ReadyAds.Clear();
        GetCaught();
        Assert.False(Shown(Lose + "AnchorCenter/ButtonMovie"));
        Assert.StartsWith("04 : 59 : 5", Text(Lose + "AnchorCenter/LabelMovieTime"));
        Assert.True(Shown(Lose + "AnchorCenter/ButtonChest"));

        // With the clock set back six hours, the last reward lies ahead: the wait grows by that much.
        Click(Lose + "AnchorBottom/ButtonRank");
        Wait(1);
        Save(d => d.AdsTime = DateTime.Now.AddHours(6).Ticks);
        Click(Fight + "AnchorBottomBotton/ButtonFire");
        AndroidActivity.ReadyAds.Clear();
        GetCaught();
        Assert.False(Shown(Lose + "AnchorCenter/ButtonReward"));
        Assert.StartsWith("10 : 59 : 5", Text(Lose + "AnchorCenter/LabelMovieTime"));
        // Continue leaves the run and returns to the main menu.
        Click(Lose + "AnchorBottom/ButtonContinue");
        Wait(1);
        Assert.True(Shown(Menu + "AnchorBottomRight/ButtonEndless"));
    }

    [Fact]
    public void PauseStopsTimeAndRegainingFocusPausesTheRun()
    {
        StartRun();
        // After 2 s of running, the pause stops both the time scale and the score. Closing the
        // pause window lets the score grow again.
        Wait(2);
        Click(Fight + "AnchorTopRight/ButtonPause");
        int score = GameLevel.Instance.Fraction;
        Wait(2);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(score, GameLevel.Instance.Fraction);
        Click("FightPauseWnd(Clone)/ButtonClose");
        Wait(2);
        Assert.True(GameLevel.Instance.Fraction > score);

        // Losing and regaining focus opens the pause window by itself. Quitting from it restores a
        // time scale of 1 and goes back to the menu.
        EngineDriver.Focus(false);
        EngineDriver.Focus(true);
        Assert.True(Shown("FightPauseWnd(Clone)"));
        Assert.Equal(0f, Time.timeScale);
        Click("FightPauseWnd(Clone)/ButtonQuit");
        Wait(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown(Menu + "AnchorBottomRight/ButtonEndless"));
        Assert.False(Window<FightPauseWnd>.Exist);
    }
}
