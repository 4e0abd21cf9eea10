/*
 * Reads the whole language file on Start and on each ResetLanguage call; fileString 1 picks index
 * 0, the first line.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

/// <summary>
/// Shows line fileString (1-based) of Data/Languages/&lt;Language&gt;/&lt;fileText&gt;.txt.
/// </summary>
public class Localization_UIText : MonoBehaviour
{
    public string fileText = "Book 1";
    public int fileString = 1;

    void Start()
    {
        ResetLanguage();
    }

    public void ResetLanguage()
    {
        GetComponent<Text>().text = File.ReadAllLines("Data/Languages/" + GlobalGame.Language + "/" + fileText + ".txt")[fileString - 1];
    }
}
