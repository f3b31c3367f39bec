/*
 * Wraps Unity PlayerPrefs in typed save, load and delete helpers. Every save call sets the value
 * and then calls PlayerPrefs.Save, so each write is flushed to disk at once. Loads that take no
 * default return zero, false or an empty string when a key is missing. Types PlayerPrefs cannot
 * hold directly are stored another way: ulong as decimal text and bool as the integer 1 or 0.
 */
using System.Text;
using UnityEngine;

public class PlayerPrefsUtil
{
    //***************************
    // 保存
    //***************************
    public static void SaveInt(string key, int val)
    {
        PlayerPrefs.SetInt(key, val);
        PlayerPrefs.Save();
    }
    public static void SaveUlong(string key, ulong val)
    {
        // PlayerPrefs has no 64-bit integer setter, so the value is stored as decimal text, e.g.
        // 18446744073709551615, and LoadUlong parses it back.
        PlayerPrefs.SetString(key, val.ToString());
        PlayerPrefs.Save();
    }
    public static void SaveFloat(string key, float val)
    {
        PlayerPrefs.SetFloat(key, val);
        PlayerPrefs.Save();
    }
    public static void SaveString(string key, string val)
    {
        PlayerPrefs.SetString(key, val);
        PlayerPrefs.Save();
    }
    public static void SaveBool(string key, bool val)
    {
        PlayerPrefs.SetInt(key, val ? 1 : 0);
        PlayerPrefs.Save();
    }
    //***************************
    // 読み込み
    //***************************
    public static int LoadInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }
    public static int LoadInt(string key,int def)
    {
        return PlayerPrefs.GetInt(key,def);
    }
    public static ulong LoadUlong(string key)
    {
        // A missing key reads back as an empty string, which maps to 0; any other text that is not
        // a valid unsigned number makes ulong.Parse throw.
        if (PlayerPrefs.GetString(key) == string.Empty)return 0;
        return ulong.Parse(PlayerPrefs.GetString(key));
    }
    public static float LoadFloat(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }
    public static string LoadString(string key)
    {
        // Checks for the key first, so a missing key gives string.Empty.
        if (!CheckKey(key)) return string.Empty;
        return PlayerPrefs.GetString(key);
    }
    public static bool LoadBool(string key)
    {
        // Only a stored 1 counts as true; a missing key reads as 0 and so gives false.
        return (PlayerPrefs.GetInt(key) == 1);
    }
    //***************************
    // 削除
    //***************************
    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }
    public static void Delete(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }
    //***************************
    // その他
    //***************************
    public static bool CheckKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }
}
