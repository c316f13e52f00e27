/*
 * Persists game settings as key=value lines in one file. Every read parses the whole file through
 * FileManager.ReadFile, and every write reads it, replaces one key and writes all pairs back. The
 * typed properties wrap these string calls: integers are stored as text with "0" as the default,
 * and booleans are stored as "1" or "0". GetBagInfo builds an item's info from the fixed item
 * table and a sprite it loads.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 存档数据: every value is kept in one settings file, a "key=value" line each, read and written
/// through FileManager.
/// </summary>
public static class GameDataManager
{
    /// <summary>
    /// Read and written on every access, so no setting is held in memory between calls.
    /// </summary>
    private const string m_SettingFile = "Setting.txt";

    /// <summary>
    /// Each item's type; its sprite is "Item/<name>".
    /// </summary>
    private static Dictionary<string, ItemType> m_ItemTable = new Dictionary<string, ItemType>
    {
        { "Key", ItemType.Normal },
        { "Hammer", ItemType.Normal },
        { "Box", ItemType.BagPop },
    };

    private static Dictionary<string, string> ReadSettings()
    {
        var settings = new Dictionary<string, string>();
        foreach (string line in FileManager.ReadFile(m_SettingFile).Split('\n'))
        {
            int index = line.IndexOf('=');
            // The key must be at least one character, so lines without '=' or starting with it are
            // skipped. Only the first '=' splits the line, so "a=b=c" gives key "a" and value
            // "b=c".
            if (index > 0)
            {
                // A key repeated in the file keeps its last value.
                settings[line.Substring(0, index)] = line.Substring(index + 1);
            }
        }
        return settings;
    }

    public static string GetSetttingData(string key, string defaultValue)
    {
        string value;
        return ReadSettings().TryGetValue(key, out value) ? value : defaultValue;
    }

    public static void SaveSetting(string key, string value)
    {
        var settings = ReadSettings();
        // Every other pair is written back along with the new one, so saving one key rewrites the
        // whole file.
        settings[key] = value;
        var builder = new StringBuilder();
        foreach (var pair in settings)
        {
            builder.Append(pair.Key).Append('=').Append(pair.Value).Append('\n');
        }
        FileManager.WriteFile(m_SettingFile, builder.ToString());
    }

    public static int Language
    {
        // A stored value that isn't an integer makes this getter throw, here and in the other
        // integer properties.
        get { return int.Parse(GetSetttingData("Language", "0")); }
        set { SaveSetting("Language", value.ToString()); }
    }

    /// <summary>
    /// The level unlocked last.
    /// </summary>
    public static int LevelNow
    {
        get { return int.Parse(GetSetttingData("LevelNow", "0")); }
        set { SaveSetting("LevelNow", value.ToString()); }
    }

    public static bool IsTipAD
    {
        // Only the text "1" reads as true; any other text, or no entry, is false.
        get { return GetSetttingData("IsTipAD", "0") == "1"; }
        set { SaveSetting("IsTipAD", value ? "1" : "0"); }
    }

    public static int ADWatchCount
    {
        get { return int.Parse(GetSetttingData("ADWatchCount", "0")); }
        set { SaveSetting("ADWatchCount", value.ToString()); }
    }

    public static bool IsAppraise
    {
        get { return GetSetttingData("IsAppraise", "0") == "1"; }
        set { SaveSetting("IsAppraise", value ? "1" : "0"); }
    }

    /// <summary>
    /// Purchases: read from the save, false until bought. Nothing in these scripts buys them.
    /// </summary>
    public static bool RemoveAd
    {
        get { return GetSetttingData("RemoveAd", "0") == "1"; }
    }

    public static bool GetAllAnswer
    {
        get { return GetSetttingData("GetAllAnswer", "0") == "1"; }
    }

    public static ItemInfo GetBagInfo(string itemName)
    {
        ItemInfo info = new ItemInfo();
        info.m_ItemName = itemName;
        // A name missing from the table throws KeyNotFoundException; each call returns a new
        // ItemInfo and loads the sprite again.
        info.m_ItemType = m_ItemTable[itemName];
        info.m_Sprite = Resources.Load<Sprite>("Item/" + itemName);
        return info;
    }
}
