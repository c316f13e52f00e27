/*
 * Plain data for one bag item: its name, its type and its sprite.
 */
using UnityEngine;

//道具信息
public class ItemInfo
{
    public string m_ItemName;
    public ItemType m_ItemType;
    public Sprite m_Sprite;
}
