using UnityEngine;

/// <summary>
/// Values the client keeps on the device between runs, stored through PlayerPrefs. A bool is kept
/// as the int 1 or 0; a key never set reads as false, 0 or the empty string.
/// </summary>
public class LocalSave
{
    public static bool HasKey(string _key)
    {
        return PlayerPrefs.HasKey(_key);
    }

    public static void DeleteKey(string _key)
    {
        PlayerPrefs.DeleteKey(_key);
        PlayerPrefs.Save();
    }

    public static bool GetBool(string _key)
    {
        return PlayerPrefs.GetInt(_key, 0) != 0;
    }

    public static void SetBool(string _key, bool _value)
    {
        PlayerPrefs.SetInt(_key, _value ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static int GetInt(string _key)
    {
        return PlayerPrefs.GetInt(_key, 0);
    }

    public static void SetInt(string _key, int _value)
    {
        PlayerPrefs.SetInt(_key, _value);
        PlayerPrefs.Save();
    }

    public static string GetString(string _key)
    {
        return PlayerPrefs.GetString(_key, string.Empty);
    }

    public static void SetString(string _key, string _value)
    {
        PlayerPrefs.SetString(_key, _value);
        PlayerPrefs.Save();
    }
}
