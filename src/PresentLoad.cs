/*
 * Shows the fourth line of the current language's Book 1.txt.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
public class PresentLoad : MonoBehaviour
{
    public Text text;
    private void Start()
    {
        text.text = string.Empty + File.ReadAllLines("Data/Languages/" + GlobalGame.Language + "/Book 1.txt")[3];
    }
}
