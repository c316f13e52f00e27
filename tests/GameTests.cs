/*
 * Drives the game through text commands passed to Program.Run, such as frame counts, clicks on a
 * window's or manager's method, opening windows, pointer presses, app pauses and ad fill switches,
 * then checks windows, time scale, banners, saved settings and the console output that the stubs
 * print. Tests run one at a time because they share static state: the console writer, the save
 * folder, the fill flags, Time.timeScale and the managers' instances. A stub frame is 1/30 s, so
 * the frame counts below convert to seconds by dividing by 30.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the Player's scene anew, with a save folder of its own, and runs typed lines.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for every test, so each test gets a fresh temporary folder, which
    /// Dispose removes with its contents.
    /// </summary>
    private readonly string m_Dir = Directory.CreateTempSubdirectory().FullName;
    /// <summary>
    /// Collects everything written to Console, which is where the stubs' Debug.Log writes, for the
    /// output assertions.
    /// </summary>
    private readonly StringWriter m_Out = new StringWriter();
    /// <summary>
    /// Kept so that Dispose can restore the real console writer.
    /// </summary>
    private readonly TextWriter m_Console = Console.Out;

    public GameTests()
    {
        Application.persistentDataPath = m_Dir;
        // The fill flags are static and some tests switch them off, so both are reset before each
        // build.
        MobileAds.fill = Advertisement.fill = true;
        Console.SetOut(m_Out);
        // Built only after the save folder, the fill flags and the console capture are set, so the
        // scene reads this test's folder and its startup log, such as the Unity Ads init line, is
        // captured.
        Scene.Build();
    }

    public void Dispose()
    {
        Console.SetOut(m_Console);
        Directory.Delete(m_Dir, true);
    }

    private static void Run(params string[] lines) => Array.ForEach(lines, Program.Run);
    /// <summary>
    /// Looks a window up by the WindowName member spelled like the class, so a window class with no
    /// matching enum member makes Enum.Parse throw.
    /// </summary>
    private static T Window<T>() where T : WindowBase => WindowManager.Instance.GetWindow<T>(Enum.Parse<WindowName>(typeof(T).Name));
    /// <summary>
    /// False both when the window has not been made yet and when it or a parent is inactive.
    /// </summary>
    private static bool Shows<T>() where T : WindowBase => Window<T>() != null && Window<T>().gameObject.activeInHierarchy;
    /// <summary>
    /// BannerView prints as its ad unit id followed by its position in brackets, so a prefix match
    /// finds a banner of that id at any position.
    /// </summary>
    private static bool BannerShows(string id) => BannerView.showing.Any(b => b.ToString().StartsWith(id));
    private static bool Selected(string item) => Window<Window_Bag>().IsSelect(item);
    /// <summary>
    /// Each child of a title's container holds one letter in a Text, so joining them in child order
    /// spells the title, as "Success" does from seven children.
    /// </summary>
    private static string Letters(int title) => string.Concat(Enumerable.Range(0, Window<Window_Result>().m_ResultContents[title].childCount).Select(i => Window<Window_Result>().m_ResultContents[title].GetChild(i).GetComponent<Text>().text));

    // The 15 s during which AdManager ignores pauses, counted from the first frame.
    private const string PastStartDelay = "frame 451";

    private void OpenResult(int level, string how)
    {
        // Starts the level by index, opens the result window, lets two frames run, then calls the
        // result method named by how, such as Success or Failed.
        Run($"click GameManager StartMission {level}", "open Window_Result", "frame 2", $"click Window_Result {how}");
    }

    [Fact]
    public void Start_InitsTheAds_OpensHudAndBag_AndIgnoresPausesFor15Seconds()
    {
        // The Unity Ads init line was printed while the constructor built the scene.
        Assert.Contains("unity ads init", m_Out.ToString());
        Assert.True(Shows<Window_Common>() && Shows<Window_Bag>());
        // 439 frames is about 14.6 s, inside the 15 s in which a pause is ignored, so time keeps
        // running and no pause window opens.
        Run("frame 439", "pause");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shows<Window_Pause>());
        // After ten more frames, the test expects the pause to take effect and stop time.
        Run("resume", "frame 10", "pause");
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Levels_StartNextRestartBack_ClearTheBag_AndAnEarlierFailureShowsAnInterstitial()
    {
        // Next after level index 0 leads to Level2, and the bag must lose the key picked up on the
        // way.
        Run("click GameManager StartMission 0", "click Window_Bag GetItem Key");
        Run("open Window_Result", "frame 2", "click Window_Result Success", "click Window_Result Btn_Next");
        Assert.Equal(LevelName.Level2, LevelManager.Instance.m_LevelNow.m_LevelName);
        Assert.False(Window<Window_Bag>().HasItem("Key"));
        Assert.False(Shows<Window_Result>());
        Assert.DoesNotContain("unity ads video shows", m_Out.ToString());
        Run("open Window_Result", "frame 2", "click Window_Result Failed", "click Window_Result Btn_Restart");
        Assert.Equal(LevelName.Level2, LevelManager.Instance.m_LevelNow.m_LevelName);
        // The Unity interstitial appears on this Restart, after a failure on Level2 has been
        // recorded; the earlier Success and Next showed none.
        Assert.Contains("unity ads video shows", m_Out.ToString());
        Run("open Window_Result", "frame 2", "click Window_Result Btn_Back");
        Assert.Null(LevelManager.Instance.m_LevelNow);
    }

    [Fact]
    public void Result_SuccessUnlocksTheNextLevel_HidesNextOnTheLast_AndStopsTimeWhileOpen()
    {
        OpenResult(0, "Success");
        // An open result window stops time, and closing it starts time again.
        Assert.Equal(0, Time.timeScale);
        // Winning level index 0 raises LevelNow to 1, which unlocks the next level.
        Assert.Equal(1, GameDataManager.LevelNow);
        Assert.True(Window<Window_Result>().m_NextGo.activeSelf);
        Run("click Window_Result Close");
        Assert.Equal(1, Time.timeScale);
        // Level index 2 is the last one, so Next is hidden there.
        OpenResult(2, "Success");
        Assert.False(Window<Window_Result>().m_NextGo.activeSelf);
    }

    [Fact]
    public void Result_FailedSavesShowInterOnlyOnce_AndSpecialSuccessShowsItsPanel()
    {
        OpenResult(1, "Failed");
        Assert.Equal("1", GameDataManager.GetSetttingData("Level2ShowInter", string.Empty));
        // A value already saved survives a later failure, so the flag is written only the first
        // time: after setting "2" here and failing again, "2" must remain.
        GameDataManager.SaveSetting("Level2ShowInter", "2");
        Run("click Window_Result Failed");
        Assert.Equal("2", GameDataManager.GetSetttingData("Level2ShowInter", string.Empty));
        // Index 1 of m_ResultGos is the failure panel and index 0 the success one.
        Assert.True(Window<Window_Result>().m_ResultGos[1].activeSelf);
        Run("click Window_Result SpecialSuccess");
        var result = Window<Window_Result>();
        Assert.True(result.m_SpecialGo.activeSelf && result.m_ResultGos[0].activeSelf);
        // A special success also shows the success panel, disables both m_Chs entries and, from
        // level index 1, raises LevelNow to 2.
        Assert.False(result.m_Chs[0].enabled || result.m_Chs[1].enabled);
        Assert.Equal(2, GameDataManager.LevelNow);
    }

    [Fact]
    public void Result_TitleLettersDropInTheCurrentLanguage_AndAreRebuiltAfterAChange()
    {
        OpenResult(0, "Success");
        var letters = Window<Window_Result>().m_ResultContents[0];
        Assert.Equal("Success", Letters(0));
        // Each letter starts 300 above its place and drops to 0; 40 frames is 1.33 s, by which
        // time the seventh letter has landed, to two decimal places.
        Assert.Equal(300, letters.GetChild(6).localPosition.y);
        Run("frame 40");
        Assert.Equal(0, letters.GetChild(6).localPosition.y, 2);
        Run("click Window_Result Close");
        // After a language change, a newly opened result window must spell both titles in Chinese.
        GameDataManager.Language = 1;
        OpenResult(0, "Failed");
        Assert.Equal("成功", Letters(0));
        Assert.Equal("失败", Letters(1));
    }

    [Fact]
    public void Tip_WatchAdDialog_CancelBringsBackTheBanner_YesShowsTheAdThenTheTip_AndThenSkipsTheDialog()
    {
        OpenResult(0, "Failed");
        Run("click Window_Result Btn_GetTip");
        // Without a tip earned by an ad, Btn_GetTip opens the watch-ad dialog, and the first
        // medium banner stays hidden while the dialog is up.
        Assert.Equal("Watch an ad", Window<Window_CW>().m_CWTitleText.text);
        Assert.False(BannerShows(AppConst.AdMobBannerMed1ID));
        Run("click Window_CW Btn_CWCancel");
        Assert.True(BannerShows(AppConst.AdMobBannerMed1ID));
        Assert.False(Shows<Window_Tip>());
        // Yes shows a reward ad; one frame later the tip is marked as earned and the tip window
        // opens, with the watch count at 2.
        Run("click Window_Result Btn_GetTip", "click Window_CW Btn_CWYes", "frame");
        Assert.True(GameDataManager.IsTipAD && Shows<Window_Tip>());
        Assert.Equal(2, GameDataManager.ADWatchCount);
        // Once IsTipAD is set, asking again skips the dialog and opens the tip directly.
        Run("click Window_Tip Close", "click Window_Result Btn_GetTip", "frame");
        Assert.False(Shows<Window_CW>());
        Assert.True(Shows<Window_Tip>());
    }

    [Fact]
    public void RewardAd_NativeThenUnityThenGoogle_AndWithNoneReadyTheConnectionFailedDialog()
    {
        int rewards = 0;
        // The native plugin's ShowRewardVideo is called before the Unity ad is shown; the Unity
        // stub's result arrives on the next frame and gives the first reward.
        AdManager.Instance.ShowRewardAd(() => rewards++);
        Run("frame");
        Assert.Matches("ShowRewardVideo.*\n(.*\n)*unity ads rewardedVideo shows", m_Out.ToString());
        Run("fill unity off");
        // With Unity Ads off, the call falls to Google's rewarded video, which gives the second
        // reward.
        AdManager.Instance.ShowRewardAd(() => rewards++);
        Run("fill google off");
        Assert.Contains("google rewarded video", m_Out.ToString());
        Assert.Equal(2, rewards);
        // With both off, a frame later the connection-failed dialog opens and no reward is given.
        AdManager.Instance.ShowRewardAd(() => rewards++);
        Run("frame");
        Assert.Equal("Connection failed", Window<Window_CW>().m_CWTitleText.text);
        Assert.Equal(2, rewards);
    }

    [Fact]
    public void RewardAd_CallbackRunsOnlyForAFinishedUnityAd()
    {
        int rewards = 0;
        AdManager.Instance.ShowRewardAd(() => rewards++);
        var handle = typeof(AdManager).GetMethod("HandleRewardResult", BindingFlags.Instance | BindingFlags.NonPublic);
        // Calls the private result handler directly with Skipped and Failed, and neither may
        // reward; the Finished result that the stub sends a frame after Show then gives exactly
        // one.
        handle.Invoke(AdManager.Instance, new object[] { ShowResult.Skipped });
        handle.Invoke(AdManager.Instance, new object[] { ShowResult.Failed });
        Assert.Equal(0, rewards);
        Run("frame");
        Assert.Equal(1, rewards);
    }

    [Fact]
    public void Interstitial_UnityThenGoogle_PausesUnderThePauseWindow_AndNoneReadyDoesNothing()
    {
        Run(PastStartDelay);
        // Past the start delay, a Unity interstitial opens the pause window under it, so time
        // stops.
        AdManager.Instance.ShowInter();
        Assert.Equal(0, Time.timeScale);
        Run("frame", "click Window_Pause Close", "fill unity off");
        Assert.Equal(1, Time.timeScale);
        // With Unity off, the Google interstitial is shown, and its printed line carries the
        // Google unit id.
        AdManager.Instance.ShowInter();
        Run("fill google off", "click Window_Pause Close");
        Assert.Contains("google interstitial ca-app-pub-0000000000000000/0000000002 shows", m_Out.ToString());
        // With both off, nothing happens: time runs and no pause window opens.
        AdManager.Instance.ShowInter();
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shows<Window_Pause>());
    }

    [Fact]
    public void BannerDown_NativeFirstThenGoogle_StaysHiddenUnderThePauseOrResultWindow()
    {
        Run("frame");
        // On the first frame the native bottom banner is asked for first, and then the Google
        // bottom banner shows.
        Assert.Matches(@"ShowBanner\(900000001\)\n(.*\n)*google banner ca-app-pub-0000000000000000/0000000003 \(Bottom\) shows", m_Out.ToString());
        // A bottom banner loaded while the pause window is open stays hidden until that window
        // closes.
        Run("open Window_Pause", "click AdManager LoadBannerDown", "frame");
        Assert.False(BannerShows(AppConst.AdMobBannerDownID));
        Run("click Window_Pause Close");
        Assert.True(BannerShows(AppConst.AdMobBannerDownID));
        OpenResult(0, "Success");
        // The same holds under the result window.
        Run("click AdManager LoadBannerDown", "frame");
        Assert.False(BannerShows(AppConst.AdMobBannerDownID));
    }

    [Fact]
    public void BannerDown_FailedLoadsRetryAfter3Then6Then12Seconds_AndALoadResetsTheWait()
    {
        // With Google off, each retry fails again and the wait doubles: 90 frames is 3 s, 181 is 6
        // s and a frame, and 361 is 12 s and a frame.
        Run("fill google off", "click AdManager LoadBannerDown");
        // Each wait starts on the frame after the failure, when AdManager's Update handles it.
        AssertRetryAfter(90);
        AssertRetryAfter(181);
        AssertRetryAfter(361);
        // 721 frames, 24 s and a frame, is long enough for the next retry to run and, with fill
        // back on, load the banner.
        Run("fill google on", "frame 721");
        Assert.True(BannerShows(AppConst.AdMobBannerDownID));
        // After a successful load, the wait starts again at 3 s, or 90 frames.
        Run("fill google off", "click AdManager LoadBannerDown");
        AssertRetryAfter(90);
    }

    private void AssertRetryAfter(int frames)
    {
        // Counts the Google stub's failed-load lines for the bottom banner in the output so far.
        int Failures() => Regex.Matches(m_Out.ToString(), @"\(Bottom\) failed to load").Count;
        int before = Failures();
        // No new failure may appear one frame early, and exactly one must appear on the last
        // frame; for 90, that is none after 89 frames and one at frame 90.
        Run($"frame {frames - 1}");
        Assert.Equal(before, Failures());
        Run("frame");
        Assert.Equal(before + 1, Failures());
    }

    [Fact]
    public void Background_OpensThePauseWindowWithAMiddleBanner_ResumeKeepsTimeStopped_AndTheResultOnlyMutes()
    {
        // The music source on the sound manager, whose volume shows whether sound is muted.
        var music = SoundManager.Instance.GetComponent<AudioSource>();
        // Going to the background past the start delay opens the pause window with the second
        // medium banner and mutes the music.
        Run(PastStartDelay, "pause");
        Assert.True(Shows<Window_Pause>() && BannerShows(AppConst.AdMobBannerMed2ID));
        Assert.Equal(0, music.volume);
        Run("resume");
        Assert.Equal(1, music.volume);
        // Coming back unmutes but leaves time stopped, because the pause window is still open.
        Assert.Equal(0, Time.timeScale);
        Run("click Window_Pause Close");
        OpenResult(0, "Success");
        // With the result window open, going to the background only mutes.
        Run("pause");
        Assert.Equal(0, music.volume);
        Assert.False(Shows<Window_Pause>());
    }

    [Fact]
    public void PauseWindow_SwapsTheBanners_StopsTime_AndCloseResumesUnlessSettingOrTipIsOpen()
    {
        // The pause window swaps the bottom banner for the second medium one and stops time;
        // closing it swaps them back and resumes.
        Run("frame", "open Window_Pause");
        Assert.Equal("Continue", Window<Window_Pause>().m_ContinueText.text);
        Assert.True(BannerShows(AppConst.AdMobBannerMed2ID) && !BannerShows(AppConst.AdMobBannerDownID));
        Assert.Equal(0, Time.timeScale);
        Run("click Window_Pause Close");
        Assert.True(!BannerShows(AppConst.AdMobBannerMed2ID) && BannerShows(AppConst.AdMobBannerDownID));
        Assert.Equal(1, Time.timeScale);
        foreach (var other in new[] { "Window_Setting", "Window_Tip" })
        {
            // Closing the pause window while the setting or tip window is still open leaves time
            // stopped.
            Run($"open {other}", "open Window_Pause", "click Window_Pause Close");
            Assert.Equal(0, Time.timeScale);
            Run($"click {other} Close");
        }
        // Language 1 gives the Chinese label.
        GameDataManager.Language = 1;
        Run("open Window_Pause");
        Assert.Equal("继续", Window<Window_Pause>().m_ContinueText.text);
    }

    [Fact]
    public void ConfirmDialog_EachShowSetsItsTextsAndButtons()
    {
        // ShowNetTip uses the single-button layout with an empty title; ShowWatchAd switches to
        // the yes/no layout.
        Run("open Window_CW", "click Window_CW ShowNetTip");
        var cw = Window<Window_CW>();
        Assert.Equal(("", "No network. Please check your connection.", "Yes"), (cw.m_CWTitleText.text, cw.m_CWContent.text, cw.m_CWOKText.text));
        Assert.True(cw.m_CWOkGo.activeSelf && !cw.m_CWYNGo.activeSelf);
        Run("click Window_CW ShowWatchAd");
        Assert.Equal(("Watch an ad", "Yes", "No"), (cw.m_CWTitleText.text, cw.m_CWYesText.text, cw.m_CWNoText.text));
        Assert.True(!cw.m_CWOkGo.activeSelf && cw.m_CWYNGo.activeSelf);
        Run("click Window_CW ShowAppraise");
        Assert.Equal(("Like this game?", "Rate us and get a tip!"), (cw.m_CWTitleText.text, cw.m_CWContent.text));
        Run("click Window_CW ShowConnectionFailed");
        Assert.Equal("Connection failed", cw.m_CWTitleText.text);
        // ShowConnectionFailed is single-button and leaves no yes callback.
        Assert.True(cw.m_CWOkGo.activeSelf && cw.m_YesCallback == null);
    }

    [Fact]
    public void ConfirmDialog_YesAndCancelCloseBeforeTheirCallbacks()
    {
        Run("open Window_CW");
        var cw = Window<Window_CW>();
        var seen = new List<string>();
        // Each callback records whether the window was still active when it ran, so the expected
        // list shows that Yes and Cancel hide the dialog first and that the close callback runs
        // after each.
        cw.m_YesCallback = () => seen.Add("yes " + cw.gameObject.activeSelf);
        cw.m_CancelCallback = () => seen.Add("cancel " + cw.gameObject.activeSelf);
        cw.m_CloseCallback = () => seen.Add("close");
        Run("click Window_CW Btn_CWYes", "open Window_CW", "click Window_CW Btn_CWCancel");
        Assert.Equal(new[] { "yes False", "close", "cancel False", "close" }, seen);
    }

    [Fact]
    public void ConfirmDialog_RatingYesOpensTheLinkAndTheTipAfter2RealSecondsWhilePaused()
    {
        // Rating from under the pause window: time is 0, so the 2 s tip delay must run on real
        // time; 50 frames is 1.67 s, too early, and 10 more make 2 s.
        Run("open Window_Pause", "open Window_CW", "click Window_CW ShowAppraise", "click Window_CW Btn_CWYes", "frame 50");
        Assert.True(GameDataManager.IsAppraise);
        Assert.Contains("open url " + AppConst.LikeUrl, m_Out.ToString());
        Assert.False(Shows<Window_Tip>());
        Run("frame 10");
        Assert.True(Shows<Window_Tip>());
        // Time stays stopped, since the pause window is still open.
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Hud_ClickEffectOnATapOnEmptyScreenOnly()
    {
        var effect = Window<Window_Common>().m_ClickEffect;
        // Pressing a bag item is a press on a UI object, so no effect shows and its scale stays 0.
        Run("click Window_Bag GetItem Key", "press Key", "release", "frame 3");
        Assert.Equal(0, effect.transform.localScale.x);
        // A tap on empty screen moves the effect to the tap point, and three frames later it is
        // part way faded.
        Run("tap 100 200", "frame 3");
        Assert.Equal(new Vector2(100, 200), effect.rectTransform.anchoredPosition);
        Assert.InRange(effect.color.a, 0.1f, 0.9f);
        // By 18 frames in all, 0.6 s, the fade is over and the scale is back at 1.
        Run("frame 15");
        Assert.Equal(0, effect.color.a);
        Assert.Equal(1, effect.transform.localScale.x);
    }

    [Fact]
    public void Bag_GetFliesTheIconIn_TapSelectsAndUnselects_AndABagPopOpensAndClosesItsPop()
    {
        Run("click GameManager StartMission 0", "click Window_Bag GetItem Key", "click Window_Bag GetItem Box");
        var bag = Window<Window_Bag>();
        // A new item's icon stays hidden while it flies into its slot; 20 frames, 0.67 s, is
        // enough for it to land.
        Assert.False(bag.m_BusyItems[0].m_Icon.enabled);
        Run("frame 20");
        Assert.True(bag.m_BusyItems[0].m_Icon.enabled);
        // A tap selects the item and a second tap on it unselects it; tapping another item moves
        // the selection.
        Run("press Key", "release");
        Assert.True(Selected("Key") && bag.m_BusyItems[0].m_SelectGo.activeSelf);
        Run("press Key", "release");
        Assert.False(Selected("Key") || bag.m_BusyItems[0].m_SelectGo.activeSelf);
        Run("press Key", "release", "press Box", "release");
        Assert.True(Selected("Box") && !Selected("Key"));
        // Selecting an item that has a pop opens the pop, and tapping the item again closes it and
        // unselects.
        Assert.Equal("Box", LevelManager.Instance.m_PopNow);
        Run("press Box", "release");
        Assert.Null(LevelManager.Instance.m_PopNow);
        Assert.False(Selected("Box"));
    }

    [Fact]
    public void Bag_ALongPressDragsTheItem_AndTheReleaseDropsItSelected()
    {
        // Holding for 20 frames, 0.67 s, starts a drag and hides the item's slot.
        Run("click Window_Bag GetItem Key", "press Key", "frame 20");
        var bag = Window<Window_Bag>();
        var slot = bag.m_BusyItems[0];
        Assert.True(bag.m_IsDragItemNow);
        Assert.False(slot.gameObject.activeSelf);
        Run("release");
        Assert.False(bag.m_IsDragItemNow);
        Assert.True(slot.gameObject.activeSelf && Selected("Key"));
        // Deleting the dragged item ends the drag and removes the item.
        Run("click Window_Bag GetItem Box", "press Box", "frame 20", "click Window_Bag DeleteItem Box");
        Assert.False(bag.m_IsDragItemNow || bag.HasItem("Box"));
        // A new level, or the way back with the dragged item's pop open, ends the drag and frees each slot once.
        var box = bag.GetItem("Box");
        // GetItem above added the box again and returned its slot, the one that both drags below
        // must hide and free.
        Run("press Box", "frame 20", "click GameManager StartMission 1", "release");
        Assert.False(bag.m_IsDragItemNow || box.gameObject.activeSelf);
        Run("click Window_Bag GetItem Box", "press Box", "release", "press Box", "frame 20", "click GameManager BackToStart", "release");
        Assert.False(bag.m_IsDragItemNow || box.gameObject.activeSelf);
        Assert.Equal(2, bag.m_FreeItems.Count);
    }

    [Fact]
    public void Bag_UseDeleteAndClear_FreeTheirSlotsForReuse()
    {
        // UseItem false unselects the item but keeps it; the plain UseItem consumes it.
        Run("click Window_Bag GetItem Key", "press Key", "release", "click Window_Bag UseItem false");
        var bag = Window<Window_Bag>();
        var slot = bag.m_BusyItems[0];
        Assert.True(bag.HasItem("Key") && !Selected("Key"));
        Run("press Key", "release", "click Window_Bag UseItem");
        Assert.False(bag.HasItem("Key"));
        // The freed slot is the one GetItem hands to the next item.
        Assert.Same(slot, bag.GetItem("Hammer"));
        Run("click Window_Bag DeleteItem Hammer");
        Assert.False(bag.HasItem("Hammer"));
        // Starting a level clears the bag and its selection, so selecting the key again afterwards
        // still works.
        Run("click Window_Bag GetItem Box", "click Window_Bag GetItem Key", "press Key", "release", "click GameManager StartMission 1");
        Assert.Empty(bag.m_BusyItems);
        Run("click Window_Bag GetItem Key", "press Key", "release");
        Assert.True(Selected("Key"));
    }

    [Fact]
    public void Scheduler_RunsAfterAFrame_OnGameOrRealTime_Repeats_AndKeysReplaceOrRemove()
    {
        var log = new List<string>();
        var scheduler = CoroutineManager.Instance;
        // A frame callback does not run inside DelayFrame but on the next frame.
        scheduler.DelayFrame(() => log.Add("frame"));
        Assert.Empty(log);
        Run("frame");
        Time.timeScale = 0;
        scheduler.DelayTime(1, () => log.Add("game"));
        scheduler.DelayRealTime(1, () => log.Add("real"));
        // With time stopped, 40 frames (1.33 s) pass 1 s of real time but no game time, so only
        // the real-time callback runs.
        Run("frame 40");
        Assert.Equal(new[] { "frame", "real" }, log);
        Time.timeScale = 1;
        // Once time runs, 30 frames (1 s) let the game-time callback fire.
        Run("frame 30");
        scheduler.Repeat(0.1f, 3, () => log.Add("repeat"));
        // The second call under "key" replaces the first, and Remove cancels "gone" before it
        // runs.
        scheduler.DelayTime(1, () => log.Add("first"), "key");
        scheduler.DelayTime(1, () => log.Add("second"), "key");
        scheduler.DelayTime(1, () => log.Add("removed"), "gone");
        scheduler.Remove("gone");
        // 40 frames cover the three repeats at 0.1 s steps and the 1 s delays.
        Run("frame 40");
        Assert.Equal(new[] { "frame", "real", "game", "repeat", "repeat", "repeat", "second" }, log);
        // A callback that schedules itself again under its key can still be stopped by that key.
        var schedules = new Action<Action>[] { a => scheduler.DelayFrame(a, "retry"), a => scheduler.DelayTime(1, a, "retry"), a => scheduler.DelayRealTime(1, a, "retry"), a => scheduler.Repeat(1, 1, a, "retry") };
        foreach (var schedule in schedules)
        {
            Action retry = null;
            retry = () => { log.Add("retry"); schedule(retry); };
            schedule(retry);
            // 31 frames is just past 1 s, so each kind has fired at least once and scheduled
            // itself again under the key.
            Run("frame 31");
            int count = log.Count;
            scheduler.Remove("retry");
            // Once the key is removed, 40 more frames add nothing.
            Run("frame 40");
            Assert.Equal(count, log.Count);
        }
    }

    [Fact]
    public void SaveFiles_WriteReadAndDelete_AndSettingsAreReadBackByANewScene()
    {
        // Chinese text survives a round trip through a save file.
        Assert.True(FileManager.WriteFile("a.txt", "你好"));
        Assert.Equal("你好", FileManager.ReadFile("a.txt"));
        FileManager.DeleteFile("a.txt");
        // A missing file reads as an empty string.
        Assert.Equal(string.Empty, FileManager.ReadFile("a.txt"));
        // Writing into a folder that does not exist returns false and logs through Debug.LogError,
        // which the stub prints with an "error:" prefix.
        Assert.False(FileManager.WriteFile("no/such/folder.txt", "x"));
        Assert.Contains("error:", m_Out.ToString());
        GameDataManager.SaveSetting("Level1ShowInter", "1");
        GameDataManager.Language = 1;
        // A new scene reads the settings and language saved in this test's folder.
        Scene.Build();
        Assert.Equal("1", GameDataManager.GetSetttingData("Level1ShowInter", string.Empty));
        Run("open Window_Pause");
        Assert.Equal("继续", Window<Window_Pause>().m_ContinueText.text);
    }

    [Fact]
    public void ShareHandsTheScreenshotToTheNativeShare_AndGetOpensTheCheatUrl()
    {
        OpenResult(0, "Success");
        Run("click Window_Result Btn_Share", "click Window_Result Btn_Get");
        Assert.Contains("screenshot ScreenShot.jpg", m_Out.ToString());
        // The Android stub prints the native call with its arguments joined by commas, here two
        // empty strings and then the screenshot path in the save folder.
        Assert.Contains($"native currentActivity.Share(, , {m_Dir}/ScreenShot.jpg)", m_Out.ToString());
        Assert.Contains("open url " + AppConst.CheatUrl, m_Out.ToString());
    }

    [Fact]
    public void NativePluginMessages_PauseForTheVideo_ReloadItsSlot_AndRewardTheCallback()
    {
        int rewards = 0;
        AdManager.Instance.ShowRewardAd(() => rewards++);
        // After the Unity reward on the first frame, and past the start delay, a native reward
        // message for the video unit rewards the same callback again.
        Run("frame", PastStartDelay, "click AdManager OnByteDanceReward 900000004");
        Assert.Equal(2, rewards);
        Run("click AdManager OnByteDanceVideoStart 900000004");
        Assert.Equal(0, Time.timeScale);
        // Closing each native ad reloads its unit, the video one with LoadRewardVideoAd and the
        // other with LoadInteractionAd, each with a second argument of 1.
        Run("click AdManager OnByteDanceVideoClose 900000004", "click AdManager OnByteDanceVideoClose 900000005");
        Assert.Matches(@"LoadRewardVideoAd\(900000004, 1\)\n(.*\n)*native currentActivity.LoadInteractionAd\(900000005, 1\)\n", m_Out.ToString());
    }
}
