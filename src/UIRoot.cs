using UnityEngine;
using UnityEngine.UI;

//UI根节点（画布）
public class UIRoot : MonoBehaviour
{
    public static UIRoot Instance { get; private set; }

    public GraphicRaycaster m_UIRaycaster;
    public GameObject m_Black;
    /// <summary>
    /// The screen's top inset (a notch), which top bars move by.
    /// </summary>
    public float m_UpPos;

    /// <summary>
    /// Screen width over the 750-pixel design width.
    /// </summary>
    public float m_AdScale
    {
        get { return Screen.width / 750f; }
    }

    private void Awake()
    {
        Instance = this;
    }

    public void HideBlack()
    {
        m_Black.SetActive(false);
    }
}
