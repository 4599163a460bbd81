using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void FirstLaunchCreatesTheRecordAndShowsTheMenuWithTheGoldBar()
    {
        Launch();
        Assert.Equal("30000", Text("InGameMainWnd(Clone)/ResourcesWnd(Clone)/ButtonGold/LabelGold"));
        Assert.Equal("0", Text("InGameMainWnd(Clone)/ResourcesWnd(Clone)/ButtonRecharge/LabelGem"));
        Assert.Equal(0, Data.Role);
        Assert.Equal(5, Data.Package.FindItem(3).Num);
    }
}
