/*
 * Pauses the game: Open swaps the banner ads and sets Time.timeScale to 0. Close swaps them back
 * and sets the time scale to 1 only when neither the settings window nor the tip window is active.
 */
using UnityEngine;
using UnityEngine.UI;

//暂停窗口
public class Window_Pause : WindowBase
{
    public Text m_ContinueText;

    /// <summary>
    /// -1 makes the first Open refresh the texts; later opens refresh only after the language has
    /// changed.
    /// </summary>
    private int m_LanguageNow = -1;

    public override void Open()
    {
        base.Open();

        AdManager.Instance.HideBannerDown();
        AdManager.Instance.ShowBannerMed2();
        Time.timeScale = 0;
        if (m_LanguageNow != GameDataManager.Language)
        {
            RefreshLanguage();
        }
    }
    public void RefreshLanguage()
    {
        m_ContinueText.SetText(LanguageID.BtnContinue);
        m_LanguageNow = GameDataManager.Language;
    }

    public override void Close()
    {
        base.Close();
        AdManager.Instance.HideBannerMed2();
        AdManager.Instance.ShowBannerDown();
        var setWindow = WindowManager.Instance.GetWindow <Window_Setting>(WindowName.Window_Setting);
        // Time stays frozen while the settings or tip window is still active.
        if (setWindow != null && setWindow.gameObject.activeInHierarchy)
        {
            return;
        }
        var tipWindow = WindowManager.Instance.GetWindow<Window_Tip>(WindowName.Window_Tip);
        if (tipWindow!=null&&tipWindow.gameObject.activeInHierarchy)
        {
            return;
        }
        Time.timeScale = 1;
    }
}
