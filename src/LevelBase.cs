/*
 * Marks a level's object with its LevelName, which LevelManager sets when it opens the level.
 */
using UnityEngine;

//关卡，其内容由各关卡的场景脚本提供
public class LevelBase : MonoBehaviour
{
    public LevelName m_LevelName;
}
