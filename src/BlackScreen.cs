using UnityEngine;

public class BlackScreen : MonoBehaviour
{
    public LevelLoadingObject levelLoading;

    // Loads the level through the loading object, which outlives the scene
    public void nextLevel(string name)
    {
        GlobalGame.LoadingLevel = name;
        levelLoading.LoadGo();
    }
}
