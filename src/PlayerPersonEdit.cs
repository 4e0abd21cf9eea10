using UnityEngine;

/// <summary>
/// Runs in the editor too, but only copies the player's pose while not playing.
/// </summary>
[ExecuteInEditMode]
public class PlayerPersonEdit : MonoBehaviour
{
   private Transform player;

    // Start is called before the first frame update
    void Start()
    {
        // A Player-tagged object must exist when Start runs.
        player = GameObject.FindWithTag("Player").gameObject.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Application.isPlaying)
        {
            transform.position = player.position;
            transform.rotation = player.rotation;
        }
    }
}
