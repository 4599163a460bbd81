/*
 * Tests the main menu through launches that share one save folder per test, so each Launch reads
 * what earlier ones stored. Save edits the in-memory record and writes it, which lets a test put
 * dates, items or counts in place before relaunching. Settings and language are also read back
 * from PlayerPrefs, and LaunchIn applies its culture only for the duration of that launch.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Launch and save, the main menu's hints, settings and language, daily sign-in, the rate prompt.</summary>
public class MenuTests : GameTest
{
    const string Menu = "InGameMainWnd(Clone)/";
    const string Setup = "SetupWnd(Clone)/";
    const string Signin = "SigninWnd(Clone)/";
    /// <summary>
    /// Later sign-in days are addressed with a #2 suffix on this path, as the second-day claim
    /// below shows.
    /// </summary>
    const string Day1 = Signin + "Scroll View/ItemGrid/ItemControl(Clone)";

    [Fact]
    public void FirstLaunchCreatesTheRecordInTheSystemLanguageAndTheSecondLoadsIt()
    {
        string tip = null;
        // The handler runs on each scene load and copies the tip while LoadingWnd exists, so the
        // tip is read during the load rather than after the launch.
        Action<Scene, LoadSceneMode> readTip = (s, m) => { if (Window<LoadingWnd>.Exist) tip = Text("LoadingWnd(Clone)/AnchorBottom/LabelTip"); };
        SceneManager.sceneLoaded += readTip;
        // The handler is removed in finally so it cannot fire during later tests.
        try { LaunchIn("zh-CN"); } finally { SceneManager.sceneLoaded -= readTip; }
        // Any tip is accepted that matches the localized text of some row of the loading table.
        Assert.Contains(tip, Singleton<LoadingManager>.Instance.GetAllItem().Select(l => Localization.Get(l.Dec)));
        Assert.Equal("ChineseSimplified", Localization.language);
        Assert.Equal("30000", Text(Menu + "ResourcesWnd(Clone)/ButtonGold/LabelGold"));
        Assert.Equal("0", Text(Menu + "ResourcesWnd(Clone)/ButtonRecharge/LabelGem"));
        Assert.Equal(0, Data.Role);
        // A new record holds 5 each of item ids 3 to 6.
        Assert.Equal(new[] { 5, 5, 5, 5 }, new[] { 3, 4, 5, 6 }.Select(id => Data.Package.FindItem(id).Num));
        // The player car moves more than 1 unit within one second on the menu with no keys
        // pressed.
        Vector3 from = Singleton<UnitManager>.Instance.LocalPlayer.Transform.position;
        Wait(1);
        Assert.True(Vector3.Distance(from, Singleton<UnitManager>.Instance.LocalPlayer.Transform.position) > 1f);

        Click(Menu + "AnchorTopLeft/ButtonSignin");
        Click(Day1);
        // This relaunch runs without LaunchIn, yet the language stays Chinese, so the stored
        // choice is what is read; the gold is 30000 plus the 500 of day 1.
        Launch();
        Assert.Equal("30500", Text(Menu + "ResourcesWnd(Clone)/ButtonGold/LabelGold"));
        Assert.Equal(1, Data.SigninCount);
        Assert.Equal("ChineseSimplified", Localization.language);
    }

    [Theory]
    [InlineData("zh", "ChineseSimplified")]
    [InlineData("fr-FR", "English")]
    public void FirstLaunchMapsGenericChineseAndUnsupportedLanguages(string culture, string language)
    {
        // A bare zh culture maps to simplified Chinese and French falls back to English; either
        // choice is stored in PlayerPrefs under Language.
        LaunchIn(culture);
        Assert.Equal(language, Localization.language);
        Assert.Equal(language, PlayerPrefs.GetString("Language"));
    }

    [Fact]
    public void MenuHintsFollowTheSave()
    {
        // A fresh save shows the sign-in hint and hides the package and daily hints.
        Launch();
        Assert.True(Shown(Menu + "AnchorTopLeft/ButtonSignin/SpriteHight"));
        Assert.False(Shown(Menu + "AnchorBottomRight/ButtonPackage/SpriteHight"));
        Assert.False(Shown(Menu + "AnchorBottomRight/ButtonDailyQuest/SpriteHight"));

        // A sign-in time of now, one item of id 10 and a daily entry with 18 and 1 flip all three
        // hints on the next launch.
        Save(d => { d.LastSigninTime = DateTime.Now.Ticks; d.Package.AddItem(10, 1); d.DailyTypeData.List.Add(new DailyTypeItemData(18, 1)); });
        Launch();
        Assert.False(Shown(Menu + "AnchorTopLeft/ButtonSignin/SpriteHight"));
        Assert.True(Shown(Menu + "AnchorBottomRight/ButtonPackage/SpriteHight"));
        Assert.True(Shown(Menu + "AnchorBottomRight/ButtonDailyQuest/SpriteHight"));

        // a sign-in on this day of the month a year ago is not today's
        Save(d => d.LastSigninTime = DateTime.Now.AddYears(-1).Ticks);
        Launch();
        Assert.True(Shown(Menu + "AnchorTopLeft/ButtonSignin/SpriteHight"));
    }

    [Fact]
    public void SettingsStoreMuteAndBatterySaverAndReadThemBack()
    {
        Launch();
        Click(Menu + "AnchorTopLeft/ButtonSetup");
        // Defaults are mute off and battery saver on; each click flips one, and closing the window
        // applies and stores them.
        Assert.False(Get<UIToggle>(Setup + "ToggleMute").value);
        Assert.True(Get<UIToggle>(Setup + "ToggleSave").value);
        Click(Setup + "ToggleMute");
        Click(Setup + "ToggleSave");
        Click(Setup + "ButtonClose");

        float pitch;
        // With mute on, the mixer's Pitch is 0 and PlaySound adds no log line; with the saver off
        // the directional light uses hard shadows.
        Assert.True(MainScript.Instance.AudioMixers.GetFloat("Pitch", out pitch));
        Assert.Equal(0f, pitch);
        int lines = Debug.Lines.Count;
        Singleton<SoundManager>.Instance.PlaySound("Money");
        Assert.Equal(lines, Debug.Lines.Count);
        Assert.Equal(LightShadows.Hard, GameObject.Find("Directional light").GetComponent<Light>().shadows);
        Assert.Equal(1, PlayerPrefs.GetInt("Mute"));
        Assert.Equal(0, PlayerPrefs.GetInt("Save"));

        Click(Menu + "AnchorTopLeft/ButtonSetup");
        Assert.True(Get<UIToggle>(Setup + "ToggleMute").value);
        Assert.False(Get<UIToggle>(Setup + "ToggleSave").value);
        Click(Setup + "ToggleMute");
        // Unmuting takes effect before the window closes: Pitch returns to 1 and the sound is
        // logged.
        MainScript.Instance.AudioMixers.GetFloat("Pitch", out pitch);
        Assert.Equal(1f, pitch);
        Singleton<SoundManager>.Instance.PlaySound("Money");
        Assert.Equal("[log] Sound: Money", Debug.Lines[Debug.Lines.Count - 1]);
    }

    [Fact]
    public void ChoosingEnglishSwitchesTheTextsAndReturnsThroughSetupToTheMenu()
    {
        LaunchIn("zh-CN");
        Click(Menu + "AnchorTopLeft/ButtonSetup");
        Click(Setup + "ButtonLanguage");
        string grid = "LanguageWnd(Clone)/Scroll View/ItemGrid/";
        // The toggle of the current language starts on, and clicking English switches and stores
        // the language at once.
        Assert.True(Get<UIToggle>(grid + "ToggleChineseSimplified").value);
        Click(grid + "ToggleEnglish");
        Assert.Equal("English", Localization.language);
        Assert.Equal("English", PlayerPrefs.GetString("Language"));

        // Closing the language window goes back to setup, and closing setup goes back to the menu.
        Click("LanguageWnd(Clone)/ButtonClose");
        Assert.True(Shown("SetupWnd(Clone)"));
        Click(Setup + "ButtonClose");
        Assert.True(Shown("InGameMainWnd(Clone)"));
        Click(Menu + "AnchorTopLeft/ButtonSignin");
        // The sign-in window opened after the switch shows its day label in English.
        Assert.Equal("Day 1", Text(Day1 + "/LabelDay"));
    }

    [Fact]
    public void SigninClaimsTheNextDayWithItsReward()
    {
        Launch();
        Click(Menu + "AnchorTopLeft/ButtonSignin");
        Click(Day1);
        // Day 1 pays 500 gold, shown on the reward window and in the sign-in window's own resource
        // bar.
        Assert.Equal("500", Text("RewardWnd(Clone)/ItemGrid/ItemControl(Clone)/LabelCount"));
        Assert.Equal("30500", Text(Signin + "ResourcesWnd(Clone)/ButtonGold/LabelGold"));
        Assert.Contains("1", Text(Signin + "LabelDesc"));
        Assert.Equal(1, Data.SigninCount);
        // Only the date part of LastSigninTime is compared, so it must fall on today.
        Assert.Equal(DateTime.Today, Singleton<PlayerDataManager>.Instance.LastSigninTime.Date);
        Click("RewardWnd(Clone)/ButtonClose");
        Click(Signin + "ButtonClose");
        Assert.False(Shown(Menu + "AnchorTopLeft/ButtonSignin/SpriteHight"));
    }

    [Fact]
    public void SigninRefusesASecondClaimOnTheSameDayAndGivesTheNextDayAfter()
    {
        Launch();
        Click(Menu + "AnchorTopLeft/ButtonSignin");
        Click(Day1);
        Click("RewardWnd(Clone)/ButtonClose");
        Click(Day1);
        // A second claim on the same day shows the message, compared here with the literal key,
        // and pays nothing: gold stays at 30000 plus 500.
        Assert.Equal("数据异常", Text("MessageWnd(Clone)/LabelContent"));
        Assert.Equal(30500, Data.Gold);

        Click(Signin + "ButtonClose");
        Click(Menu + "AnchorTopLeft/ButtonSignin");
        // After reopening, no collider in the grid is enabled, so no day can be clicked.
        Assert.DoesNotContain(EngineDriver.Find(Signin + "Scroll View/ItemGrid").GetComponentsInChildren<BoxCollider>(false), c => c.enabled);

        // Moving the last sign-in back one day makes day 2 claimable once the window is reopened
        // from the changed record.
        Save(d => d.LastSigninTime = DateTime.Now.AddDays(-1).Ticks);
        Click(Signin + "ButtonClose");
        Click(Menu + "AnchorTopLeft/ButtonSignin");
        Click(Signin + "Scroll View/ItemGrid/ItemControl(Clone)#2");
        Assert.Equal(2, Data.SigninCount);
        // Day 2 gives 2 of item 3, so the new record's 5 becomes 7.
        Assert.Equal(7, Data.Package.FindItem(3).Num);
    }

    [Fact]
    public void RatePromptShowsAfterQuestSixAndLaterPostponesIt()
    {
        // No prompt shows until quest 6 is done; Later hides it and postpones it past the next
        // launch, and a CommentTime five hours back brings it up again.
        Launch();
        Assert.False(Shown("CommentWnd(Clone)"));
        Save(d => d.Quest.Add(6));
        Launch();
        Assert.True(Shown("CommentWnd(Clone)"));
        Click("CommentWnd(Clone)/ButtonLater");
        Assert.False(Shown("CommentWnd(Clone)"));
        Launch();
        Assert.False(Shown("CommentWnd(Clone)"));
        Save(d => d.CommentTime = DateTime.Now.AddHours(-5).Ticks);
        Launch();
        Assert.True(Shown("CommentWnd(Clone)"));
    }

    [Theory]
    [InlineData("ButtonComment")]
    [InlineData("ButtonNo")]
    public void RateOrNoEndsThePromptForGood(string button)
    {
        // Either button sets Data.Comment, after which even a CommentTime two days back does not
        // bring the prompt back.
        Launch();
        Save(d => d.Quest.Add(6));
        Launch();
        Click("CommentWnd(Clone)/" + button);
        Assert.True(Data.Comment);
        Save(d => d.CommentTime = DateTime.Now.AddDays(-2).Ticks);
        Launch();
        Assert.False(Shown("CommentWnd(Clone)"));
    }
}
