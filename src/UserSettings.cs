using UnityEngine;

/// <summary>
/// The user's settings, kept through PlayerPrefs.
/// </summary>
public static class UserSettings {
    public static int appStartCount {
        get { return PlayerPrefs.GetInt("appStartCount"); }
        set { PlayerPrefs.SetInt("appStartCount", value); }
    }

    /// <summary>
    /// True once the user answered the rate-app dialog.
    /// </summary>
    public static bool appRated {
        get { return PlayerPrefs.GetInt("appRated") != 0; }
        set { PlayerPrefs.SetInt("appRated", value ? 1 : 0); }
    }
}
