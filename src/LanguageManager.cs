//多语言
public class LanguageManager
{
    /// <summary>
    /// Created on the first use of Instance and kept from then on.
    /// </summary>
    private static LanguageManager m_Instance;

    /// <summary>
    /// One row per language (GameDataManager.Language: 0 English, 1 Chinese), one column per
    /// LanguageID.
    /// </summary>
    private string[][] m_Strings = new string[][]
    {
        new string[]
        {
            "Continue", "Yes", "No", "Next", "Restart", "Other levels", "Get answer",
            "No network. Please check your connection.",
            "Watch an ad", "Watch a short video to get the answer?",
            "Like this game?", "Rate us and get a tip!",
            "Connection failed", "Could not reach the server. Please try again later.",
            "Success", "Failed",
        },
        new string[]
        {
            "继续", "确定", "取消", "下一关", "重新开始", "其他关卡", "获取答案",
            "网络未连接，请检查网络",
            "观看广告", "观看一段视频获取答案？",
            "喜欢这个游戏吗？", "给我们好评，获得提示！",
            "连接失败", "无法连接服务器，请稍后再试",
            "成功", "失败",
        },
    };

    public static LanguageManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LanguageManager();
            }
            return m_Instance;
        }
    }

    public string GetString(LanguageID id)
    {
        // The saved language picks the row on every call, which reads the settings file. For
        // example, Language 1 with BtnNo gives column 2, "取消". A saved language other than 0 or 1
        // throws IndexOutOfRangeException.
        return m_Strings[GameDataManager.Language][(int)id];
    }
}
