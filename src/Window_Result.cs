/*
 * Shows the result screen at the end of a level. Open freezes time, rebuilds the per-letter title
 * animations if the language has changed, takes a screenshot one frame later and shows the window
 * a frame after that. Success, Failed and SpecialSuccess then choose the panel, character image,
 * background color and title sequence, and they save progress. The buttons go to the next level,
 * restart the level, go back to the start screen, or get a tip through the ad and dialog flow.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

//结算界面
public class Window_Result : WindowBase
{
    public Image m_Bg;
    /// <summary>
    /// Index 0 is used for success and special success, index 1 for failure.
    /// </summary>
    public Color[] m_BgColors = new Color[]
    {
        new Color(0.96f,0.58f,0.44f,1),
        new Color(0.55f,0.78f,0.96f),
    };

    public Image[] m_Chs;
    public Text m_NextText;
    public Text m_RestartText;
    public Text m_TipText;
    public Text m_OtherText;
    public Text m_SampleText;

    public GameObject[] m_ResultGos;
    public GameObject m_NextGo;
    public GameObject m_TextPrefab;
    public GameObject m_SpecialGo;

    /// <summary>
    /// Success letters, matched with m_ResultTween[0] and m_ResultContents[0]; the failure arrays
    /// use index 1.
    /// </summary>
    private RectTransform[] m_SuccessResultTrans;
    private RectTransform[] m_FailedResultTrans;
    public RectTransform[] m_ResultContents;
    private Sequence[] m_ResultTween;

    private int m_LevelMax;

    private int m_LanguageNow = -1;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        
        // The number of LevelName values. With 10 values, finishing level index 9 gives 9 + 1 = 10
        // ≥ 10, and Next is hidden.
        m_LevelMax = Enum.GetValues(typeof(LevelName)).Length;
        gameObject.SetActive(false);
    }

    public override void Open()
    {
        SoundManager.Instance.PlayBGM(SoundName.bgm_main);
        AdManager.Instance.HideBannerDown();
        AdManager.Instance.ShowBannerMed1();
        // The title sequences use SetUpdate(true), so they still play while time is frozen.
        Time.timeScale = 0;

        if (m_LanguageNow != GameDataManager.Language)
        {
            RefreshLanguage();
        }
        // The capture is requested a frame before base.Open, so the screenshot is taken before
        // this window is shown.
        CoroutineManager.Instance.DelayFrame(() =>
            {
                //保存截图
                ScreenCapture.CaptureScreenshot("ScreenShot.jpg");
                CoroutineManager.Instance.DelayFrame(() =>
                {
                    base.Open();
                    UIRoot.Instance.HideBlack();
                });
            });
    }
    public override void Close()
    {
        base.Close();
        AdManager.Instance.HideBannerMed1();
        AdManager.Instance.ShowBannerDown();
        Time.timeScale = 1;
    }
    public void RefreshLanguage()
    {
        m_NextText.SetText(LanguageID.BtnNextLevel);
        m_RestartText.SetText(LanguageID.BtnReStart);
        m_OtherText.SetText(LanguageID.BtnOtherLevel);
        m_TipText.SetText(LanguageID.BtnGetAnswer);

        // On a rebuild the old sequences are killed and the old letters destroyed; the first call
        // only creates the array.
        if (m_ResultTween != null && m_ResultTween[0] != null)
        {
            m_ResultTween[0].Kill();
            m_ResultTween[1].Kill();
            for (int i = 0; i < m_SuccessResultTrans.Length; i++)
            {
                Destroy(m_SuccessResultTrans[i].gameObject);
            }
            for (int i = 0; i < m_FailedResultTrans.Length; i++)
            {
                Destroy(m_FailedResultTrans[i].gameObject);
            }
        }
        else
        {
            m_ResultTween = new Sequence[2];
        }
        // Paused and not killed on completion, so Success and Failed can restart or rewind them;
        // they play while timeScale is 0.
        m_ResultTween[0] = DOTween.Sequence().SetAutoKill(false).Pause().SetUpdate(true);
        m_ResultTween[1] = DOTween.Sequence().SetAutoKill(false).Pause().SetUpdate(true);

        var ResultSuccessStr = LanguageManager.Instance.GetString(LanguageID.ResultSuccess);
        m_SampleText.text = ResultSuccessStr;
        // Each character gets its own Text object; m_SampleText measures the whole string to size
        // the container.
        m_SuccessResultTrans = new RectTransform[ResultSuccessStr.Length];
        m_ResultContents[0].sizeDelta = new Vector2(m_SampleText.preferredWidth, 100);
        float xPos = 0;
        // For example, a total time of 1 and 5 letters give showTime 0.2 and delay 0.1, so the
        // last letter starts at 0.4 and lands at 0.6.
        float showTime = AppConst.ResultTitleTime / ResultSuccessStr.Length;
        float delay = showTime / 2f;
        for (int i = 0; i < ResultSuccessStr.Length; i++)
        {
            var rectTrans = GameObject.Instantiate(m_TextPrefab).GetComponent<RectTransform>();
            rectTrans.SetParent(m_ResultContents[0], false);
            var text = rectTrans.GetComponent<Text>();
            text.text = ResultSuccessStr[i].ToString();
            // Letters are placed side by side by their preferred widths, each starting 300 units
            // up; the tween drops each one to y 0.
            rectTrans.anchoredPosition = new Vector2(xPos, 300);
            xPos += text.preferredWidth;
            m_SuccessResultTrans[i] = rectTrans;
        }
        for (int i = 0; i < m_SuccessResultTrans.Length; i++)
        {
            m_ResultTween[0].Insert(i * delay, m_SuccessResultTrans[i].DOAnchorPosY(0, showTime).SetEase(Ease.OutBack));
        }

        var ResultFailedStr = LanguageManager.Instance.GetString(LanguageID.ResultFailed);
        m_SampleText.text = ResultFailedStr;
        m_FailedResultTrans = new RectTransform[ResultFailedStr.Length];
        m_ResultContents[1].sizeDelta = new Vector2(m_SampleText.preferredWidth, 100);
        xPos = 0;
        showTime = AppConst.ResultTitleTime / ResultFailedStr.Length;
        delay = showTime / 2f;
        for (int i = 0; i < ResultFailedStr.Length; i++)
        {
            var rectTrans = GameObject.Instantiate(m_TextPrefab).GetComponent<RectTransform>();
            rectTrans.SetParent(m_ResultContents[1], false);
            var text = rectTrans.GetComponent<Text>();
            text.text = ResultFailedStr[i].ToString();
            rectTrans.anchoredPosition = new Vector2(xPos, 300);
            xPos += text.preferredWidth;
            m_FailedResultTrans[i] = rectTrans;
        }
        for (int i = 0; i < m_FailedResultTrans.Length; i++)
        {
            m_ResultTween[1].Insert(i * delay, m_FailedResultTrans[i].DOAnchorPosY(0, showTime).SetEase(Ease.OutBack));
        }
        // The sample text is only used for measuring, so it is emptied afterwards.
        m_SampleText.text = string.Empty;
        m_LanguageNow = GameDataManager.Language;
    }

    /// <summary>
    /// 失败时打开的界面
    /// </summary>
    public void Failed()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_failed);

        m_ResultGos[0].SetActive(false);
        m_ResultGos[1].SetActive(true);
        m_Chs[0].enabled = true;
        m_Chs[1].enabled = false;
        m_SpecialGo.SetActive(false);

        m_Bg.color = m_BgColors[1];
        m_ResultTween[0].Rewind(true);
        m_ResultTween[1].Restart(true, -1);

        // Saves "1" under the key made of the level name plus "ShowInter" on the first failure; it
        // is never overwritten after that.
        var str = LevelManager.Instance.m_LevelNow.m_LevelName.ToString() + "ShowInter";
        if(string.IsNullOrEmpty(GameDataManager.GetSetttingData(str, string.Empty)))
        {
            GameDataManager.SaveSetting(str, "1");
        }
    }
    /// <summary>
    /// 成功时打开结算界面
    /// </summary>
    public void Success()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_success);

        // Saves the next level's index as the current progress.
        GameDataManager.LevelNow = (int)LevelManager.Instance.m_LevelNow.m_LevelName + 1;

        m_ResultGos[0].SetActive(true);
        m_ResultGos[1].SetActive(false);
        m_Chs[0].enabled = false;
        m_Chs[1].enabled = true;
        m_SpecialGo.SetActive(false);

        m_Bg.color = m_BgColors[0];
        // Rewinding puts the other title's letters back at their raised start, so only this title
        // drops in.
        m_ResultTween[1].Rewind(true);
        m_ResultTween[0].Restart(true, -1);

        if ((int)LevelManager.Instance.m_LevelNow.m_LevelName + 1 >= m_LevelMax)
        {
            m_NextGo.SetActive(false);
        }
        else
        {
            m_NextGo.SetActive(true);
        }
    }
    /// <summary>
    /// 打开特殊类成功关卡的界面
    /// </summary>
    public void SpecialSuccess()
    {
        AdManager.Instance.HideBannerMed1();
        SoundManager.Instance.PlayEffect(SoundName.ui_success);

        GameDataManager.LevelNow = (int)LevelManager.Instance.m_LevelNow.m_LevelName + 1;

        m_ResultGos[0].SetActive(true);
        m_ResultGos[1].SetActive(false);
        m_Chs[0].enabled = false;
        m_Chs[1].enabled = false;
        m_SpecialGo.SetActive(true);

        m_Bg.color = m_BgColors[0];
        // Both titles are rewound, so the special panel shows no animated title.
        m_ResultTween[0].Rewind(true);
        m_ResultTween[1].Rewind(true);

        if ((int)LevelManager.Instance.m_LevelNow.m_LevelName + 1 >= m_LevelMax)
        {
            m_NextGo.SetActive(false);
        }
        else
        {
            m_NextGo.SetActive(true);
        }
    }
    public void Btn_Next()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        // The next level is the enum value one higher; the Next button is active only when that
        // value exists.
        LevelManager.Instance.OpenLevel((LevelName)((int)LevelManager.Instance.m_LevelNow.m_LevelName + 1));
        Close();
    }
    public void Btn_GetTip()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        AdManager.Instance.HideBannerMed1();
        // Three paths: all answers unlocked opens the tip directly; IsTipAD set plays a reward ad
        // first; otherwise the ad confirmation dialog opens and ADWatchCount goes up.
        if (GameDataManager.GetAllAnswer)
        {
            WindowManager.Instance.OpenWindow<Window_Tip>(WindowName.Window_Tip);
        }
        else if (GameDataManager.IsTipAD)
        {
            AdManager.Instance.ShowRewardAd(() =>
            {
                WindowManager.Instance.OpenWindow<Window_Tip>(WindowName.Window_Tip);
            });
        }
        else
        {
            var window = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
            window.ShowWatchAd();
            // Assigned after ShowWatchAd, because OpenCWYesNo clears the callbacks; cancelling
            // brings back the banner hidden above.
            window.m_CancelCallback = () =>
            {
                AdManager.Instance.ShowBannerMed1();
            };
            GameDataManager.ADWatchCount++;
        }
    }
    public void Btn_Restart()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        // Restarts the current level by its enum index.
        GameManager.Instance.StartMission((int)LevelManager.Instance.m_LevelNow.m_LevelName);
        Close();
    }
    public void Btn_Back()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        GameManager.Instance.BackToStart();
        Close();
    }
    public void Btn_Get()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        Application.OpenURL(AppConst.CheatUrl);
    }
    public void Btn_Share()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        MyUtility.Share(string.Empty, string.Empty);
    }
}
