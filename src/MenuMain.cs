using UnityEngine;

/// <summary>
/// Main menu: the row now selected, read by the menu panels.
/// </summary>
public class MenuMain : MonoBehaviour
{
    public int caseSelected;

    /// <summary>
    /// One group of menu graphics that fades in together, with the colour each one fades to.
    /// </summary>
    [System.Serializable]
    public class UIAll
    {
        public GameObject[] UiObjects;
        public Color[] UIColorObjects;
    }
}
