//界面名称，也是界面预制体 "Window/<name>" 的名字
public enum WindowName
{
    /// <summary>
    /// Each member must also match its window's class name for Program's open command to work.
    /// </summary>
    Window_Common,
    Window_Bag,
    Window_CW,
    Window_Pause,
    Window_Result,
    Window_Tip,
    Window_Setting,
}
