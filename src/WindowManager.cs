using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads each window once, from its prefab "Window/<name>", under the UI root, and keeps it for
/// reuse. A component on the GameManager object, like AdManager.
/// </summary>
public class WindowManager : MonoBehaviour
{
    private static WindowManager m_Instance;
    private Dictionary<WindowName, WindowBase> m_Windows = new Dictionary<WindowName, WindowBase>();

    public static WindowManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<WindowManager>();
            }
            return m_Instance;
        }
    }

    public T OpenWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase window;
        if (!m_Windows.TryGetValue(Name, out window))
        {
            window = Instantiate(Resources.Load<GameObject>("Window/" + Name)).GetComponent<T>();
            window.transform.SetParent(UIRoot.Instance.transform, false);
            window.Init(Name);
            m_Windows.Add(Name, window);
        }
        window.Open();
        return (T)window;
    }

    /// <summary>
    /// The loaded window, open or closed, or null when it was never opened.
    /// </summary>
    public T GetWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase window;
        m_Windows.TryGetValue(Name, out window);
        return window as T;
    }
}
