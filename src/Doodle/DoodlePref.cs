using UnityEngine;

/// <summary>
/// Preferences of the Doodle kit, stored in PlayerPrefs as ints (1 on, 0 off).
/// </summary>
public static class DoodlePref
{
    public static bool GetBoolValue(string key, bool defaultValue = false)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }
}
