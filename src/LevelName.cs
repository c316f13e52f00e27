//关卡，从 0 开始连续编号（Window_Result 以数量判断最后一关）
public enum LevelName
{
    Level1,
    Level2,
    Level3,
}
