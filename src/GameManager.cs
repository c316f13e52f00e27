using UnityEngine;

//游戏入口，在场景中名为 GameManager 的物体上
public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        AdManager.Instance.Init();
        WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);
        WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
    }

    /// <summary>
    /// Opens the level; one failed before (Window_Result.Failed saved its ShowInter key) also
    /// shows an interstitial.
    /// </summary>
    public void StartMission(int index)
    {
        LevelName levelName = (LevelName)index;
        LevelManager.Instance.OpenLevel(levelName);
        if (!string.IsNullOrEmpty(GameDataManager.GetSetttingData(levelName.ToString() + "ShowInter", string.Empty)))
        {
            AdManager.Instance.ShowInter();
        }
    }

    public void BackToStart()
    {
        LevelManager.Instance.CloseLevel();
    }
}
