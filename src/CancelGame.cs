/*
 * Runs an in-game pause menu that opens and closes with the Cancel button. Update reads Up, Down,
 * Space, Left and Right to move a highlight bar, resume, leave for the LevelMenu scene through
 * blackScreen, or step the sensitivity and volume sliders, writing each change to PlayerPrefs.
 * FixedUpdate does all the fading: on opening, the UI groups appear one after another and fade
 * toward colors captured once by saveColorsMenu, and on closing everything fades to transparent
 * before the menu object is switched off. Every open and close goes through MenuCall, and the open
 * state is copied to the player each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CancelGame : MonoBehaviour
{
    /// <summary>
    /// Root of the menu. Its Image is the faded background, and the object is deactivated once the
    /// closing fade ends.
    /// </summary>
    public GameObject menu;
    /// <summary>
    /// Highlight bar moved to the selected row. Its Image fades in only after all UI groups are
    /// revealed.
    /// </summary>
    public GameObject changeLine;
    /// <summary>
    /// Groups revealed one at a time when the menu opens. saveColorsMenu fills each group's
    /// UIColorObjects with the target color of every entry in UiObjects.
    /// </summary>
    public MenuMain.UIAll[] ObjectUI;
    /// <summary>
    /// Selectable rows in order, as Start and the input code index them: 0 resumes, 1 holds the
    /// sensitivity Slider, 2 holds the volume Slider, 3 leaves to the menu scene.
    /// </summary>
    public GameObject[] objectsSelect;
    public int FirstSelect = 0;
    public AudioClip soundOpen;
    public AudioClip soundClose;
    public AudioClip soundCase;
    public AudioClip soundSelect;
    public AudioClip soundOK;
    public BlackScreen blackScreen;
    /// <summary>
    /// Set on the first open, after colors are captured. The closing fade needs it because imgMenu
    /// and imgChange are null before that.
    /// </summary>
    private bool firstStart;
    /// <summary>
    /// Recomputed every closing step. It stays true only when every faded element is at alpha 0.05
    /// or lower.
    /// </summary>
    private bool offMenu;
    /// <summary>
    /// Set after the leave option so Cancel cannot reopen the menu during the scene change.
    /// </summary>
    private bool menuDontCall;
    /// <summary>
    /// Fixed steps counted between the reveals of two groups.
    /// </summary>
    private int tmTables;
    /// <summary>
    /// Number of ObjectUI groups revealed so far. Only these groups are faded in or out.
    /// </summary>
    private int iObjectUI;
    /// <summary>
    /// Index into objectsSelect of the highlighted row.
    /// </summary>
    private int caseSelected;
    private Image imgMenu;
    private Image imgChange;
    private Color changeColor;
    private Color menuColor;
    private AudioSource au;
    [HideInInspector]
    public bool active;
    private PlayerMove playerComponent;

    // Start is called before the first frame update
    void Start()
    {
        au = GetComponent<AudioSource>();

        //Привязка игрока
        if (GameObject.FindWithTag("Player") != null)
        {
            playerComponent = GameObject.FindWithTag("Player").GetComponent<PlayerMove>();
        }

        // Saved values go into the sliders, with defaults of 1 for volume and 0.5 for sensitivity.
        // They are not pushed to GlobalGame or AudioListener here.
        objectsSelect[2].transform.Find("Slider").GetComponent<Slider>().value = PlayerPrefs.GetFloat("Volume", 1f);
        objectsSelect[1].transform.Find("Slider").GetComponent<Slider>().value = PlayerPrefs.GetFloat("SensitivityMouse", 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        // While menuDontCall is set, Cancel is ignored, so the leave option cannot be undone.
        if (Input.GetButtonDown("Cancel") && !menuDontCall)
        {
            active = !active;
            MenuCall(active);
        }

        if (active)
        {
            if (Input.GetButtonDown("Down"))
            {
                au.PlayOneShot(soundSelect, 1f);
                // Selection wraps around: Down from the last row goes to row 0, and Up from row 0
                // goes to the last row.
                caseSelected++;
                if (caseSelected > objectsSelect.Length - 1)
                {
                    caseSelected = 0;
                }
                // The bar keeps x at 110 and takes the row's y. The Vector4 converts to the
                // Vector2 anchoredPosition by dropping z and w.
                changeLine.GetComponent<RectTransform>().anchoredPosition = new Vector4(110, objectsSelect[caseSelected].GetComponent<RectTransform>().anchoredPosition.y);
            }

            if (Input.GetButtonDown("Up"))
            {
                au.PlayOneShot(soundSelect, 1f);
                caseSelected--;
                if (caseSelected < 0)
                {
                    caseSelected = objectsSelect.Length - 1;
                }
                changeLine.GetComponent<RectTransform>().anchoredPosition = new Vector4(110, objectsSelect[caseSelected].GetComponent<RectTransform>().anchoredPosition.y);
            }


            //Продолжить
            if (Input.GetButtonDown("Space"))
            {
                if (caseSelected == 0)
                {
                    active = false;
                    MenuCall(false);
                }

                // This closes the menu first, then plays the OK sound. menuDontCall blocks
                // reopening while blackScreen.nextLevel is given LevelMenu.
                if (caseSelected == 3)
                {
                    active = false;
                    MenuCall(false);
                    menuDontCall = true;
                    au.PlayOneShot(soundOK, 0.35f);
                    blackScreen.nextLevel("LevelMenu");
                }
            }

            if (Input.GetButtonDown("Right"))
            {
                // Right raises the selected slider by 0.1, but only while it is below 1. The new
                // value goes to GlobalGame and PlayerPrefs at once, so each step is written.
                if (caseSelected == 1 && objectsSelect[caseSelected].transform.Find("Slider").GetComponent<Slider>().value < 1f)
                {
                    au.PlayOneShot(soundOK, 0.35f);
                    objectsSelect[caseSelected].transform.Find("Slider").GetComponent<Slider>().value += 0.1f;
                    GlobalGame.SensitivityGame = objectsSelect[caseSelected].transform.Find("Slider").GetComponent<Slider>().value;
                    PlayerPrefs.SetFloat("SensitivityMouse", objectsSelect[caseSelected].transform.Find("Slider").GetComponent<Slider>().value);
                }

                // Volume also sets AudioListener.volume, so the change is heard immediately.
                if (caseSelected == 2 && objectsSelect[caseSelected].transform.Find("Slider").GetComponent<Slider>().value < 1f)
                {
                    au.PlayOneShot(soundOK, 0.35f);
                    objectsSelect[caseSelected].transform.Find("Slider").GetComponent<Slider>().value += 0.1f;
                    GlobalGame.VolumeGame = objectsSelect[caseSelected].transform.Find("Slider").GetComponent<Slider>().value;
                    AudioListener.volume = GlobalGame.VolumeGame;
                    PlayerPrefs.SetFloat("Volume", objectsSelect[caseSelected].transform.Find("Slider").GetComponent<Slider>().value);
                }
            }

            if (Input.GetButtonDown("Left"))
            {
                // Left mirrors Right, lowering the value by 0.1 only while it is above 0.
                if (caseSelected == 1 && objectsSelect[caseSelected].transform.Find("Slider").GetComponent<Slider>().value > 0f)
                {
                    au.PlayOneShot(soundOK, 0.35f);
                    objectsSelect[caseSelected].transform.Find("Slider").GetComponent<Slider>().value -= 0.1f;
                    GlobalGame.SensitivityGame = objectsSelect[caseSelected].transform.Find("Slider").GetComponent<Slider>().value;
                    PlayerPrefs.SetFloat("SensitivityMouse", objectsSelect[caseSelected].transform.Find("Slider").GetComponent<Slider>().value);
                }

                if (caseSelected == 2 && objectsSelect[caseSelected].transform.Find("Slider").GetComponent<Slider>().value > 0f)
                {
                    au.PlayOneShot(soundOK, 0.35f);
                    objectsSelect[caseSelected].transform.Find("Slider").GetComponent<Slider>().value -= 0.1f;
                    GlobalGame.VolumeGame = objectsSelect[caseSelected].transform.Find("Slider").GetComponent<Slider>().value;
                    AudioListener.volume = GlobalGame.VolumeGame;
                    PlayerPrefs.SetFloat("Volume", objectsSelect[caseSelected].transform.Find("Slider").GetComponent<Slider>().value);
                }
            }
        }

        if (playerComponent != null)
        {
            // This is written every frame, so the player's menuFast follows active, including
            // after the menu closes.
            playerComponent.menuFast = active;
        }
    }

    /// <summary>
    /// Both fades work in fixed steps. With a lerp factor of 0.15, an alpha of 1 falls to 0.05 or
    /// less after 19 steps (0.85^19 ≈ 0.046). The 0.1 factor used for the background and bar takes
    /// 29 steps (0.9^29 ≈ 0.047).
    /// </summary>
    private void FixedUpdate()
    {
        if (active)
        {
            // Only the groups revealed so far are faded toward their stored colors. An element
            // with both a Text and an Image has both lerped to the same stored color.
            for (int i = 0; i < iObjectUI; i++)
            {
                for (int j = 0; j < ObjectUI[i].UiObjects.Length; j++)
                {
                    if (ObjectUI[i].UiObjects[j].GetComponent<Text>() != null)
                    {
                        ObjectUI[i].UiObjects[j].GetComponent<Text>().color = Color.Lerp(ObjectUI[i].UiObjects[j].GetComponent<Text>().color, ObjectUI[i].UIColorObjects[j], 0.15f);
                    }
                    if (ObjectUI[i].UiObjects[j].GetComponent<Image>() != null)
                    {
                        ObjectUI[i].UiObjects[j].GetComponent<Image>().color = Color.Lerp(ObjectUI[i].UiObjects[j].GetComponent<Image>().color, ObjectUI[i].UIColorObjects[j], 0.15f);
                    }
                }
            }

            // tmTables is checked before it is incremented. After MenuCall resets it to 0, the
            // first group appears on the 4th step (counter 3 > 2). The counter then restarts at 1,
            // so each later group appears every 3rd step.
            if (iObjectUI != ObjectUI.Length)
            {
                if (tmTables > 2)
                {
                    iObjectUI++;
                    au.PlayOneShot(soundCase, 0.2f);
                    tmTables = 0;
                }
                tmTables++;
            }

            // The highlight bar fades in only after the last group is revealed.
            if (iObjectUI == ObjectUI.Length)
            {
                imgChange.color = Vector4.Lerp(imgChange.color, changeColor, 0.1f);
            }

            imgMenu.color = Color.Lerp(imgMenu.color, menuColor, 0.1f);
        }

        // firstStart guarantees that imgMenu and imgChange exist. menu.activeInHierarchy ends this
        // branch once the menu is switched off.
        if (!active && firstStart && menu.activeInHierarchy)
        {
            // Assumed finished, then cleared by any element still above alpha 0.05.
            offMenu = true;

            imgMenu.color = Color.Lerp(imgMenu.color, new Color(menuColor.r, menuColor.g, menuColor.b, 0f), 0.1f);
            imgChange.color = Color.Lerp(imgChange.color, new Color(changeColor.r, changeColor.g, changeColor.b, 0f), 0.1f);

            for (int i = 0; i < iObjectUI; i++)
            {
                for (int j = 0; j < ObjectUI[i].UiObjects.Length; j++)
                {
                    if (ObjectUI[i].UiObjects[j].GetComponent<Text>() != null)
                    {
                        ObjectUI[i].UiObjects[j].GetComponent<Text>().color = Color.Lerp(ObjectUI[i].UiObjects[j].GetComponent<Text>().color, new Color(ObjectUI[i].UIColorObjects[j].r, ObjectUI[i].UIColorObjects[j].g, ObjectUI[i].UIColorObjects[j].b, 0f), 0.15f);

                        // Text alpha is tested after its lerp but Image alpha before it, so an
                        // Image needs one more step to count as faded.
                        if (ObjectUI[i].UiObjects[j].GetComponent<Text>().color.a > 0.05f)
                        {
                            offMenu = false;
                        }
                    }
                    if (ObjectUI[i].UiObjects[j].GetComponent<Image>() != null)
                    {
                        if (ObjectUI[i].UiObjects[j].GetComponent<Image>().color.a > 0.05f)
                        {
                            offMenu = false;
                        }

                        ObjectUI[i].UiObjects[j].GetComponent<Image>().color = Color.Lerp(ObjectUI[i].UiObjects[j].GetComponent<Image>().color, new Color(ObjectUI[i].UIColorObjects[j].r, ObjectUI[i].UIColorObjects[j].g, ObjectUI[i].UIColorObjects[j].b, 0f), 0.15f);
                    }
                }
            }

            if (imgMenu.color.a > 0.05f || imgChange.color.a > 0.05f)
            {
                offMenu = false;
            }

            if (offMenu)
            {
                // This only deactivates the menu. The colors stay near transparent, and the next
                // open fades in from there.
                menu.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets active itself, so callers that already set it pass the same value. Opening enables the
    /// menu and captures colors on the first call only. It also moves the selection back to row 0,
    /// hides the bar so it can fade in again, and restarts the group reveal from zero. Closing only
    /// plays a sound and leaves the fade-out to FixedUpdate.
    /// </summary>
    private void MenuCall(bool x)
    {
        active = x;
        if (active)
        {
            menu.SetActive(true);
            saveColorsMenu();

            caseSelected = 0;
            changeLine.GetComponent<RectTransform>().anchoredPosition = new Vector4(110, objectsSelect[0].GetComponent<RectTransform>().anchoredPosition.y);
            imgChange.color = new Color(changeColor.r, changeColor.g, changeColor.b, 0f);

            au.PlayOneShot(soundOpen, 0.8f);
            tmTables = 0;
            iObjectUI = 0;
        }
        else
        {
            au.PlayOneShot(soundClose, 0.8f);
        }
    }

    /// <summary>
    /// The body runs once, guarded by firstStart, so later half-faded colors are never captured. An
    /// element's target is its Text color, or its Image color if it has an Image, because that is
    /// written second. An element with neither keeps the default transparent black. All elements,
    /// the background and the bar start at alpha 0.
    /// </summary>
    private void saveColorsMenu()
    {
        if (!firstStart)
        {
            firstStart = true;

            imgChange = changeLine.GetComponent<Image>();
            changeColor = imgChange.color;
            imgChange.color = new Color(changeColor.r, changeColor.g, changeColor.b, 0f);

            imgMenu = menu.GetComponent<Image>();
            menuColor = imgMenu.color;
            imgMenu.color = new Color(menuColor.r, menuColor.g, menuColor.b, 0f);

            for (int i = 0; i < ObjectUI.Length; i++) //Задаём размер внутреннего массива
            {
                // Target arrays are sized to match UiObjects so the j index lines up in
                // FixedUpdate.
                ObjectUI[i].UIColorObjects = new Color[ObjectUI[i].UiObjects.Length];
            }

            for (int i = 0; i < ObjectUI.Length; i++) //Узнаём все данные внутреннего массива
            {
                for (int j = 0; j < ObjectUI[i].UiObjects.Length; j++)
                {
                    if (ObjectUI[i].UiObjects[j].GetComponent<Text>() != null)
                    {
                        ObjectUI[i].UIColorObjects[j] = ObjectUI[i].UiObjects[j].GetComponent<Text>().color;
                        ObjectUI[i].UiObjects[j].GetComponent<Text>().color = new Color(ObjectUI[i].UiObjects[j].GetComponent<Text>().color.r, ObjectUI[i].UiObjects[j].GetComponent<Text>().color.g, ObjectUI[i].UiObjects[j].GetComponent<Text>().color.b, 0f);
                    }
                    if (ObjectUI[i].UiObjects[j].GetComponent<Image>() != null)
                    {
                        ObjectUI[i].UIColorObjects[j] = ObjectUI[i].UiObjects[j].GetComponent<Image>().color;
                        ObjectUI[i].UiObjects[j].GetComponent<Image>().color = new Color(ObjectUI[i].UiObjects[j].GetComponent<Image>().color.r, ObjectUI[i].UiObjects[j].GetComponent<Image>().color.g, ObjectUI[i].UiObjects[j].GetComponent<Image>().color.b, 0f);
                    }
                }
            }
        }
    }
}
