using UnityEngine;

/// <summary>
/// Settings shared by every scene; each starts from the value saved under its PlayerPrefs key.
/// </summary>
public static class GlobalGame
{
    public static string Language = PlayerPrefs.GetString("Language", "English");
    public static string LoadingLevel;
    public static float SensitivityGame = PlayerPrefs.GetFloat("SensitivityMouse", 0.5f);
    public static float VolumeGame = PlayerPrefs.GetFloat("Volume", 1f);
}
