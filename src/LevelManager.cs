using UnityEngine;

/// <summary>
/// The current level and its open bag pop. A component on the GameManager object, like AdManager.
/// </summary>
public class LevelManager : MonoBehaviour
{
    private static LevelManager m_Instance;

    public LevelBase m_LevelNow { get; private set; }
    /// <summary>
    /// The item whose pop is open, or null.
    /// </summary>
    public string m_PopNow { get; private set; }

    public static LevelManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<LevelManager>();
            }
            return m_Instance;
        }
    }

    public void OpenLevel(LevelName name)
    {
        CloseLevel();
        m_LevelNow = new GameObject(name.ToString()).AddComponent<LevelBase>();
        m_LevelNow.m_LevelName = name;
    }

    /// <summary>
    /// The current level goes: its pop closes and the bag is cleared.
    /// </summary>
    public void CloseLevel()
    {
        ClosePop();
        WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).ClearBag();
        if (m_LevelNow != null)
        {
            Destroy(m_LevelNow.gameObject);
        }
        m_LevelNow = null;
    }

    public void OpenBagPop(string itemName)
    {
        m_PopNow = itemName;
    }

    public void ClosePop()
    {
        if (m_PopNow == null)
        {
            return;
        }
        string itemName = m_PopNow;
        m_PopNow = null;
        WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).CloseBagPop(itemName);
    }
}
