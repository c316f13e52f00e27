/*
 * Plays a fade-and-scale tap marker for each left-button press that hits no UI element, and opens
 * the settings window from a button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using DG.Tweening;

//公共界面，如右上角的设置按钮和点击动画
public class Window_Common : WindowBase
{
    public Image m_ClickEffect;
    private Transform m_ClickEffectTrans;
    private Sequence m_ClickTweener;

    public override void Init(WindowName Name)
    {
        base.Init(Name);

        m_ClickEffectTrans = m_ClickEffect.rectTransform;
        // Fade (0.5 seconds) and scale (0.3 seconds) both start at time 0; the sequence is paused
        // and kept, so it can be replayed.
        m_ClickTweener = DOTween.Sequence().Append(m_ClickEffect.DOFade(0, 0.5f)).Insert(0, m_ClickEffectTrans.DOScale(Vector3.one, 0.3f)).SetAutoKill(false).Pause();
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ShowClickEffect();
        }
    }
    /// <summary>
    /// 显示点击动画（用来玩家知道自己的触控是否起作用）
    /// </summary>
    public void ShowClickEffect()
    {
        PointerEventData pEvent = new PointerEventData(EventSystem.current);
        pEvent.position = Input.mousePosition;
        List<RaycastResult> results = new List<RaycastResult>();
        // Any hit from UIRoot's raycaster means the press landed on UI, and then no marker is
        // shown.
        UIRoot.Instance.m_UIRaycaster.Raycast(pEvent, results);
        if (results.Count > 0)
        {
            return;
        }

        m_ClickEffectTrans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Moves the marker to the press and replays the sequence from the start.
        m_ClickTweener.Restart(true, -1);
    }

    public void Btn_OpenSetting()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);
    }
}
