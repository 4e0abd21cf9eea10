/*
 * Pressing H toggles this object's Canvas, hiding or showing it.
 */
using UnityEngine;

public class InterfaceHideKey : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.H)) { print("Hide Interface"); GetComponent<Canvas>().enabled = !GetComponent<Canvas>().enabled; }
    }
}
