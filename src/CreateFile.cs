using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;
public class CreateFile : MonoBehaviour
{
    /// <summary>
    /// Relative path resolves against the process working directory; the handle from File.Create is
    /// not closed here.
    /// </summary>
    public void FileCreateLOVE()
    {
        if (!File.Exists("LOVE"))
        {
            File.Create("LOVE");
        }
    }
}
