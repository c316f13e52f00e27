// The Player does Unity's part: it builds what the editor's scene and prefabs would hold, wired
// like their serialized fields, with blank art.
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Scene
{
    /// <summary>
    /// Builds the scene anew and runs its first frame, in which GameManager starts the game.
    /// </summary>
    public static void Build()
    {
        // Resetting the loop and clearing the static banner list let Build run again from a clean
        // start; otherwise both would carry over from an earlier build.
        PlayerLoop.Reset();
        BannerView.showing.Clear();
        // Prefabs sit under an inactive root, so that they never run; their copies do.
        var prefabs = new GameObject("Prefabs").transform;
        // Every prefab below is parented to this inactive root, and WindowManager instantiates
        // active copies of them.
        prefabs.gameObject.SetActive(false);
        new GameObject("Main Camera", typeof(Camera));
        new GameObject("EventSystem", typeof(EventSystem));

        var root = new GameObject("UIRoot", typeof(RectTransform), typeof(GraphicRaycaster), typeof(UIRoot)).GetComponent<UIRoot>();
        root.m_UIRaycaster = root.GetComponent<GraphicRaycaster>();
        var black = Add<Image>("Black", root.transform);
        black.color = new Color(0, 0, 0);
        // The black cover starts hidden, in the same state HideBlack leaves it.
        black.gameObject.SetActive(false);
        root.m_Black = black.gameObject;

        Window<Window_Common>(prefabs, w =>
        {
            w.m_ClickEffect = Add<Image>("ClickEffect", w.transform);
            // Zero scale keeps the click effect invisible while its object is active.
            w.m_ClickEffect.transform.localScale = Vector3.zero;
        });
        var slot = Add<BagItem>("BagItem", prefabs);
        slot.m_Icon = Add<Image>("Icon", slot.transform);
        slot.m_SelectGo = Add<Image>("Select", slot.transform).gameObject;
        slot.m_SelectGo.SetActive(false);
        Window<Window_Bag>(prefabs, w =>
        {
            w.m_BarTrans = Add<RectTransform>("Bar", w.transform);
            w.m_ContentTrans = Add<RectTransform>("Content", w.m_BarTrans);
            w.m_BagItemPrefab = slot.gameObject;
        });
        Window<Window_CW>(prefabs, w =>
        {
            w.m_ScaleTrans = Add<RectTransform>("Dialog", w.transform);
            w.m_ScaleTrans.localScale = Vector3.zero;
            w.m_CWTitleText = Add<Text>("Title", w.m_ScaleTrans);
            w.m_CWContent = Add<Text>("Content", w.m_ScaleTrans);
            w.m_CWOkGo = Add<RectTransform>("Ok", w.m_ScaleTrans).gameObject;
            w.m_CWOKText = Add<Text>("OkText", w.m_CWOkGo.transform);
            w.m_CWYNGo = Add<RectTransform>("YesNo", w.m_ScaleTrans).gameObject;
            w.m_CWYesText = Add<Text>("YesText", w.m_CWYNGo.transform);
            w.m_CWNoText = Add<Text>("NoText", w.m_CWYNGo.transform);
        });
        Window<Window_Pause>(prefabs, w => w.m_ContinueText = Add<Text>("ContinueText", w.transform));
        Window<Window_Result>(prefabs, w =>
        {
            w.m_Bg = Add<Image>("Bg", w.transform);
            // The orders differ here: the character images are failed-first, while the result
            // objects and their titles are success-first.
            w.m_Chs = new[] { Add<Image>("FailedCharacter", w.transform), Add<Image>("SuccessCharacter", w.transform) };
            w.m_ResultGos = new[] { Add<RectTransform>("Success", w.transform).gameObject, Add<RectTransform>("Failed", w.transform).gameObject };
            w.m_ResultContents = new[] { Add<RectTransform>("SuccessTitle", w.m_ResultGos[0].transform), Add<RectTransform>("FailedTitle", w.m_ResultGos[1].transform) };
            w.m_NextGo = Add<RectTransform>("Next", w.transform).gameObject;
            w.m_NextText = Add<Text>("NextText", w.m_NextGo.transform);
            w.m_RestartText = Add<Text>("RestartText", w.transform);
            w.m_TipText = Add<Text>("TipText", w.transform);
            w.m_OtherText = Add<Text>("OtherText", w.transform);
            w.m_SampleText = Add<Text>("SampleText", w.transform);
            w.m_SpecialGo = Add<RectTransform>("Special", w.transform).gameObject;
            // The letter prefab sits under the prefab root, not under the window, so copies of the
            // window don't carry it.
            w.m_TextPrefab = Add<Text>("Letter", prefabs).gameObject;
        });
        // Windows with nothing to wire still need a registered prefab for OpenWindow to load.
        Window<Window_Tip>(prefabs, null);
        Window<Window_Setting>(prefabs, null);

        // GameManager is created last. Its Start runs in the frame below and opens windows, which
        // load the prefabs registered above.
        new GameObject("GameManager", typeof(GameManager));
        PlayerLoop.RunFrame();
    }

    private static T Add<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform), typeof(T));
        // Passing false keeps the local position, rotation and scale, rather than preserving the
        // world placement.
        go.transform.SetParent(parent, false);
        return go.GetComponent<T>();
    }

    private static void Window<T>(Transform prefabs, Action<T> wire) where T : WindowBase
    {
        // The object is named after the class, which is also the name of its WindowName member.
        var window = Add<T>(typeof(T).Name, prefabs);
        wire?.Invoke(window);
        // Registered under the path that WindowManager.OpenWindow loads: "Window/" followed by the
        // window name.
        Resources.Register("Window/" + typeof(T).Name, window.gameObject);
    }
}
