/*
 * Tests quest mode by starting quests from the list and driving the car frame by frame with the A
 * and D keys. Drive calls one entry of Ways each frame, advances one engine frame, and collects
 * each new objective line until GameLevel stops updating the level time or the frame limit runs
 * out. Keys sends a key only when the wanted state differs from sLeft and sRight; Drive resets
 * both at the start and releases the keys at the end, so no key stays held between drives or
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Quest mode: the quest list, each objective met on the tiles by driving, the result screen, the revive.</summary>
public class QuestTests : GameTest
{
    const string List = "QuestWnd(Clone)/", Fight = "FightMainWnd(Clone)/", Lose = "FightLoseWnd(Clone)/AlphaPanel/";
    const string Revive = "SceneReviveWnd(Clone)/";

    /// <summary>The quest list from the main menu, with the first quests finished (and gems) in the save.</summary>
    void OpenList(int done, int gem = 0)
    {
        LaunchPastGuide();
        // Quests 1 to done are marked finished, so the list's current quest is done + 1; for
        // example done 3 makes quest 4 current.
        Save(d => { d.Quest.AddRange(Enumerable.Range(1, done)); d.Gem = gem; });
        Click("InGameMainWnd(Clone)/AnchorBottomRight/ButtonQuest");
        Wait(0.1f);
    }

    /// <summary>Starts the current quest with no ad ready, then Fire.</summary>
    void Play(int done, int gem = 0)
    {
        OpenList(done, gem);
        // With no ad ready, starting skips the double-reward window, as the list test checks.
        AndroidActivity.ReadyAds.Clear();
        Click(List + "ButtonStart");
        Fire();
    }

    static void Fire()
    {
        // The short wait lets the fight HUD come up before its Fire button is clicked.
        Wait(0.1f);
        Click(Fight + "AnchorBottomBotton/ButtonFire");
    }

    static bool sLeft, sRight;

    static void Keys(bool left, bool right)
    {
        // Only changes are sent, so a held key is not pressed again on every frame.
        if (left != sLeft) EngineDriver.Key(KeyCode.A, left);
        if (right != sRight) EngineDriver.Key(KeyCode.D, right);
        sLeft = left;
        sRight = right;
    }

    static LocalPlayer Car { get { return Singleton<UnitManager>.Instance.LocalPlayer; } }

    static void Steer(float yaw)
    {
        // DeltaAngle gives the signed shortest turn, from -180 to 180, and within 10 degrees no
        // key is held; for example, a heading of 350 and a target of 20 give +30, so D is held.
        float diff = Mathf.DeltaAngle(Car.Transform.eulerAngles.y, yaw);
        Keys(diff < -10f, diff > 10f);
    }

    // Ways to drive, set by the keys each frame: straight on; along the delivery arrow; stopping (both keys
    // held: a short reverse, then the brake); held still (both keys while rolling forward); with the shockwave
    // (ButtonItem3) ready, held still until a police car is within 8, then set off; circling while it cools.
    static readonly Dictionary<string, Action> Ways = new Dictionary<string, Action>
    {
        ["ahead"] = () => Keys(false, false),
        ["arrow"] = () =>
        {
            GameObject arrow = GameObject.Find("LookAt(Clone)");
            // With no visible arrow the car's own heading becomes the target, which keeps it
            // straight.
            Steer(arrow == null || !arrow.activeInHierarchy ? Car.Transform.eulerAngles.y : arrow.transform.eulerAngles.y);
        },
        ["stop"] = () => Keys(true, true),
        ["still"] = () => Keys(Car.CarController.localVelocity > 0f, Car.CarController.localVelocity > 0f),
        ["blast"] = () =>
        {
            // The shockwave is ready when its cooldown slider reads 0; while it cools only A is
            // held, which circles the car.
            bool ready = Get<UISlider>(Fight + "AnchorBottom/ButtonItem3/SliderCD").value == 0f;
            if (ready) Ways["still"](); else Keys(true, false);
            UnitManager units = Singleton<UnitManager>.Instance;
            // Dead units are left out, so the click fires only when a live police or armored car
            // is closer than 8.
            if (ready && units.PoliceCar.Concat(units.ArmoredCar).Any(u => !u.Dead && Vector3.Distance(u.Transform.position, Car.Transform.position) < 8f))
                Click(Fight + "AnchorBottom/ButtonItem3");
        },
    };

    /// <summary>Drives until the round stops (win or loss) or the time is up; returns the objective lines seen.</summary>
    static List<string> Drive(string way, float seconds)
    {
        var lines = new List<string>();
        sLeft = sRight = false;
        // The limit is seconds * 60 frames, for example at most 2400 frames for 40 seconds.
        for (int f = 0; f < seconds * 60 && GameLevel.Instance.UpdateLevelTime; f++)
        {
            Ways[way]();
            EngineDriver.Frame();
            // The label is read only while shown, and each distinct line is kept once in the order
            // first seen.
            if (Shown(Fight + "AnchorTopLeft/LabelDesc") && !lines.Contains(Text(Fight + "AnchorTopLeft/LabelDesc")))
                lines.Add(Text(Fight + "AnchorTopLeft/LabelDesc"));
        }
        Keys(false, false);
        return lines;
    }

    [Fact]
    public void QuestListMarksDoneQuestsCentresOnTheCurrentAndWithoutAnAdStartsAtOnce()
    {
        OpenList(3);
        // Only active rows count: 12 quest rows show, with 3 quests done.
        List<Transform> rows = Get<UIGrid>(List + "Scroll View/ItemGrid").GetChildList().Where(r => r.gameObject.activeSelf).ToList();
        Assert.Equal(12, rows.Count);
        Assert.Equal("Quest 4", rows[3].GetComponent<UILabel>("LabelName").text);
        Assert.Equal("Knock down 5 trees", rows[3].GetComponent<UILabel>("LabelTarget").text);
        // Each row shows 2 reward items except the twelfth, which shows 3.
        Assert.Equal(new[] { 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 3 }, rows.Select(r => r.Find("ItemGrid").GetComponent<UIGrid>().GetChildList().Count(c => c.gameObject.activeSelf)));
        // Quests 1 to 3 carry the done mark, and row 4, the current quest, is the one centred.
        Assert.Equal(new[] { true, true, true, false }, rows.Take(4).Select(r => r.Find("SpriteDone").gameObject.activeSelf));
        Assert.Same(rows[3].gameObject, Get<UICenterOnChild>(List + "Scroll View").centeredObject);

        AndroidActivity.ReadyAds.Clear();
        Click(List + "ButtonStart");
        // With no ad ready, the start requests an ad and goes straight to the Quest scene without
        // QuestDoubleWnd.
        Assert.Contains("AdmobRequest(1)", AndroidActivity.Calls);
        Assert.False(Window<QuestDoubleWnd>.Exist);
        Assert.Equal("Quest", SceneManager.GetActiveScene().name);
        Assert.Equal("Goal: Knock down 5 trees", Text(Fight + "AnchorTopBotton/LabelQuestText"));
    }

    [Theory]
    [InlineData("ButtonMovie", 2)]
    [InlineData("ButtonCancle", 1)]
    public void CoinQuestPaysOnceDoubledOnlyAfterTheAdThenNextLoadsTheNextQuest(string button, int factor)
    {
        // ButtonMovie doubles the 50-gold bonus and ButtonCancle leaves it single, so with the 500
        // quest gold the gain is 600 or 550.
        OpenList(1);
        int gold = Data.Gold;
        Click(List + "ButtonStart");
        Click("QuestDoubleWnd(Clone)/" + button);
        Assert.Equal("Goal: Pick up coins 5 times", Text(Fight + "AnchorTopBotton/LabelQuestText"));
        Fire();
        Assert.Contains("Goal: pick up coins 3 / 5", Drive("ahead", 10));
        Wait(0.5f);
        Assert.Equal("Quest complete", Text(Lose + "AnchorTop/LabelResult"));
        Assert.Equal("500", Text(Lose + "AnchorCenter/LabelQuestGold"));
        Assert.Single(Get<UIGrid>(Lose + "ItemGrid").GetChildList(), c => c.gameObject.activeSelf);
        Assert.Contains(2, Data.Quest);
        Assert.Equal(gold + 500 + 50 * factor, Data.Gold);
        Wait(3);  // the car rolls on over more coins: no second payment
        Assert.Equal(gold + 500 + 50 * factor, Data.Gold);

        // Next loads the following quest, quest 3, with its own goal.
        Click(Lose + "AnchorBottom/ButtonNextQuest");
        Assert.Equal("Goal: Pick up 3 items", Text(Fight + "AnchorTopBotton/LabelQuestText"));
    }

    [Theory]
    [InlineData(1, "ahead", "Goal: survive 10s / 20s")]
    [InlineData(3, "ahead", "Goal: pick up items 1 / 3")]
    [InlineData(4, "ahead", "Goal: knock down trees 1 / 5")]
    [InlineData(7, "arrow", "Goal: deliver goods 0 / 1")]
    [InlineData(6, "blast", "Goal: destroy police units 2 / 3")]
    [InlineData(9, "stop", "Goal: lure police cars into the water 0 / 1")]
    public void EachObjectiveIsMetFromTheTiles(int quest, string way, string progress)
    {
        // Each quest runs with all earlier ones done; the progress line shows the objective
        // counted while driving, and each drive is capped at 40 seconds.
        Play(quest - 1);
        Assert.Contains(progress, Drive(way, 40));
        Wait(0.5f);
        Assert.Equal("Quest complete", Text(Lose + "AnchorTop/LabelResult"));
        Assert.Contains(quest, Data.Quest);
    }

    [Fact]
    public void ALossOffersTheReviveByAdThenByGemsThenFails()
    {
        // Quest 6 is played with 10 gems; holding still until the loss stops the level time.
        Play(5, 10);
        Drive("still", 40);
        Assert.False(GameLevel.Instance.UpdateLevelTime);
        // The revive window is still absent 0.25 seconds after the loss and present 0.1 seconds
        // later.
        Wait(0.25f);
        Assert.False(Window<SceneReviveWnd>.Exist);
        Wait(0.1f);
        Assert.Equal("Quest revive (0/3)", Text(Revive + "LabelTitle"));
        Assert.Equal("Watch a video to revive for free", Text(Revive + "LabelContent"));
        // The free revive by ad resumes the round, puts the car 1 unit above a respawn point of
        // the current tiles, and leaves the gems untouched.
        Click(Revive + "ItemGrid/ButtonMovie");
        Assert.False(Window<SceneReviveWnd>.Exist);
        Assert.True(Shown(Fight + "AnchorTopLeft/LabelDesc"));
        Assert.True(GameLevel.Instance.UpdateLevelTime);
        Assert.Contains(Car.Transform.position - Vector3.up, ProceduralWorld.Instance.CurrentTilesInfo.RespawnPoint.Select(p => p.position));
        Assert.Equal(10, Data.Gem);

        AndroidActivity.ReadyAds.Clear();
        Drive("still", 40);
        Wait(0.4f);
        Assert.Equal("Quest revive (1/3)", Text(Revive + "LabelTitle"));
        // With no ad ready the movie button is hidden, and confirm spends all 10 gems.
        Assert.False(Shown(Revive + "ItemGrid/ButtonMovie"));
        Click(Revive + "ItemGrid/ButtonConfirm");
        Assert.Equal(0, Data.Gem);
        Assert.True(GameLevel.Instance.UpdateLevelTime);

        AndroidActivity.ReadyAds.Clear();
        Drive("still", 40);
        Wait(0.4f);
        Assert.Equal("Quest revive (2/3)", Text(Revive + "LabelTitle"));
        Click(Revive + "ItemGrid/ButtonConfirm");
        // A third revive with 0 gems leads through the message to the shop on its gem tab; closing
        // the shop returns to the revive window, and cancel fails the quest.
        Click("MessageWnd(Clone)/ItemGrid/ButtonConfirm");
        Assert.True(Get<UIToggle>("ShopWnd(Clone)/ToggleGem").value);
        Assert.False(Shown("SceneReviveWnd(Clone)"));
        Click("ShopWnd(Clone)/ButtonClose");
        Click(Revive + "ItemGrid/ButtonCancle");
        Wait(0.5f);
        Assert.Equal("Quest failed", Text(Lose + "AnchorTop/LabelResult"));
        // Again restarts the same quest, quest 6.
        Click(Lose + "AnchorBottom/ButtonAgain");
        Assert.Equal("Goal: Destroy 3 police units", Text(Fight + "AnchorTopBotton/LabelQuestText"));
    }
}
