using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 背包格子: a pooled slot of Window_Bag. A tap selects its item; a press held for m_DragTime
/// starts dragging it, and the release that ends the drag is left to Window_Bag.
/// </summary>
public class BagItem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Image m_Icon;
    public GameObject m_SelectGo;

    private const float m_DragTime = 0.5f;
    private Window_Bag m_Bag;
    /// <summary>
    /// Seconds the pointer has been held on this slot; below 0 while not pressed.
    /// </summary>
    private float m_PressTime = -1;

    public ItemInfo m_Info { get; private set; }

    public void Init(Window_Bag bag)
    {
        m_Bag = bag;
    }

    public void Refresh(ItemInfo info)
    {
        m_Info = info;
        m_Icon.sprite = info.m_Sprite;
        gameObject.SetActive(true);
        m_Bag.m_BusyItems.Add(this);
    }

    public void Select()
    {
        m_SelectGo.SetActive(true);
    }

    public void UnSelect()
    {
        m_SelectGo.SetActive(false);
    }

    public void Clear()
    {
        m_Info = null;
        UnSelect();
        gameObject.SetActive(false);
        m_Bag.m_BusyItems.Remove(this);
        m_Bag.m_FreeItems.Push(this);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        m_PressTime = 0;
    }

    private void Update()
    {
        if (m_PressTime < 0)
        {
            return;
        }
        m_PressTime += Time.unscaledDeltaTime;
        if (m_PressTime >= m_DragTime)
        {
            m_PressTime = -1;
            m_Bag.DragStart(this);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (m_PressTime < 0)
        {
            return;
        }
        m_PressTime = -1;
        m_Bag.SelectItem(this);
    }
}
