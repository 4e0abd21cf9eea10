using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoadingObject : MonoBehaviour
{
    public Animator anim;
    public AsyncOperation asyncLoad;

    private bool LoadingDone;

    // Object is not destroyed
    void Awake() { DontDestroyOnLoad(gameObject); }

    private void LoadingEnd() { anim.SetBool("end", true); }
    /// <summary>
    /// The scene name or index comes from GlobalGame.LoadingLevel, which must be set before this
    /// call.
    /// </summary>
    public void LoadGo()
    {
        asyncLoad = SceneManager.LoadSceneAsync(GlobalGame.LoadingLevel);
        LoadingEnd();
    } // raise after end animation
    public void DestroyObject() { Destroy(this.gameObject); // raise after end animation
    }
}
