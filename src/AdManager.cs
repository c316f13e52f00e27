/*
 * Runs the game's ads from three sources: AdMob, Unity Ads, and Java methods on the current
 * Android activity reached through jo. Init loads all of them once. The show methods try the
 * Android side first, then Unity Ads, then AdMob, and pause the game while an ad plays. PauseGame
 * mutes sound, freezes Time.timeScale and may open the pause window. AdMob handlers only enqueue a
 * MobInfo under a lock, and Update later acts on each one, retrying failed loads with a doubling
 * delay and keeping the m_Loaded banner flags current. The callback given to ShowRewardAd is kept
 * in m_RewardVideoFinish and run by whichever source reports a completed view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
    private static AdManager m_Instance;
    /// <summary>
    /// Set by each ShowRewardAd call that gets an ad showing, possibly to null. Running it does not
    /// clear it, so it stays in place until the next such call replaces it.
    /// </summary>
    private Action m_RewardVideoFinish;

    /// <summary>
    /// One value per AdMob handler below. Handlers enqueue these instead of doing the work
    /// themselves, so Update can act on them on Unity's main thread.
    /// </summary>
    enum MobInfo
    {
        RewardStart,
        RewardClosed,
        Reward,
        RewardLoadFailed,
        RewardLoaded,
        InterStart,
        InterClosed,
        InterLoadFailed,
        InterLoaded,
        BannerMedLoaded1,
        BannerMedLoadFailed1,
        BannerMedLoaded2,
        BannerMedLoadFailed2,
        BannerDownLoaded,
        BannerDownLoadFailed,
    }

    private RewardBasedVideoAd m_RewardVideo;
    private InterstitialAd m_InterVideo;
    private BannerView m_BannerAdMobMed1;
    private BannerView m_BannerAdMobMed2;
    private BannerView m_BannerAdMobDown;
    /// <summary>
    /// Built once in Init and reused for every AdMob load and reload, so Init must run before any
    /// Load method or retry.
    /// </summary>
    private AdRequest m_Request;

    /// <summary>
    /// False for 15 seconds of scaled time after DelayPause. While it is false, PauseGame(true)
    /// returns at once, without muting or freezing.
    /// </summary>
    private bool m_CanPause;

    /// <summary>
    /// Shared between the AdMob handlers and Update. Every access locks the queue object itself.
    /// </summary>
    private Queue<MobInfo> m_AdmobInfos = new Queue<MobInfo>();
    /// <summary>
    /// Retry delays in seconds, one per AdMob slot. Each starts at 3, doubles after every failed
    /// load and resets to 3 on a successful load, so three failures in a row wait 3, 6 and then 12
    /// seconds.
    /// </summary>
    private int m_BannerDownDelayTime = 3;
    private int m_BannerMed1DelayTime = 3;
    private int m_BannerMed2DelayTime = 3;
    private int m_RewardVideoDelayTime = 3;
    private int m_InterVideoDelayTime = 3;

    /// <summary>
    /// Adds the component to GameManager's object on first access, the same object
    /// CoroutineManager.Instance uses.
    /// </summary>
    public static AdManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<AdManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// True only once the current BannerView of that slot has reported a load. The matching Load
    /// method resets it to false whenever it replaces the view.
    /// </summary>
    public bool m_LoadedAdMobMed1 { get; private set; }
    public bool m_LoadedAdMobMed2 { get; private set; }
    public bool m_LoadedAdMobDown { get; private set; }

    /// <summary>
    /// Unity passes true when the app goes to the background and false when it returns, so this
    /// reuses the same pause logic as the ads.
    /// </summary>
    public void OnApplicationPause(bool value)
    {
        PauseGame(value);
    }

    /// <summary>
    /// Turns pausing off for 15 seconds. The "DelayPause" key makes a repeat call cancel the
    /// earlier timer, so the 15 seconds count from the latest call. DelayTime waits in scaled time,
    /// so the timer does not advance while Time.timeScale is 0.
    /// </summary>
    public void DelayPause()
    {
        m_CanPause = false;
        CoroutineManager.Instance.DelayTime(15, () =>
        {
            m_CanPause = true;
        }, "DelayPause");
    }

    /// <summary>
    /// True pauses and false resumes. Sound is muted before the result-window check, so with that
    /// window open the game is muted but Time.timeScale stays as it was.
    /// </summary>
    void PauseGame(bool value)
    {
        if (value)
        {
            if (!m_CanPause)
            {
                return;
            }
            SoundManager.Instance.SetSoundScale(0);
            Window_Result result = WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result);
            if (result != null && result.gameObject.activeInHierarchy)
            {
                return;
            }
            // Because of short-circuiting, ShowByteDanceBanner runs only when the AdMob middle
            // banner has not loaded, and it shows the native banner as a side effect. If neither
            // banner is available, time freezes without the pause window.
            if (m_LoadedAdMobMed2 || ShowByteDanceBanner(AppConst.ByteDanceMed2ID))
            {
                WindowManager.Instance.OpenWindow<Window_Pause>(WindowName.Window_Pause);
            }
            Time.timeScale = 0;
        }
        else
        {
            SoundManager.Instance.SetSoundScale(1);
            Window_Pause pause = WindowManager.Instance.GetWindow<Window_Pause>(WindowName.Window_Pause);
            // While the pause window is open, sound comes back but time stays frozen.
            if (pause != null && pause.gameObject.activeInHierarchy)
            {
                return;
            }
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Handles the queued AdMob events on the main thread, where the game and Unity calls below
    /// must run. The lock is held for the whole loop, so a handler that fires meanwhile waits until
    /// the loop ends.
    /// </summary>
    void Update()
    {
        lock (m_AdmobInfos)
        {
            while (m_AdmobInfos.Count > 0)
            {
                MobInfo info = m_AdmobInfos.Dequeue();
                switch (info)
                {
                    case MobInfo.RewardStart:
                        PauseGame(true);
                        break;
                    case MobInfo.RewardClosed:
                        PauseGame(false);
                        // Reloads right after closing, so the next ShowRewardAd can find a loaded
                        // AdMob video.
                        m_RewardVideo.LoadAd(m_Request, AppConst.AdMobRewardID);
                        break;
                    case MobInfo.Reward:
                        if (m_RewardVideoFinish != null)
                        {
                            m_RewardVideoFinish();
                        }
                        break;
                    case MobInfo.RewardLoaded:
                        {
                            m_RewardVideoDelayTime = 3;
                            break;
                        }
                    case MobInfo.RewardLoadFailed:
                        {
                            // Schedules the retry with the current delay and then doubles it. The
                            // wait uses scaled time, so it stalls while the game is paused.
                            CoroutineManager.Instance.DelayTime(m_RewardVideoDelayTime, () =>
                            {
                                m_RewardVideo.LoadAd(m_Request, AppConst.AdMobRewardID);
                            });
                            m_RewardVideoDelayTime *= 2;
                            break;
                        }
                    case MobInfo.InterStart:
                        PauseGame(true);
                        break;
                    case MobInfo.InterClosed:
                        PauseGame(false);
                        m_InterVideo.LoadAd(m_Request);
                        break;
                    case MobInfo.InterLoaded:
                        {
                            m_InterVideoDelayTime = 3;
                            break;
                        }
                    case MobInfo.InterLoadFailed:
                        {
                            CoroutineManager.Instance.DelayTime(m_InterVideoDelayTime, () =>
                            {
                                m_InterVideo.LoadAd(m_Request);
                            });
                            m_InterVideoDelayTime *= 2;
                            break;
                        }
                    case MobInfo.BannerMedLoaded1:
                        {
                            m_LoadedAdMobMed1 = true;
                            m_BannerMed1DelayTime = 3;
                            break;
                        }
                    case MobInfo.BannerMedLoadFailed1:
                        {
                            m_LoadedAdMobMed1 = false;
                            // LoadBannerMed1 replaces the failed view with a new one rather than
                            // reloading it.
                            CoroutineManager.Instance.DelayTime(m_BannerMed1DelayTime, () =>
                            {
                                LoadBannerMed1();
                            });
                            m_BannerMed1DelayTime *= 2;
                            break;
                        }
                    case MobInfo.BannerMedLoaded2:
                        {
                            m_LoadedAdMobMed2 = true;
                            m_BannerMed2DelayTime = 3;
                            break;
                        }
                    case MobInfo.BannerMedLoadFailed2:
                        {
                            m_LoadedAdMobMed2 = false;
                            CoroutineManager.Instance.DelayTime(m_BannerMed2DelayTime, () =>
                            {
                                LoadBannerMed2();
                            });
                            m_BannerMed2DelayTime *= 2;
                            break;
                        }
                    case MobInfo.BannerDownLoaded:
                        {
                            m_LoadedAdMobDown = true;
                            m_BannerDownDelayTime = 3;
                            // A newly loaded bottom banner is shown at once unless the result or
                            // pause window is open. The return leaves Update itself, so any events
                            // still queued are handled on the next frame.
                            Window_Result result = WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result);
                            if (result != null && result.gameObject.activeInHierarchy)
                            {
                                return;
                            }
                            Window_Pause pause = WindowManager.Instance.GetWindow<Window_Pause>(WindowName.Window_Pause);
                            if (pause != null && pause.gameObject.activeInHierarchy)
                            {
                                return;
                            }
                            ShowBannerDown();
                            break;
                        }
                    case MobInfo.BannerDownLoadFailed:
                        {
                            m_LoadedAdMobDown = false;
                            CoroutineManager.Instance.DelayTime(m_BannerDownDelayTime, () =>
                            {
                                LoadBannerDown();
                            });
                            m_BannerDownDelayTime *= 2;
                            break;
                        }
                }
            }
        }
    }

    public void Init()
    {
        Advertisement.Initialize(AppConst.UnityAdId, false);
        MobileAds.Initialize(AppConst.AdMobID);
        // Built before the loads below because every AdMob load passes m_Request.
        m_Request = new AdRequest.Builder().Build();
        LoadBannerMed1();
        LoadBannerMed2();
        LoadRewardVideo();
        LoadInter();
        LoadBannerDown();
        InitByteDance(AppConst.ByteDanceAppID, AppConst.ByteDanceAppName, false);
        // Native banner sizes are design sizes times m_AdScale, truncated to int. With a scale of
        // 0.5 the bottom banner is 375 by 58, since 117 × 0.5 = 58.5.
        LoadByteDanceBanner(AppConst.ByteDanceDownID, (int)(750 * UIRoot.Instance.m_AdScale), (int)(117 * UIRoot.Instance.m_AdScale), 0, -1);
        LoadByteDanceBanner(AppConst.ByteDanceMed1ID, (int)(703 * UIRoot.Instance.m_AdScale), (int)(586 * UIRoot.Instance.m_AdScale), 0, 0);
        LoadByteDanceBanner(AppConst.ByteDanceMed2ID, (int)(703 * UIRoot.Instance.m_AdScale), (int)(586 * UIRoot.Instance.m_AdScale), 0, 0);
        LoadByteDanceReward(AppConst.ByteDanceRewardVideoID, 1);
        LoadByteDanceInter(AppConst.ByteDanceInterID, 1);

        // Runs last, so a pause in the first 15 seconds after Init does nothing.
        DelayPause();
    }

    /// <summary>
    /// Uses the SDK's shared reward video object. The handlers are attached before the first load
    /// so that its result reaches the queue.
    /// </summary>
    public void LoadRewardVideo()
    {
        m_RewardVideo = RewardBasedVideoAd.Instance;
        m_RewardVideo.OnAdStarted += OnMobRewardStart;
        m_RewardVideo.OnAdClosed += OnMobRewardClosed;
        m_RewardVideo.OnAdRewarded += OnMobReward;
        m_RewardVideo.OnAdFailedToLoad += OnMobRewardLoadFailed;
        m_RewardVideo.OnAdLoaded += OnMobRewardLoaded;
        m_RewardVideo.LoadAd(m_Request, AppConst.AdMobRewardID);
    }

    /// <summary>
    /// Creates a new interstitial for the AdMob interstitial id. After that the handlers in Update
    /// reload this same object.
    /// </summary>
    public void LoadInter()
    {
        m_InterVideo = new InterstitialAd(AppConst.AdMobInterID);
        m_InterVideo.OnAdOpening += OnMobInterStart;
        m_InterVideo.OnAdClosed += OnMobInterClosed;
        m_InterVideo.OnAdFailedToLoad += OnMobInterLoadFailed;
        m_InterVideo.OnAdLoaded += OnMobInterLoaded;
        m_InterVideo.LoadAd(m_Request);
    }

    /// <summary>
    /// Rebuilds the bottom banner: clears the flag, destroys any old view, and hides the new view
    /// right after requesting it, so it appears only through ShowBannerDown. The failure retry in
    /// Update calls this, so each retry uses a fresh view.
    /// </summary>
    public void LoadBannerDown()
    {
        m_LoadedAdMobDown = false;

        if (m_BannerAdMobDown != null)
        {
            m_BannerAdMobDown.Destroy();
        }
        m_BannerAdMobDown = new BannerView(AppConst.AdMobBannerDownID, AdSize.Banner, AdPosition.Bottom);
        m_BannerAdMobDown.OnAdLoaded += OnMobBannerDownLoaded;
        m_BannerAdMobDown.OnAdFailedToLoad += OnMobBannerDownLoadFailed;
        m_BannerAdMobDown.LoadAd(m_Request);
        m_BannerAdMobDown.Hide();
    }

    /// <summary>
    /// Same steps as LoadBannerDown, for the first centred medium-rectangle banner.
    /// </summary>
    public void LoadBannerMed1()
    {
        m_LoadedAdMobMed1 = false;

        if (m_BannerAdMobMed1 != null)
        {
            m_BannerAdMobMed1.Destroy();
        }
        m_BannerAdMobMed1 = new BannerView(AppConst.AdMobBannerMed1ID, AdSize.MediumRectangle, AdPosition.Center);
        m_BannerAdMobMed1.OnAdLoaded += OnMobBannerMedLoaded1;
        m_BannerAdMobMed1.OnAdFailedToLoad += OnMobBannerMedLoadFailed1;
        m_BannerAdMobMed1.LoadAd(m_Request);
        m_BannerAdMobMed1.Hide();
    }

    /// <summary>
    /// Same steps as LoadBannerDown, for the second centred medium-rectangle banner that PauseGame
    /// checks.
    /// </summary>
    public void LoadBannerMed2()
    {
        m_LoadedAdMobMed2 = false;

        if (m_BannerAdMobMed2 != null)
        {
            m_BannerAdMobMed2.Destroy();
        }
        m_BannerAdMobMed2 = new BannerView(AppConst.AdMobBannerMed2ID, AdSize.MediumRectangle, AdPosition.Center);
        m_BannerAdMobMed2.OnAdLoaded += OnMobBannerMedLoaded2;
        m_BannerAdMobMed2.OnAdFailedToLoad += OnMobBannerMedLoadFailed2;
        m_BannerAdMobMed2.LoadAd(m_Request);
        m_BannerAdMobMed2.Hide();
    }

    /// <summary>
    /// The native banner comes first. The AdMob banner shows only when the native call returns
    /// false and the AdMob view has loaded. Otherwise nothing appears.
    /// </summary>
    public void ShowBannerDown()
    {
        if (ShowByteDanceBanner(AppConst.ByteDanceDownID))
        {
            return;
        }
        if (m_LoadedAdMobDown)
        {
            m_BannerAdMobDown.Show();
        }
    }

    /// <summary>
    /// Hides both sources, whichever one is on screen.
    /// </summary>
    public void HideBannerDown()
    {
        if (m_BannerAdMobDown != null)
        {
            m_BannerAdMobDown.Hide();
        }
        HideByteDanceBanner(AppConst.ByteDanceDownID);
    }

    public void ShowBannerMed1()
    {
        if (ShowByteDanceBanner(AppConst.ByteDanceMed1ID))
        {
            return;
        }
        if (m_LoadedAdMobMed1)
        {
            m_BannerAdMobMed1.Show();
        }
    }

    public void HideBannerMed1()
    {
        if (m_BannerAdMobMed1 != null)
        {
            m_BannerAdMobMed1.Hide();
        }
        HideByteDanceBanner(AppConst.ByteDanceMed1ID);
    }

    public void ShowBannerMed2()
    {
        if (ShowByteDanceBanner(AppConst.ByteDanceMed2ID))
        {
            return;
        }
        if (m_LoadedAdMobMed2)
        {
            m_BannerAdMobMed2.Show();
        }
    }

    public void HideBannerMed2()
    {
        if (m_BannerAdMobMed2 != null)
        {
            m_BannerAdMobMed2.Hide();
        }
        HideByteDanceBanner(AppConst.ByteDanceMed2ID);
    }

    /// <summary>
    /// Does nothing when GameDataManager.RemoveAd is set. The empty first branch only marks that
    /// the native side took the ad. If no source is ready, it returns without pausing. Otherwise
    /// the source's close or result callback later resumes the game.
    /// </summary>
    public void ShowInter()
    {
        if (GameDataManager.RemoveAd)
            return;

        if (ShowByteDanceInter(AppConst.ByteDanceInterID))
        {
        }
        else if (Advertisement.IsReady(AppConst.UnityInterPlaceId))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleInterResult;
            Advertisement.Show(AppConst.UnityInterPlaceId, options);
        }
        else if (m_InterVideo.IsLoaded())
        {
            m_InterVideo.Show();
        }
        else
        {
            return;
        }
        PauseGame(true);
    }

    /// <summary>
    /// Uses the same source order as ShowInter but ignores RemoveAd. With nothing ready it shows
    /// Window_CW's connection-failed message and leaves m_RewardVideoFinish as it was. The callback
    /// is stored after the show call, and a reward event arrives later, so the new callback is the
    /// one that runs.
    /// </summary>
    public void ShowRewardAd(Action FinishCallBack = null)
    {
        if (ShowByteDanceReward(AppConst.ByteDanceRewardVideoID))
        {
        }
        else if (Advertisement.IsReady(AppConst.UnityRewardPlaceId))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleRewardResult;
            Advertisement.Show(AppConst.UnityRewardPlaceId, options);
        }
        else if (m_RewardVideo.IsLoaded())
        {
            m_RewardVideo.Show();
        }
        else
        {
            Window_CW window = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
            window.ShowConnectionFailed();
            return;
        }
        m_RewardVideoFinish = FinishCallBack;
        PauseGame(true);
    }

    /// <summary>
    /// Every outcome resumes the game, and only Finished grants the reward through the stored
    /// callback.
    /// </summary>
    private void HandleRewardResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                PauseGame(false);
                if (m_RewardVideoFinish != null)
                {
                    m_RewardVideoFinish();
                }
                break;
            case ShowResult.Skipped:
                PauseGame(false);
                break;
            case ShowResult.Failed:
                PauseGame(false);
                break;
        }
    }

    /// <summary>
    /// Each outcome resumes the game the same way, with no further effect.
    /// </summary>
    private void HandleInterResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                PauseGame(false);
                break;
            case ShowResult.Skipped:
                PauseGame(false);
                break;
            case ShowResult.Failed:
                PauseGame(false);
                break;
        }
    }

    #region ADMOB_CALL_BACK

    //激励视频回调函数
    public void OnMobRewardStart(object sender, EventArgs args)
    {
        // Like every AdMob handler below, this only enqueues. The SDK may raise it off the main
        // thread, and Update does the actual work.
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.RewardStart);
        }
    }

    public void OnMobRewardClosed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.RewardClosed);
        }
    }

    public void OnMobReward(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.Reward);
        }
    }

    public void OnMobRewardLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.RewardLoaded);
        }
    }

    public void OnMobRewardLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.RewardLoadFailed);
        }
    }

    //插屏回调函数
    public void OnMobInterStart(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.InterStart);
        }
    }

    public void OnMobInterLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.InterLoaded);
        }
    }

    public void OnMobInterClosed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.InterClosed);
        }
    }

    public void OnMobInterLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.InterLoadFailed);
        }
    }

    //横幅回调函数
    public void OnMobBannerMedLoaded1(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerMedLoaded1);
        }
    }

    public void OnMobBannerMedLoadFailed1(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerMedLoadFailed1);
        }
    }

    public void OnMobBannerMedLoaded2(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerMedLoaded2);
        }
    }

    public void OnMobBannerMedLoadFailed2(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerMedLoadFailed2);
        }
    }

    public void OnMobBannerDownLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerDownLoaded);
        }
    }

    public void OnMobBannerDownLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerDownLoadFailed);
        }
    }
    #endregion

    #region 字节跳动平台支持
    /// <summary>
    /// The current Android activity, fetched from UnityPlayer when the component is created. Each
    /// native ad call below invokes a Java method on it by name.
    /// </summary>
    AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    //初始化SDK
    public void InitByteDance(string appId, string appName, bool debugMode)
    {
        jo.Call("Init", appId, appName, debugMode);
    }

    //加载激励视频
    public void LoadByteDanceReward(string codeId, int orientation)
    {
        // Init and OnByteDanceVideoClose both pass 1 for orientation.
        jo.Call("LoadRewardVideoAd", codeId, orientation);
    }

    //加载插屏视频
    public void LoadByteDanceInter(string codeId, int orientation)
    {
        jo.Call("LoadInteractionAd", codeId, orientation);
    }

    //加载Banner
    public void LoadByteDanceBanner(string codeId, int width, int height, int horizontal, int vertical)
    {
        // horizontal and vertical are passed on unchanged. Init passes 0, -1 for the bottom banner
        // and 0, 0 for the two middle ones.
        jo.Call("LoadBanner", codeId, width, height, horizontal, vertical);
    }

    //显示Banner
    public bool ShowByteDanceBanner(string codeId)
    {
        // True means the native side showed the banner. The Show methods fall back to AdMob when
        // it returns false.
        return jo.Call<bool>("ShowBanner", codeId);
    }

    //隐藏Banner
    public void HideByteDanceBanner(string codeId)
    {
        jo.Call("HideBanner", codeId);
    }

    //展示激励视频
    public bool ShowByteDanceReward(string codeId)
    {
        // A true result makes ShowRewardAd skip the other sources and store the callback.
        return jo.Call<bool>("ShowRewardVideo", codeId);
    }

    //展示插屏
    public bool ShowByteDanceInter(string codeId)
    {
        return jo.Call<bool>("ShowInterVideo", codeId);
    }

    //视频开始
    public void OnByteDanceVideoStart(string codeId)
    {
        // codeId is not read, so the start of any native video pauses the game.
        PauseGame(true);
    }

    //视频关闭
    public void OnByteDanceVideoClose(string codeId)
    {
        // Reloads only the ad that just closed so it is ready for the next show. Any other id only
        // resumes the game.
        if (codeId.Equals(AppConst.ByteDanceRewardVideoID))
        {
            LoadByteDanceReward(AppConst.ByteDanceRewardVideoID, 1);
        }
        else if (codeId.Equals(AppConst.ByteDanceInterID))
        {
            LoadByteDanceInter(AppConst.ByteDanceInterID, 1);
        }
        PauseGame(false);
    }

    //奖励发放(观看完成时)
    public void OnByteDanceReward(string codeId)
    {
        // Grants the reward without resuming the game; OnByteDanceVideoClose does the resume.
        if (m_RewardVideoFinish != null)
        {
            m_RewardVideoFinish();
        }
    }
    #endregion
}
