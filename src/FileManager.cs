/*
 * Static, stateless helpers that write, read and delete UTF-8 text files named relative to
 * Application.persistentDataPath. Failures are logged and swallowed: WriteFile returns false,
 * ReadFile returns an empty string that a caller cannot tell apart from a missing or empty file,
 * and DeleteFile does nothing for a missing file.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

/// <summary>
/// 存储类
/// </summary>
public class FileManager
{
    #region 写入文件
    public static bool WriteFile(string FileName, string Text)
    {
        try
        {
            // File.Create overwrites any existing file, so each call replaces the whole content.
            // Encoding.UTF8 writes a byte-order mark first, which the UTF-8 reader in ReadFile
            // skips.
            using (FileStream fs = File.Create(Application.persistentDataPath + "//" + FileName))
            {
                using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                {
                    sw.Write(Text);
                    sw.Flush();
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            return false;
        }
        return true;
    }
    #endregion

    #region 读取数据
    public static string ReadFile(string FileName)
    {
        string Path = Application.persistentDataPath + "//" + FileName;
        if (!File.Exists(Path))
        {
            // A missing file gives the same empty result as an empty one, without logging.
            return string.Empty;
        }
        string results = string.Empty;
        try
        {
            using (FileStream fs = File.Open(Path, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
                {
                    results = sr.ReadToEnd();
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            return string.Empty;
        }
        return results;
    }
    #endregion

    #region 删除文件
    public static void DeleteFile(string FileName)
    {
        string Path = Application.persistentDataPath + "/" + FileName;
        if (!File.Exists(Path))
        {
            return;
        }

        try
        {
            // A failed delete, for example on a locked file, is only logged, and the caller gets
            // no result.
            File.Delete(Path);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
        }
    }
    #endregion
}
