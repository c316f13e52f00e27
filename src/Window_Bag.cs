/*
 * Runs an inventory panel with pooled slots, one selected slot, press-and-drag and a fly-in
 * animation for gained items. AddBagItem pops a slot from m_FreeItems or builds one from the
 * prefab, and GetItem fills it and sends a pooled floating Image from the pointer to it. DragStart
 * hides the pressed slot and makes it the selection; Update moves its floating image with the
 * pointer until the mouse is released, and DragEnd shows and selects the slot again. Selecting an
 * item of type BagPop opens its pop through LevelManager, and deselecting that same item closes
 * the pop again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

//背包界面
public class Window_Bag : WindowBase
{
    public BagItem m_SelectedItem { get; private set; }
    /// <summary>
    /// Searched by item name in HasItem and DeleteItem; ClearBag depends on BagItem.Clear taking
    /// each slot out of this list.
    /// </summary>
    internal List<BagItem> m_BusyItems = new List<BagItem>(); //当前背包中的道具
    /// <summary>
    /// AddBagItem takes from this stack before it instantiates a new slot from the prefab.
    /// </summary>
    internal Stack<BagItem> m_FreeItems = new Stack<BagItem>(); //可用的格子
    /// <summary>
    /// Shared by the drag image and the fly-in image; every image in it is stored disabled and gets
    /// a new sprite when it is popped.
    /// </summary>
    private Stack<Image> m_Floating = new Stack<Image>();
    public RectTransform m_ContentTrans;
    public RectTransform m_BarTrans;
    public GameObject m_BagItemPrefab;

    /// <summary>
    /// Set only between DragStart and DragEnd, and null otherwise.
    /// </summary>
    private Image m_DragFloating;
    /// <summary>
    /// Stays true from DragStart until the mouse button is released, even when something else has
    /// already called DragEnd.
    /// </summary>
    public bool m_IsDraged { get; private set; }
    public bool m_IsDragItemNow { get; private set; }

    public override void Init(WindowName Name)
    {
        base.Init(Name);

        // Moves the bar up once by UIRoot's m_UpPos, so a y of -50 with m_UpPos 20 becomes -30.
        m_BarTrans.anchoredPosition = new Vector2(m_BarTrans.anchoredPosition.x, m_BarTrans.anchoredPosition.y + UIRoot.Instance.m_UpPos);
    }
    private void Update()
    {
        // Releasing the left button is the only place in this window where a drag ends because of
        // input.
        if (Input.GetMouseButtonUp(0))
        {
            m_IsDraged = false;
            if (m_IsDragItemNow)
            {
                DragEnd();
            }
        }
        if (!m_IsDragItemNow)
        {
            return;
        }
        // The image is put at the pointer's world position and then moved (-30, 30) anchored
        // units, which places it above and to the left of the pointer.
        m_DragFloating.rectTransform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        m_DragFloating.rectTransform.anchoredPosition += new Vector2(-30f, 30f);
    }
    /// <summary>
    /// 拖拽开始
    /// </summary>
    /// <param name="item"></param>
    public void DragStart(BagItem item)
    {
        m_IsDraged = true;
        // A second press while a drag is running first restores the slot being dragged, so only
        // one slot is ever hidden.
        if (m_IsDragItemNow) //拖拽时长按其他
        {
            DragEnd();
        }

        if (m_SelectedItem != null)
        {
            m_SelectedItem.UnSelect();
        }

        m_SelectedItem = item;
        // The slot stays hidden while its floating copy follows the pointer.
        item.gameObject.SetActive(false);
        m_DragFloating = AddFloating(item.m_Info);
        m_IsDragItemNow = true;
    }
    /// <summary>
    /// 拖拽结束
    /// </summary>
    public void DragEnd()
    {
        // Needs m_SelectedItem and m_DragFloating to be set by DragStart, so callers check
        // m_IsDragItemNow first.
        m_SelectedItem.gameObject.SetActive(true);
        m_SelectedItem.Select();
        m_DragFloating.enabled = false;
        m_Floating.Push(m_DragFloating);
        m_DragFloating = null;
        m_IsDragItemNow = false;
    }
    /// <summary>
    /// 选中Item
    /// </summary>
    /// <param name="Item"></param>
    public void SelectItem(BagItem Item)
    {
        // Three cases: with nothing selected, Item is selected; pressing the selected item again
        // deselects it; pressing a different item moves the selection to it. Items of type BagPop
        // also open or close their pop.
        ItemInfo info = Item.m_Info;
        if (m_SelectedItem == null)
        {
            if (info.m_ItemType == ItemType.BagPop)
            {
                OpenBagPop(Item.m_Info);
            }
        }
        else
        {
            m_SelectedItem.UnSelect();
            //再次点击相同的Item时，取消选中
            if (m_SelectedItem == Item)
            {
                if (m_SelectedItem.m_Info.m_ItemType == ItemType.BagPop)
                {
                    LevelManager.Instance.ClosePop();
                }
                m_SelectedItem = null;
                return;

            }

            if (info.m_ItemType == ItemType.BagPop)
            {
                OpenBagPop(info);
            }
        }
        m_SelectedItem = Item;
        m_SelectedItem.Select();
    }
    /// <summary>
    /// 获得道具
    /// </summary>
    /// <param name="itemName"></param>
    public BagItem GetItem(string itemName)
    {
        // The slot is filled with data looked up by name before the animation starts, so the
        // floating image can use its sprite.
        var item = AddBagItem();
        item.Refresh(GameDataManager.GetBagInfo(itemName));
        Floating(item);

        return item;
    }
    /// <summary>
    /// 使用道具
    /// </summary>
    /// <param name="Destroy"></param>
    public void UseItem(bool Destroy = true)
    {
        // Needs a selected item; with Destroy false the item stays in the bag and only loses its
        // selection.
        if (m_IsDragItemNow)
        {
            DragEnd();
        }

        m_SelectedItem.UnSelect();
        if (Destroy)
        {
            m_SelectedItem.Clear();
        }
        m_SelectedItem = null;
    }
    /// <summary>
    /// 取消Item的选择
    /// </summary>
    /// <param name="itemName"></param>
    public void UnSelectItem(string itemName)
    {
        // Does nothing when a different item, or no item, is selected.
        if (m_SelectedItem != null && m_SelectedItem.m_Info.m_ItemName.Equals(itemName))
        {
            m_SelectedItem.UnSelect();
            m_SelectedItem = null;
        }
    }
    /// <summary>
    /// 背包中是否有Item
    /// </summary>
    /// <param name="itemName"></param>
    public bool HasItem(string itemName)
    {
        // Finds the first slot with this name; the result is true if any busy slot matches.
        BagItem find = m_BusyItems.Find((BagItem bagItem) =>
        {
            return bagItem.m_Info.m_ItemName.Equals(itemName);
        });
        if (find == null)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 是否选中此Item
    /// </summary>
    /// <param name="ItemName"></param>
    /// <returns></returns>
    public bool IsSelect(string ItemName)
    {
        if (m_SelectedItem != null && m_SelectedItem.m_Info.m_ItemName.Equals(ItemName))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 丢弃道具
    /// </summary>
    /// <param name="ItemName"></param>
    public void DeleteItem(string ItemName)
    {
        // When several slots share the name, only the first is cleared; when none match, nothing
        // happens.
        BagItem find = m_BusyItems.Find((BagItem bagItem) =>
        {
            return bagItem.m_Info.m_ItemName.Equals(ItemName);
        });
        if (find != null)
        {
            // The selection and any drag are released before Clear so they don't point at a
            // cleared slot.
            if (m_SelectedItem == find)
            {
                if (m_IsDragItemNow)
                {
                    DragEnd();
                }
                find.UnSelect();
                m_SelectedItem = null;
            }
            find.Clear();
        }
    }
    /// <summary>
    /// 清除背包
    /// </summary>
    public void ClearBag()
    {
        if (m_SelectedItem != null)
        {
            // A drag is ended first, as in DeleteItem, so the hidden slot and its floating image
            // are not left to a later release.
            if (m_IsDragItemNow)
            {
                DragEnd();
            }
            m_SelectedItem.UnSelect();
            m_SelectedItem = null;
        }
        // Always clears index 0; the loop ends only because Clear takes the slot out of
        // m_BusyItems.
        while (m_BusyItems.Count > 0)
        {
            m_BusyItems[0].Clear();
        }
    }
    /// <summary>
    /// 添加新的Item
    /// </summary>
    private BagItem AddBagItem()
    {
        BagItem item;
        if (m_FreeItems.Count > 0)
        {
            item = m_FreeItems.Pop();
            // A reused slot is moved to the end of its siblings, matching where SetParent places a
            // new one.
            item.GetComponent<RectTransform>().SetAsLastSibling();
        }
        else
        {
            item = GameObject.Instantiate<GameObject>(m_BagItemPrefab).GetComponent<BagItem>();
            // A new slot gets its link back to this window before it is put under the content.
            item.Init(this);
            // Passing false keeps the prefab's local layout rather than its world position.
            item.GetComponent<RectTransform>().SetParent(m_ContentTrans, false);
        }

        return item;
    }
    //漂浮Image
    private Image AddFloating(ItemInfo info)
    {
        Image floating;
        if (m_Floating.Count > 0)
        {
            floating = m_Floating.Pop();
        }
        else
        {
            // Built only when the pool is empty. It is 100×100, it keeps its aspect, and it is not
            // a raycast target, so it doesn't take clicks meant for what lies under it.
            floating = new GameObject("Floating", typeof(Image)).GetComponent<Image>();
            floating.preserveAspect = true;
            floating.raycastTarget = false;
            floating.rectTransform.sizeDelta = new Vector2(100, 100);
            floating.transform.SetParent(transform, false);
        }
        // Set on every use because a pooled image still holds its last sprite.
        floating.sprite = info.m_Sprite;
        floating.enabled = true;
        return floating;
    }
    //获得道具时，自动漂浮的Image
    private void Floating(BagItem bagItem)
    {
        // The slot's icon stays hidden until the flying image reaches it.
        bagItem.m_Icon.enabled = false;

        var floating = AddFloating(bagItem.m_Info);
        var floatingTrans = floating.rectTransform;
        floatingTrans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // The target position is read a frame later, inside the callback, so the move aims at
        // where the slot is on the next frame.
        CoroutineManager.Instance.DelayFrame(() =>
        {
            // The move takes 0.5 seconds; at the end the icon appears and the image goes back to
            // the pool disabled.
            floatingTrans.DOMove(bagItem.transform.position, 0.5f).OnComplete(() =>
            {
                bagItem.m_Icon.enabled = true;
                floating.enabled = false;
                m_Floating.Push(floating);
            });
        });
    }
    /// <summary>
    /// 开启新的背包界面
    /// </summary>
    /// <param name="info"></param>
    private void OpenBagPop(ItemInfo info)
    {
        LevelManager.Instance.OpenBagPop(info.m_ItemName);
    }
    public void CloseBagPop(string ItemName)
    {
        // Only acts when the named item is the one selected, and ends any drag before it
        // deselects.
        if (m_SelectedItem != null && ItemName.Equals(m_SelectedItem.m_Info.m_ItemName))
        {
            if (m_IsDragItemNow)
            {
                DragEnd();
            }
            m_SelectedItem.UnSelect();
            m_SelectedItem = null;
        }
    }
}
