using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class ZzProbe13 : GameTest
{
    readonly ITestOutputHelper o; public ZzProbe13(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Probe()
    {
        Launch();
        Click("GuideWnd(Clone)/ButtonSkip");
        Data.Quest.AddRange(Enumerable.Range(1, 12));
        Click("InGameMainWnd(Clone)/AnchorBottomRight/ButtonEndless");
        Click("FightMainWnd(Clone)/AnchorBottomBotton/ButtonFire");
        Wait(3);
        EngineDriver.Key(KeyCode.A, true); 
        float minD = 999;
        for (int i = 0; i < 120; i++)
        {
            for (int f = 0; f < 60; f++) { EngineDriver.Frame(); foreach (var c in Singleton<UnitManager>.Instance.PoliceCar) minD = Mathf.Min(minD, Vector3.Distance(c.Transform.position, Singleton<UnitManager>.Instance.LocalPlayer.Transform.position)); }
            o.WriteLine("minD " + minD + " hp " + Singleton<UnitManager>.Instance.LocalPlayer.GetCurrentHP() + " lose " + Shown("FightLoseWnd(Clone)")); minD = 999;
            var um = Singleton<UnitManager>.Instance;
            var p = um.LocalPlayer;
            string s = i + " P " + p.Transform.position + " v=" + p.CarController.velMag + " dead=" + p.Dead + " | ";
            foreach (var c in um.PoliceCar) s += c.Transform.position + " v=" + c.CarController.velMag + "; ";
            o.WriteLine(s);
        }
        o.WriteLine(string.Join("\n", Debug.Lines.Where(l => !l.Contains("Coins")).TakeLast(20)));
    }
}
