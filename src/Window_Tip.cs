//提示（答案）窗口
public class Window_Tip : WindowBase
{
}
