//设置窗口
public class Window_Setting : WindowBase
{
}
