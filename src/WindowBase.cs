using UnityEngine;

//界面基类
public class WindowBase : MonoBehaviour
{
    public WindowName m_WindowName { get; private set; }

    /// <summary>
    /// Called once, when WindowManager first loads the window.
    /// </summary>
    public virtual void Init(WindowName Name)
    {
        m_WindowName = Name;
    }

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
