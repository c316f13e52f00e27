/*
 * Runs a confirmation dialog with either a single OK button or Yes and No buttons. Each Show
 * method sets the title and text and then calls OpenCWOk or OpenCWYesNo, which pick the button
 * group and clear all three callbacks, so callbacks must be assigned after the Show call. When the
 * dialog opens it replays a scale tween and plays a sound. Both button handlers close the dialog
 * first and then run their own callback, followed by the close callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

//确认窗口
public class Window_CW : WindowBase
{
    public Text m_CWTitleText;
    public Text m_CWContent;
    public Text m_CWOKText;
    public Text m_CWYesText;
    public Text m_CWNoText;
    public RectTransform m_ScaleTrans;

    public GameObject m_CWYNGo;
    public GameObject m_CWOkGo;

    /// <summary>
    /// All three callbacks are reset by OpenCWOk and OpenCWYesNo; a null callback is skipped.
    /// </summary>
    internal Action m_YesCallback;
    internal Action m_CancelCallback;
    internal Action m_CloseCallback;

    private Tweener m_Tweener;

    public override void Init(WindowName Name)
    {
        base.Init(Name);

        // Built once and paused, and not killed on completion, so Open can replay it.
        // SetUpdate(true) lets it run while Time.timeScale is 0.
        m_Tweener = m_ScaleTrans.DOScale(Vector3.one, 0.15f).SetUpdate(true).SetEase(Ease.OutBack).SetAutoKill(false).Pause();
    }

    public override void Open()
    {
        base.Open();
        // Restarts the pop-in from its start on every open, with the delay kept as it is.
        m_Tweener.Restart(true, -1);

        SoundManager.Instance.PlayEffect(SoundName.ui_alert);
    }

    public void Btn_CWYes()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        // The dialog closes before the callbacks run; the Yes callback runs before the close
        // callback.
        Close();
        if (m_YesCallback != null)
        {
            m_YesCallback();
        }
        if (m_CloseCallback != null)
        {
            m_CloseCallback();
        }
    }

    public void Btn_CWCancel()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        Close();
        if (m_CancelCallback != null)
        {
            m_CancelCallback();
        }
        if (m_CloseCallback != null)
        {
            m_CloseCallback();
        }
    }
    private void OpenCWOk()
    {
        m_CWOKText.SetText(LanguageID.BtnYes);
        m_CWOkGo.SetActive(true);
        m_CWYNGo.SetActive(false);
        m_YesCallback = m_CancelCallback = null;
        m_CloseCallback = null;
    }
    private void OpenCWYesNo()
    {
        m_CWYesText.SetText(LanguageID.BtnYes);
        m_CWNoText.SetText(LanguageID.BtnNo);
        m_CWOkGo.SetActive(false);
        m_CWYNGo.SetActive(true);
        m_YesCallback = m_CancelCallback = null;
        m_CloseCallback = null;
    }
    /// <summary>
    /// 弹出无网络链接的窗口
    /// </summary>
    public void ShowNetTip()
    {
        // ShowNetTip gives no title, unlike ShowConnectionFailed.
        m_CWTitleText.text = string.Empty;
        m_CWContent.SetText(LanguageID.TipNet);
        OpenCWOk();
    }
    /// <summary>
    /// 弹出看广告窗口
    /// </summary>
    public void ShowWatchAd()
    {
        m_CWTitleText.text = string.Empty;
        m_CWTitleText.SetText(LanguageID.WatchAdTitle);
        m_CWContent.SetText(LanguageID.WatchAdContent);
        OpenCWYesNo();

        m_YesCallback = () =>
        {
            // Set before the ad plays, so a later Btn_GetTip in Window_Result goes straight to the
            // reward ad without this dialog.
            GameDataManager.IsTipAD = true;
            AdManager.Instance.ShowRewardAd(() =>
            {
                WindowManager.Instance.OpenWindow<Window_Tip>(WindowName.Window_Tip);
            });
        };
    }
    /// <summary>
    /// 弹出评价窗口
    /// </summary>
    public void ShowAppraise()
    {
        m_CWTitleText.SetText(LanguageID.AppraiseTitle);
        m_CWContent.SetText(LanguageID.AppraiseContent);
        OpenCWYesNo();

        m_YesCallback = () =>
         {
             GameDataManager.IsAppraise = true;
             Application.OpenURL(AppConst.LikeUrl);
             // After the link opens, the tip window opens two seconds later in real time.
             CoroutineManager.Instance.DelayRealTime(2, () =>
             {
                 WindowManager.Instance.OpenWindow<Window_Tip>(WindowName.Window_Tip);
             });
         };
    }
    /// <summary>
    /// 弹出无法连接服务器窗口
    /// </summary>
    public void ShowConnectionFailed()
    {
        m_CWTitleText.SetText(LanguageID.NetErrorTitle);
        m_CWContent.SetText(LanguageID.NetErrorContent);

        OpenCWOk();
    }
}
