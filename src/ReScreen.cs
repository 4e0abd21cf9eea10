using UnityEngine;

public class ReScreen : MonoBehaviour
{
    void Update()
    {
        // Set Mouse Visible False from Lock
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }
}
