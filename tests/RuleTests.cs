/*
 * Checks game rules against the running game: table rows read through the Singleton managers,
 * level-up gold by quality, reward cells added to a grid, scene loading, every window prefab
 * opening, and buffs and tile tracking on the local player. Tests that need the scene call Launch
 * first, and the player tests then advance time with Wait before asserting.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The rules the game's own added classes carry, the tables they read and the views they open.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void TableLoadsFromItsCommittedBytes()
    {
        // Row 0 and the level setup row count come straight from the loaded table bytes; this test
        // never calls Launch.
        UnitBase car = Singleton<UnitBaseManager>.Instance.GetItem(0);
        Assert.Equal("Car_0", car.Prefab);
        Assert.Equal(4, Singleton<LevelSetupManager>.Instance.GetAllItem().Length);
    }

    [Fact]
    public void LevelUpGoldFollowsTheQuality()
    {
        PlayerLevelUp row = Singleton<PlayerLevelUpManager>.Instance.GetItem(1);
        // Each EItemQuality value, cast to int, selects the matching Gold_ column of the same row.
        Assert.Equal(row.Gold_Green, UIHelper.GetLevelUpGold(row, (int)EItemQuality.GREEN));
        Assert.Equal(row.Gold_Blue, UIHelper.GetLevelUpGold(row, (int)EItemQuality.BLUE));
        Assert.Equal(row.Gold_Purple, UIHelper.GetLevelUpGold(row, (int)EItemQuality.PURPLE));
        Assert.Equal(row.Gold_Orange, UIHelper.GetLevelUpGold(row, (int)EItemQuality.ORANGE));
    }

    [Fact]
    public void OneRewardCellPerReward()
    {
        Launch();
        // The grid is the template's parent, and its count is taken first because the opened
        // window may already hold cells.
        Transform template = Window<RewardWnd>.Open().transform.Find("ItemGrid/ItemControl");
        UIGrid rewards = template.parent.GetComponent<UIGrid>();
        int before = rewards.GetChildList().Count;
        RewardBase reward = new RewardBase { Gold = 10, Gem = 2, Items = new[] { 3, 1, 4, 2 } };
        // Cells accumulate across calls: the call with false adds four, one per Items entry, and
        // the call with true adds three more.
        UIHelper.AddRewardItems(reward, rewards, template, false);
        Assert.Equal(before + 4, rewards.GetChildList().Count);
        UIHelper.AddRewardItems(reward, rewards, template, true);
        Assert.Equal(before + 7, rewards.GetChildList().Count);
    }

    [Fact]
    public void LoadingASceneByIdCallsItsLevelAndOpensTheSceneWindow()
    {
        Launch();
        // LoadingWnd shows at once; a second later it is gone, Quest is active and FightMainWnd is
        // open.
        LoadingHelper.LoadScene(5000);
        Assert.True(Window<LoadingWnd>.Exist);
        Wait(1f);
        Assert.Equal("Quest", SceneManager.GetActiveScene().name);
        Assert.False(Window<LoadingWnd>.Exist);
        Assert.True(Window<FightMainWnd>.Exist);
        LoadingHelper.LoadScene(ESceneType.GARAGE);
        Wait(1f);
        Assert.True(Window<CarsWnd>.Exist);
    }

    [Fact]
    public void EveryWindowOpensWithItsPathsAndEverySceneLoads()
    {
        Launch();
        // The window type is known only at run time, so Window<T>.Open is reached by reflection;
        // ChestWnd and types with no same-named prefab are skipped.
        foreach (Type type in typeof(BaseWindow).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(BaseWindow))))
        {
            if (type == typeof(ChestWnd) || Resources.Load<GameObject>(type.Name) == null) continue;
            typeof(Window<>).MakeGenericType(type).GetMethod("Open", Type.EmptyTypes).Invoke(null, null);
            Wait(0.05f);
        }
        foreach (int scene in new[] { 3000, 4000, 5000, 2000 })
        {
            LoadingHelper.LoadScene(scene);
            Wait(0.5f);
        }
        Assert.True(Window<InGameMainWnd>.Exist);
        Assert.DoesNotContain(Debug.Lines, l => l.Contains("Exception"));
    }

    Unit LaunchedPlayer()
    {
        Launch(1f);
        return Singleton<UnitManager>.Instance.LocalPlayer;
    }

    [Fact]
    public void KeepBuffIsUndoneAtItsEnd()
    {
        Unit player = LaunchedPlayer();
        int before = player.GoldMultipy;
        player.BuffManager.AddBuff(105);
        Assert.Equal(before + 1000, player.GoldMultipy);
        Wait(10.2f);
        Assert.Equal(before, player.GoldMultipy);
    }

    [Fact]
    public void OnceBuffEndsAfterItsStartAndDeltaBuffTicks()
    {
        Unit player = LaunchedPlayer();
        // Losing 200 HP leaves room for the 160 that buffs 101 and 104 add in total.
        player.AddHP(-200);
        int hp = player.GetCurrentHP();
        player.BuffManager.AddBuff(101);
        Assert.Equal(hp + 100, player.GetCurrentHP());
        Assert.Null(GameObject.Find("Fx_Buff_Heal(Clone)"));

        // Buff 104 changes nothing at once and adds 60 HP by 2.05 seconds later.
        player.BuffManager.AddBuff(104);
        Assert.Equal(hp + 100, player.GetCurrentHP());
        Wait(2.05f);
        Assert.Equal(hp + 160, player.GetCurrentHP());
    }

    [Fact]
    public void ReachingAnotherTileReportsItToTheLevel()
    {
        Unit player = LaunchedPlayer();
        // Kinematic so physics leaves the teleport to z = 200 alone; after 0.2 seconds tile (0, 3)
        // must exist and the non-public mXZ must hold row 2.
        player.Rigidbody.isKinematic = true;
        player.Transform.position = new Vector3(0, 0, 200);
        Wait(0.2f);
        Assert.NotNull(ProceduralWorld.Instance.TilesExise(new Int2(0, 3)));
        Int2 reported = (Int2)typeof(GameLevel).GetField("mXZ", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(GameLevel.Instance);
        Assert.Equal(2, reported.y);
    }
}
