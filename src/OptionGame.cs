using UnityEngine;
using System.IO;

/// <summary>
/// Per-level options on the ControllerOptionGame object's child "OptionGame".
/// </summary>
public class OptionGame : MonoBehaviour
{
    // Levels that must not use the pixel graphics
    public bool exceptionsLevel;
    // Marker files of every bonus item in the game
    public string[] ItemsFiles;

    /// <summary>
    /// Writes Data/Save/AllItems once the marker of every bonus item is in Data/Save.
    /// </summary>
    public void ItemsBonusFind()
    {
        for (int i = 0; i < ItemsFiles.Length; i++)
        {
            if (!File.Exists("Data/Save/" + ItemsFiles[i])) return;
        }
        File.Create("Data/Save/AllItems").Dispose();
    }
}
