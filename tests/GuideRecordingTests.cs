/*
 * Tests the first-launch guide and the recording window by launching the game through GameTest and
 * clicking object paths under the cloned windows. The guide tests alter guide 1's first table row
 * through LaunchWithStep1, which puts the Control and Quest fields back afterwards because
 * ResetStatics leaves the TableManager singletons alone, so the tables outlive each test. The
 * recording tests share OpenRecording, which clears EveryplayWnd.IsShare, skips the guide, marks
 * quests 1 to 12 as done and opens the window from the endless fight HUD.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The new-player guide over the menu and the quest list; run recording from the endless HUD.</summary>
public class GuideRecordingTests : GameTest
{
    /// <summary>
    /// Guide controls appear as clones named after the control under the guide window, such as
    /// ButtonQuest(Clone).
    /// </summary>
    const string Guide = "GuideWnd(Clone)/";
    const string Rec = "EveryplayWnd(Clone)/AnchorCenter/";

    /// <summary>Runs the launch with guide 1's first step changed, the table row put back after.</summary>
    void LaunchWithStep1(Action<NewGuideBase> change)
    {
        // The old field values are kept before change runs, so the finally block can restore them
        // even when the launch throws; without that, later tests in the same process would see the
        // altered row.
        NewGuideBase row = Singleton<NewGuideBaseManager>.Instance.GetItem(1, 1);
        string control = row.Control;
        int quest = row.Quest;
        change(row);
        try { Launch(); } finally { row.Control = control; row.Quest = quest; }
    }

    [Fact]
    public void GuideLeadsFromTheQuestButtonToStartAndNeverShowsAgain()
    {
        Launch();
        // The label is compared with the localized text for the key, so the check holds in
        // whatever language the launch picked.
        Assert.Equal(Localization.Get("点击这里查看任务"), Text(Guide + "Arrow/Arrow1/Label"));
        Assert.True(Shown(Guide + "ButtonSkip"));
        Click(Guide + "ButtonQuest(Clone)");
        Wait(0.5f);
        Assert.True(Shown("QuestWnd(Clone)"));
        Assert.Equal(Localization.Get("点击开始第一个任务"), Text(Guide + "Arrow/Arrow1/Label"));
        Click(Guide + "ButtonStart(Clone)");
        Assert.False(Shown("GuideWnd(Clone)"));
        Assert.True(Shown("QuestDoubleWnd(Clone)"));
        // Finishing the guide through its buttons stores guide id 1 once, the same as a skip does
        // in the next test.
        Assert.Equal(new[] { 1 }, Data.Guide);

        // The second Launch uses the same save folder, so the stored guide id is read back and the
        // guide stays hidden.
        Launch();
        Assert.True(Shown("InGameMainWnd(Clone)"));
        Assert.False(Shown("GuideWnd(Clone)"));
    }

    [Fact]
    public void SkipStoresTheGuideAndItDoesNotReturnWithItsWindow()
    {
        Launch();
        Click(Guide + "ButtonSkip");
        Assert.Equal(new[] { 1 }, Data.Guide);
        // Opening and closing the quest window after a skip checks that the guide is not shown
        // again when that window closes.
        Click("InGameMainWnd(Clone)/AnchorBottomRight/ButtonQuest");
        Click("QuestWnd(Clone)/ButtonClose");
        Wait(0.5f);
        Assert.True(Shown("InGameMainWnd(Clone)"));
        Assert.False(Shown("GuideWnd(Clone)"));
    }

    [Fact]
    public void GuideWaitsForItsQuestAndAMissingControlEndsItAsSkip()
    {
        // With step 1 tied to quest 12, the guide does not show on a fresh save and nothing is
        // stored in Data.Guide.
        LaunchWithStep1(row => row.Quest = 12);
        Assert.False(Shown("GuideWnd(Clone)"));
        Assert.Empty(Data.Guide);

        // A control path that finds nothing writes the log line and ends the guide the way a skip
        // does, storing id 1.
        LaunchWithStep1(row => row.Control = "AnchorBottomRight/ButtonNone");
        Assert.False(Shown("GuideWnd(Clone)"));
        Assert.Contains(Debug.Lines, l => l.Contains("Can not find control in guide"));
        Assert.Equal(new[] { 1 }, Data.Guide);

        // A control path that starts at a window's name is found from that object.
        Save(d => d.Guide.Clear());
        // The guide list was cleared just before this launch; otherwise the id 1 stored by the
        // previous launch would keep the guide from starting.
        LaunchWithStep1(row => row.Control = "InGameMainWnd(Clone)/AnchorBottomRight/ButtonQuest");
        Assert.True(Shown(Guide + "ButtonQuest(Clone)"));
    }

    /// <summary>A player past quest 12 opens the recording window from the endless HUD.</summary>
    void OpenRecording()
    {
        EveryplayWnd.IsShare = false;   // a static of the process, as on a fresh start
        LaunchPastGuide();
        // Save changes the in-memory record as well as the database, so the quests count at once
        // and no relaunch is needed before clicking the endless button.
        Save(d => d.Quest.AddRange(Enumerable.Range(1, 12)));
        Click("InGameMainWnd(Clone)/AnchorBottomRight/ButtonEndless");
        Click("FightMainWnd(Clone)/AnchorBottomBotton/ButtonEveryplay");
    }

    [Fact]
    public void RecordingWindowFollowsRecordingAndFaceCamAndReturnsToTheHud()
    {
        OpenRecording();
        // The recording window hides the fight HUD; the record and stop buttons show one at a time
        // and swap on each click.
        Assert.False(Shown("FightMainWnd(Clone)"));
        Assert.True(Shown(Rec + "ButtonRecord") && !Shown(Rec + "ButtonStopRecord"));
        Click(Rec + "ButtonRecord");
        Assert.True(Everyplay.IsRecording());
        Assert.True(Shown(Rec + "ButtonStopRecord") && !Shown(Rec + "ButtonRecord"));
        Click(Rec + "ButtonStopRecord");
        Assert.False(Everyplay.IsRecording());
        Assert.True(Shown(Rec + "ButtonRecord") && !Shown(Rec + "ButtonStopRecord"));

        Click(Rec + "ButtonFaceOpenCam");
        Assert.True(Everyplay.FaceCamIsSessionRunning());
        Assert.True(Shown(Rec + "ButtonFaceCloseCam") && !Shown(Rec + "ButtonFaceOpenCam"));
        Click(Rec + "ButtonFaceCloseCam");
        Assert.False(Everyplay.FaceCamIsSessionRunning());
        Assert.True(Shown(Rec + "ButtonFaceOpenCam"));

        // Share and videos are checked through log lines ending in the Everyplay method names
        // those buttons call.
        Click(Rec + "ButtonShare");
        Click(Rec + "ButtonVideos");
        Assert.Contains(Debug.Lines, l => l.EndsWith("Everyplay.Show"));
        Assert.Contains(Debug.Lines, l => l.EndsWith("Everyplay.ShowSharingModal"));
        Click("EveryplayWnd(Clone)/ButtonClose");
        Assert.False(Shown("EveryplayWnd(Clone)"));
        Assert.True(Shown("FightMainWnd(Clone)/AnchorBottomBotton/ButtonEveryplay"));
    }

    [Fact]
    public void VideosReadShareableAfterARecordedRunEnded()
    {
        OpenRecording();
        // Before a recorded run ends, the videos label shows the share text; the test later
        // expects the other key's text.
        Assert.Equal(Localization.Get("分享"), Text(Rec + "ButtonVideos/LabelVideos"));
        Click(Rec + "ButtonRecord");
        Click("EveryplayWnd(Clone)/ButtonClose");
        Click("FightMainWnd(Clone)/AnchorBottomBotton/ButtonFire");
        // A stays held for the whole run while the lose window is polled once a second for at most
        // 180 seconds, then 3 more seconds pass before the key is released.
        EngineDriver.Key(KeyCode.A, true);
        for (int t = 0; t < 180 && !Shown("FightLoseWnd(Clone)"); t++) Wait(1);
        Wait(3);
        EngineDriver.Key(KeyCode.A, false);
        // Recording has stopped by itself once the run ended.
        Assert.False(Everyplay.IsRecording());
        // ButtonRank leaves the lose window, and after a 3-second wait the fight HUD's recording
        // button can be clicked again.
        Click("FightLoseWnd(Clone)/AlphaPanel/AnchorBottom/ButtonRank");
        Wait(3);
        Click("FightMainWnd(Clone)/AnchorBottomBotton/ButtonEveryplay");
        Assert.Equal(Localization.Get("可分享"), Text(Rec + "ButtonVideos/LabelVideos"));
        Assert.True(Shown(Rec + "ButtonRecord"));
    }
}
