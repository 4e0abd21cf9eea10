/*
 * Drives the in-game HUD: a crosshair whose light brightens and pulses while other code keeps
 * ActiveMit above zero, a row of inventory slot widgets, and a typed-out information line over a
 * growing black backdrop. Update raycasts from the player's head each frame and fades the
 * crosshair in or out, while FixedUpdate types the message one character at a time. AddItem,
 * RemoveItem and Reitem keep InventoryItems and casesNow index-aligned, so the widget at slot i
 * belongs to InventoryItems[i], and reBuildCases repacks widget positions 75 units apart starting
 * at 45. Start must run before any public method, since it creates casesNow and caches the
 * components they use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;
using System;

public class Interface : MonoBehaviour
{
    // Black Screen
    public GameObject blackScreen;

    // Inventory of Items
    public GameObject[] InventoryItems; // Массив ссылок на объекты в игровом пространстве (игровые колбы)
    public GameObject caseItem; // Случай для предметов в инвентаре
    /// <summary>
    /// Countdown set by other code; while above zero the crosshair light pulses, and Update takes
    /// one off it each frame the crosshair is shown.
    /// </summary>
    [HideInInspector] public int ActiveMit; // Подсветка светом вокруг предмета
    /// <summary>
    /// Countdown for the enlarged light around the hands: while above zero the light grows toward
    /// 20x20, and at zero it shrinks back to 10x10.
    /// </summary>
    [HideInInspector] public int ActiveHoldMit; // подсветка вокруг рук
    /// <summary>
    /// While above zero the crosshair is forced hidden; Update takes one off it each frame.
    /// </summary>
    [HideInInspector] public int ActiveMitOff;
    private bool offMit;
    /// <summary>
    /// Pulse direction: false while the light's alpha climbs toward 1, true while it falls back to
    /// 0.5.
    /// </summary>
    private bool qMitActive;

    // Game Sounds SoundGo
    public AudioClip[] soundsInterface; // SoundsGo
    [HideInInspector] public GameObject mouseCast; // Предмет на который смотрит игрок
    public Image mit; // Прицел (Иконка)
    public GameObject MitLight; // Лампочка над прицелом
    /// <summary>
    /// X position for the next slot widget; it starts at 45 and steps by 75.
    /// </summary>
    private float XCases; // Растояние между Случасим
    private GameObject[] casesNow; // Случай для предметов в инвентаре

    // Player Moving
    private AudioSource au; // Init AudioSource
    public Transform PlayerHead; // Head Player

    // Information text
    public GameObject textInformation;
    private bool textPrinting;
    private string textInfoPrint;
    private int tmPrint;
    /// <summary>
    /// Index of the next character of textInfoPrint to type.
    /// </summary>
    private int iPrint;
    /// <summary>
    /// Target width of the black backdrop: 50 plus 28 per typed character.
    /// </summary>
    private float xLineBlackPrint;
    private AudioSource auInfo; // Init AudioSource
    private Text textInfo;
    /// <summary>
    /// Frames left to keep the crosshair hidden after a hide request ends.
    /// </summary>
    private int offMitTime;

    // Player Move Integration Moving Animation
    private PlayerMove player;

    // Mit Active
    private Image mitLight;
    private RectTransform mitLightRect;

    // Black Line Text information print
    private RectTransform blackLinePrint_rect;
    private Image blackLinePrint_image;

    private CancelGame fastcanl;

    void Awake()
    {
        // Enabled from the very first frame.
        blackScreen.SetActive(true);
    }

    void Start()
    {
        mitLightRect = MitLight.GetComponent<RectTransform>();
        mitLight = MitLight.GetComponent<Image>();

        XCases = 45;
        // One widget per inventory slot, with matching indexes.
        casesNow = new GameObject[InventoryItems.Length];
        au = GetComponent<AudioSource>();
        textInfo = textInformation.GetComponent<Text>(); textInfo.text = string.Empty;
        auInfo = textInformation.GetComponent<AudioSource>();
        player = GameObject.FindWithTag("Player").GetComponent<PlayerMove>();

        blackLinePrint_rect = this.transform.Find("BlackLine").GetComponent<RectTransform>();
        blackLinePrint_image = this.transform.Find("BlackLine").GetComponent<Image>();
        // The backdrop starts fully transparent.
        blackLinePrint_image.color = new Vector4(0.34f, 0.105f, 0.17f, 0);

        fastcanl = GetComponent<CancelGame>();
    }

    void Update()
    {
        RaycastHit hit;
        if (Physics.Raycast(PlayerHead.position, PlayerHead.transform.forward, out hit))
        {
            // When the ray hits nothing, mouseCast keeps the last object that was hit.
            mouseCast = hit.collider.gameObject;
        }

        // Holding offMitTime at 2 keeps the crosshair hidden while either condition lasts and for
        // two frames after it ends.
        if (fastcanl.active || ActiveMitOff > 0)
        {
            offMitTime = 2;
            ActiveMitOff--;
        }

        // Visible state: the crosshair's alpha eases toward 0.5 every frame.
        if (!offMit && !player.animationGo && offMitTime == 0) { mit.color = Vector4.Lerp(mit.color, new Vector4(1, 1, 1, 0.5f), 0.1f); // Change Alpha Mit
            if (ActiveMit == 0) { if (mitLight.color.a > 0) { mitLight.color = new Vector4(1, 1, 1, mitLight.color.a - 0.1f); } }
            // Below 0.5 the light climbs by 0.1 per frame. From there the pulse below moves it
            // 0.025 per frame between 0.5 and 1, so going from 0.5 up to 1 takes 20 frames.
            if (ActiveMit > 0) { ActiveMit--; if (mitLight.color.a < 0.5f) { mitLight.color = new Vector4(1, 1, 1, mitLight.color.a + 0.1f); } // Игроу смотрит на предмет
                if (!qMitActive) { mitLight.color = new Vector4(1, 1, 1, mitLight.color.a + 0.025f); // плавное приближение подсвечивания прицела
                    if (ActiveHoldMit > 0) { mitLightRect.sizeDelta = Vector2.Lerp(mitLightRect.sizeDelta, new Vector2(20, 20), 0.05f); } // Увеличение подсвечивания у рук
                    if (mitLight.color.a >= 1) qMitActive = true;
                }
                else { if(ActiveHoldMit > 0) { mitLightRect.sizeDelta = Vector2.Lerp(mitLightRect.sizeDelta, new Vector2(10, 10), 0.15f); }// уменьшение подсвечивания у рук
                    mitLight.color = new Vector4(1, 1, 1, mitLight.color.a - 0.025f); // плавное удаление подсвечивания прицела
                    if (mitLight.color.a <= 0.5f) qMitActive = false;
                }
            }
            if (ActiveHoldMit > 0) { ActiveHoldMit--; }
            if (ActiveHoldMit == 0) { mitLightRect.sizeDelta = Vector2.Lerp(mitLightRect.sizeDelta, new Vector2(10, 10), 0.1f); }// уменьшение подсвечивания у рук

        }
        // Hidden state: both images ease toward zero alpha, closing 10% of the gap each frame.
        if (offMit || player.animationGo || offMitTime > 0) { // Отключение прицела
            if (offMitTime > 0) { offMitTime--; }
            mitLight.color = Vector4.Lerp(mitLight.color, new Vector4(1, 1, 1, 0), 0.1f);
            mit.color = Vector4.Lerp(mit.color, new Vector4(1, 1, 1, 0), 0.1f); // Change Alpha Mit
        }
    }

    void FixedUpdate()
    {
        if (textPrinting) {
            blackLinePrint_rect.sizeDelta = Vector2.Lerp(blackLinePrint_rect.sizeDelta, new Vector2(xLineBlackPrint, 30), 0.1f);
            blackLinePrint_image.color = Color.Lerp(blackLinePrint_image.color, new Vector4(0.20f, 0.20f, 0.20f, 0.5f), 0.1f);

            if (textInfoPrint != textInfo.text)
            {


                // One character is typed every fourth physics step, since tmPrint must pass 2 and
                // restarts at -1, which the count below brings back to 0 in the same step.
                if (tmPrint > 2)
                {

                    tmPrint = -1;
                    // After the first character, the text ends with the previous character wrapped
                    // in a 17-character opening color tag and an 8-character closing tag, 26
                    // characters in all. This strips that wrapped character and re-adds it as
                    // plain text.
                    if (textInfo.text.Length > 20)
                    {
                        textInfo.text = textInfo.text.Remove((textInfo.text.Length - 26));
                        textInfo.text += textInfoPrint[iPrint-1];
                    }

                    if (textInfoPrint != textInfo.text)
                    {
                        // The newest character is shown in red. This step is skipped on the tick
                        // that only unwraps the final character, which makes the text equal
                        // textInfoPrint and ends printing.
                        textInfo.text += "<color=#ff4040ff>" + textInfoPrint[iPrint] + "</color>";
                    }

                    auInfo.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
                    auInfo.Play();
                    iPrint++;

                    // Each typed character widens the backdrop target by 28.
                    xLineBlackPrint += 28;
                }

                tmPrint++;
            }
            else { textPrinting = false; textInfo.supportRichText = false; }

        }
        else {

            // Once printing ends, the text loses 0.05 alpha per step. Because infoText starts it
            // at 5, (5 - 0.8) / 0.05 = 84 steps pass before the backdrop starts fading.
            if (textInfo.color.a > 0) { textInfo.color = new Vector4(1, 1, 1, textInfo.color.a - 0.05f); }
            if (textInfo.color.a <= 0.8f) { blackLinePrint_image.color = Color.Lerp(blackLinePrint_image.color, new Vector4(0.20f, 0.20f, 0.20f, 0), 0.1f); }
        }
    }

    /// <summary>
    /// Puts newItem in the first empty slot only, creates its widget at XCases and plays sound 0.
    /// With no empty slot, nothing happens.
    /// </summary>
    public void AddItem(GameObject newItem)
    {
        bool found = false;

        for (int i = 0; i < InventoryItems.Length; i++)
        {
            if (InventoryItems[i] == null && !found)
            {
                found = true;
                InventoryItems[i] = newItem;
                casesNow[i] = Instantiate(caseItem, this.transform);
                // newItem must carry an Item component, which supplies the widget's icon.
                casesNow[i].GetComponent<CaseItem>().iconSprite = newItem.GetComponent<Item>().iconItem;
                casesNow[i].GetComponent<CaseItem>().xx = XCases;
                XCases += 75;
                au.PlayOneShot(soundsInterface[0], 0.8f);
            }
        }
    }
    /// <summary>
    /// Clears the first slot holding resourceItem and removes its widget, then repacks the rest.
    /// With no match, only the repack runs.
    /// </summary>
    public void RemoveItem(GameObject resourceItem)
    {
        bool found = false;

        for (int i = 0; i < InventoryItems.Length; i++)
        {
            if (InventoryItems[i] == resourceItem && !found)
            {
                found = true;
                casesNow[i].GetComponent<CaseItem>().DeleteCase();
                InventoryItems[i] = null;
                // reBuildCases below recomputes XCases anyway.
                XCases -= 75;
            }
        }

        reBuildCases();
    }

    /// <summary>
    /// numberString is 1-based, so 1 reads the first line of
    /// Data/Languages/&lt;Language&gt;/&lt;fileName&gt;.txt. The method resets the backdrop and
    /// text, then FixedUpdate types the upper-cased line; an empty line ends printing at once.
    /// </summary>
    public void infoText(string fileName, int numberString)
    {
        // Line Black
        xLineBlackPrint = 50;
        blackLinePrint_rect.sizeDelta = new Vector2(0, 30);
        blackLinePrint_image.color = new Vector4(0.20f, 0.20f, 0.20f, 0f);

        // Text Info
        textInfoPrint = File.ReadAllLines("Data/Languages/" + GlobalGame.Language + "/" + fileName + ".txt")[numberString - 1].ToUpper();
        textInfo.text = string.Empty;
        textInfo.color = new Vector4(1, 1, 1, 5);
        // Needed so the red color tag on the newest character renders.
        textInfo.supportRichText = true;

        textPrinting = true;
        tmPrint = 0;
        iPrint = 0;
    }
    /// <summary>
    /// Replaces itemBefore with itemAfter. After itemBefore's slot is cleared, AddItem takes the
    /// first empty slot, which is that same slot unless an earlier one is empty. If itemBefore is
    /// absent, itemAfter is not added.
    /// </summary>
    public void Reitem(GameObject itemBefore, GameObject itemAfter)
    {
        bool found = false;

        for (int i = 0; i < InventoryItems.Length; i++)
        {
            if (InventoryItems[i] == itemBefore && !found)
            {
                found = true;
                casesNow[i].GetComponent<CaseItem>().DeleteCase();
                InventoryItems[i] = null;
                XCases -= 75;
            }
        }

        if (found) { AddItem(itemAfter); }

        reBuildCases();
    }
    /// <summary>
    /// Lays live widgets out left to right in slot order, skipping those with del set. For example,
    /// three live widgets go to 45, 120 and 195, leaving XCases at 270 for the next AddItem.
    /// </summary>
    private void reBuildCases()
    {
        int x = 45;
        for (int i = 0; i < casesNow.Length; i++)
        {
            if (casesNow[i] != null)
            {
                if (!casesNow[i].GetComponent<CaseItem>().del)
                {
                    casesNow[i].GetComponent<CaseItem>().xx = x;
                    x += 75;
                }
            }
        }
        XCases = x;
    }

    /// <summary>
    /// numberSound indexes soundsInterface; AddItem uses entry 0.
    /// </summary>
    public void SoundPlay(int numberSound, float vol)
    {
        au.PlayOneShot(soundsInterface[numberSound], vol);
    }
    /// <summary>
    /// While true, the crosshair stays faded out.
    /// </summary>
    public void MitOff(bool x) { offMit = x; }
}
