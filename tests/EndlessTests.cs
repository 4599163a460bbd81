using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class EndlessTests : GameTest
{
    readonly ITestOutputHelper o;
    public EndlessTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Probe()
    {
        Launch();
        Data.Quest.AddRange(Enumerable.Range(1, 12));
        Click("GuideWnd(Clone)/ButtonSkip");
        Click("InGameMainWnd(Clone)/AnchorBottomRight/ButtonEndless");
        Click("FightMainWnd(Clone)/AnchorBottomBotton/ButtonFire");
        Wait(3);
        EngineDriver.Key(KeyCode.A, true); EngineDriver.Key(KeyCode.D, true);
        for (int i = 0; i < 40; i++)
        {
            Wait(0.25f);
            var p = Singleton<UnitManager>.Instance.LocalPlayer;
            o.WriteLine($"{i} p={p.Transform.position} v={p.CarController.velMag} lvl={GameLevel.Instance.Level} " + string.Join(" ", Singleton<UnitManager>.Instance.PoliceCar.Select(u => u.Transform.position.ToString() + " d=" + Vector3.Distance(u.Transform.position, p.Transform.position).ToString("0.0"))) + " lose=" + Window<FightLoseWnd>.Exist + " r=" + p.Transform.GetComponent<VehicleDebug>().radius + " mph=" + typeof(VehicleDebug).GetField("mphTime", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(p.Transform.GetComponent<VehicleDebug>()) + " god=" + p.God + " n=" + Physics.OverlapSphere(p.Transform.position, 2.5f, 1<<12).Length);
        }
    }
}
