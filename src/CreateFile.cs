using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;
public class CreateFile : MonoBehaviour
{
    /// <summary>
    /// Relative path resolves against the process working directory; the new file is closed at
    /// once.
    /// </summary>
    public void FileCreateLOVE()
    {
        if (!File.Exists("LOVE"))
        {
            File.Create("LOVE").Close();
        }
    }
}
