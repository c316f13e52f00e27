//道具类型
public enum ItemType
{
    Normal,
    //选中时打开自己的弹窗（如盒子）
    BagPop,
}
