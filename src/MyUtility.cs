using UnityEngine;
using UnityEngine.UI;

//工具类
public static class MyUtility
{
    public static void SetText(this Text text, LanguageID id)
    {
        text.text = LanguageManager.Instance.GetString(id);
    }

    /// <summary>
    /// Hands the result screenshot, which Window_Result.Open saves, to the activity's native share.
    /// </summary>
    public static void Share(string title, string content)
    {
        AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("Share", title, content, Application.persistentDataPath + "/ScreenShot.jpg");
    }
}
