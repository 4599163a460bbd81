using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class QuestTests : GameTest
{
    readonly ITestOutputHelper o; public QuestTests(ITestOutputHelper o) { this.o = o; }
    const string Menu = "InGameMainWnd(Clone)/";
    const string Fight = "FightMainWnd(Clone)/";

    void StartQuest(int done)
    {
        Launch();
        Click("GuideWnd(Clone)/ButtonSkip");
        Data.Quest.AddRange(Enumerable.Range(1, done));
        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(Data), SystemInfo.deviceUniqueIdentifier);
        AndroidActivity.ReadyAds.Clear();
        Click(Menu + "AnchorBottomRight/ButtonQuest");
        Click("QuestWnd(Clone)/ButtonStart");
        Wait(0.1f);
        Click(Fight + "AnchorBottomBotton/ButtonFire");
    }

    static bool sLeft, sRight;
    static void Keys(bool left, bool right)
    {
        if (left != sLeft) EngineDriver.Key(KeyCode.A, left);
        if (right != sRight) EngineDriver.Key(KeyCode.D, right);
        sLeft = left; sRight = right;
    }

    /// <summary>Steers with A/D along the delivery arrow (straight ahead while there is none).</summary>
    static void FollowArrow()
    {
        GameObject arrow = GameObject.Find("LookAt(Clone)");
        Transform car = Singleton<UnitManager>.Instance.LocalPlayer.Transform;
        float diff = arrow == null || !arrow.activeInHierarchy ? 0f : Mathf.DeltaAngle(car.eulerAngles.y, arrow.transform.eulerAngles.y);
        Keys(diff < -10f, diff > 10f);
    }

    /// <summary>Holds the car still: both keys (brake, then reverse) while it rolls forward, none while it rolls back.</summary>
    static void StandStill()
    {
        bool back = Singleton<UnitManager>.Instance.LocalPlayer.CarController.localVelocity > 0f;
        Keys(back, back);
    }

    [Theory]
    [InlineData(6)]
    [InlineData(-5)]
    public void Probe2(int done)
    {
        sLeft = sRight = false;
        var sw = System.Diagnostics.Stopwatch.StartNew();
        StartQuest(Math.Abs(done));
        for (int i = 0; i < 60 && !Window<FightLoseWnd>.Exist && !Window<SceneReviveWnd>.Exist; i++)
        {
            for (int f = 0; f < 60; f++) { if (done > 0) FollowArrow(); else StandStill(); EngineDriver.Frame(); }
            var um = Singleton<UnitManager>.Instance; var p = um.LocalPlayer;
            string s = i + " P " + p.Transform.position + " y " + p.Transform.eulerAngles.y+ " hp " + p.GetCurrentHP() + " dir " + GameLevel.Instance.Direction + " people " + GameLevel.Instance.People + " tgt " + (GameLevel.Instance.Target != null ? GameLevel.Instance.Target.position.ToString() : "-") + (Shown(Fight + "AnchorTopLeft/LabelDesc") ? Text(Fight + "AnchorTopLeft/LabelDesc") : "") + " | ";
            foreach (var c in um.PoliceCar) s += c.Transform.position + "; ";
            o.WriteLine(s);
        }
        Wait(1);
        o.WriteLine(EngineDriver.Show());
        o.WriteLine("real " + sw.ElapsedMilliseconds);
    }

    [Theory]
    [InlineData(1)]
    public void Probe(int done)
    {
        var sw = System.Diagnostics.Stopwatch.StartNew();
        StartQuest(done);
        for (int i = 0; i < 40 && !Window<FightLoseWnd>.Exist && !Window<SceneReviveWnd>.Exist; i++)
        {
            if (done >= 5 && i == 1 && done != 8) { EngineDriver.Key(KeyCode.A, true); EngineDriver.Key(KeyCode.D, true); }
            Wait(1);
            var um = Singleton<UnitManager>.Instance; var p = um.LocalPlayer;
            string s = i + " P " + p.Transform.position + " hp " + p.GetCurrentHP() + " " + (Shown(Fight + "AnchorTopLeft/LabelDesc") ? Text(Fight + "AnchorTopLeft/LabelDesc") : "") + " | ";
            foreach (var c in um.PoliceCar) s += c.Transform.position + "; ";
            o.WriteLine(s);
        }
        o.WriteLine(EngineDriver.Show());
        o.WriteLine("real " + sw.ElapsedMilliseconds);
    }
}
