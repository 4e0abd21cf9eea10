/*
 * Runs a character showcase. Start lays out one selector box per character and shows the first; Q
 * and E step between characters, and R and T step through the current character's outfits while
 * the outfit frame is visible. Each character change blacks out the scene, turns the lights off,
 * hides the interface and starts a 50-step countdown in FixedUpdate, and on the step where it
 * reaches 1 the lights, name, outfit and music come back. A character flagged AllItemsTake stays
 * hidden unless Data/Save/AllItems exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;

public class MainPlacePersonage : MonoBehaviour
{
    public GameObject[] lights;
    /// <summary>
    /// Countdown in physics steps: NextPersonage sets it to 50, the reveal runs on the single step
    /// where it equals 1, and key input and the background fade in Update run only once it is 0.
    /// </summary>
    int timeNext;
    /// <summary>
    /// For each character, objectPersonage, stringName and music are read with the same outfit
    /// index, so stringName and music need an entry for every outfit.
    /// </summary>
    public Ser_Personages[] personages;
    int iPers;
    int iClotch;
    float rotY;
    /// <summary>
    /// Field-of-view target; Update clamps it to 34..48 and derives the camera height from it.
    /// </summary>
    float zoom;
    Quaternion rotation;
    AudioSource AudioMusic;
    AudioSource AudioLight;
    Camera cam;
    Text textName;
    Transform cameraPosition;
    public AudioClip SoundOpen;
    public AudioClip SoundClose;
    public Color colorCam;
    [Header("Clothes Options")]
    public RectTransform frameCasesClothes;//контейнер кейсов одежды
    public GameObject caseClothes;//вид кейса одежды
    public RectTransform caseClothesChange;//выделение кейса одежды
    public GameObject[] casesClothesNow;//созданные кейсы одежды
    [Header("Personages Options")]
    public RectTransform frameCasesPersonages;//контейнер кейсов личности
    public GameObject casePersonages;//прототип кейса личности
    public RectTransform casePersonagesChange;//выделение кейса личности   
    GameObject[] casesPersonagesNow;//ссылки на текущие кейсы личности
    GameObject textNoneItems;
    /// <summary>
    /// False while the current character is locked; it blocks the reveal and the background fade.
    /// </summary>
    bool activeShow;
    void Awake()
    {
        transform.Find("Canvas Black").gameObject.SetActive(true);
    }
    void Start()
    {
        AudioMusic = transform.Find("Sounds/SoundMusic").gameObject.GetComponent<AudioSource>();
        AudioLight = transform.Find("Sounds/SoundLight").gameObject.GetComponent<AudioSource>();
        cam = transform.Find("CameraPosition/MainCamera").gameObject.GetComponent<Camera>();
        textName = transform.Find("Interface/Name").gameObject.GetComponent<Text>();
        textName.color = new Vector4(1, 1, 1, 0);
        cameraPosition = transform.Find("CameraPosition").gameObject.transform;
        zoom = 48;
        textNoneItems = transform.Find("Interface/Text None Items").gameObject;
        // Must run before NextPersonage, which indexes casesPersonagesNow to place the selection
        // marker.
        CreatePersonagesCases();
        NextPersonage(0);
    }
    void Update()
    {
        if (timeNext == 0)
        {
            if(Input.GetKeyDown(KeyCode.E))
            {
                NextPersonage(1);
            }
            if(Input.GetKeyDown(KeyCode.Q))
            {
                NextPersonage(-1);
            }
            // The frame is active only for an unlocked character with more than one outfit, so R
            // and T do nothing otherwise.
            if(frameCasesClothes.gameObject.activeInHierarchy)
            {
                if(Input.GetKeyDown(KeyCode.R))
                {
                    NextCloth(-1);
                    GetComponent<AudioSource>().Play();
                    // Music drops to silence on each outfit change; FixedUpdate eases it back
                    // toward 0.8 because timeNext stays 0.
                    AudioMusic.volume = 0;
                }
                if (Input.GetKeyDown(KeyCode.T))
                {
                    NextCloth(1);
                    GetComponent<AudioSource>().Play();
                    AudioMusic.volume = 0;
                }
            }
            if(activeShow)
            {
                // The background drifts 2.5% per frame from the black set by NextPersonage toward
                // colorCam; a locked character's background stays black.
                cam.backgroundColor = Color.Lerp(cam.backgroundColor, colorCam,0.025f);
            }
        }
        // Only the yaw is driven; the current x and z angles are kept, and the rig closes 10% of
        // the gap each frame.
        rotation = Quaternion.Euler(cameraPosition.eulerAngles.x, rotY, cameraPosition.eulerAngles.z);
        cameraPosition.rotation = Quaternion.Lerp(cameraPosition.rotation, rotation, 0.1f);
        if (rotY < 0)
        {
            rotY = 360;
        }
        if (rotY > 360)
        {
            rotY = 0;
        }
        // Clamp before using zoom so field of view stays in 34..48; camera height follows: 48 gives
        // y = -0.1, 34 gives y = 0.25.
        zoom = Mathf.Clamp(zoom, 34, 48);
        cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, zoom, 0.05f);

        cameraPosition.position = Vector3.Lerp(cameraPosition.position, new Vector3(0, 1.1f - zoom / 40, 0), 0.05f);
    }
    void FixedUpdate()
    {
        // Axes are read once per physics step; a full Vertical press changes zoom by 0.5 per step,
        // so crossing the 34..48 range takes 28 steps.
        rotY -= Input.GetAxis("Horizontal");
        zoom -= Input.GetAxis("Vertical")/2;
        if (timeNext == 0)
        {
            AudioMusic.volume = Mathf.Lerp(AudioMusic.volume, 0.8f, 0.05f);
        }
        if (timeNext > 0)
        {
            timeNext--;
        }
        // timeNext passes through 1 only once per countdown, so this reveal runs once per
        // character change.
        if (timeNext == 1)
        {
            if (activeShow)
            {
                AudioLight.clip = SoundOpen;
                AudioLight.Play();
                for (int i = 0; i < lights.Length; i++)
                {
                    lights[i].SetActive(true);
                }
                // stringName holds 1-based line numbers into the language's Name.txt: a value of 3
                // reads the third line, index 2.
                textName.text = File.ReadAllLines("Data/Languages/" + GlobalGame.Language + "/Name.txt")[personages[iPers].stringName[iClotch] - 1];
                textName.color = new Vector4(1, 1 * 0.85f, 1 * 0.6f, 1);
                iClotch = 0;
                // A step of 0 re-activates outfit 0, starts its music, highlights its box and
                // rereads its name.
                NextCloth(0);
                personages[iPers].objectPersonage[iClotch].SetActive(true);
            }
            else
            {
                // A locked character gets this text instead of lights, name and music.
                textNoneItems.SetActive(true);
            }
            transform.Find("Interface").gameObject.GetComponent<Canvas>().enabled = true;
        }
    }
    /// <summary>
    /// adi is the step: +1 and -1 move with wraparound at both ends, and 0 redisplays the current
    /// character through the same blackout.
    /// </summary>
    void NextPersonage(int adi)
    {
        transform.Find("Interface/Rotate").gameObject.SetActive(true);
        transform.Find("Interface/Line").gameObject.SetActive(true);
        transform.Find("Interface/Zoom").gameObject.SetActive(true);
        activeShow = true;
        textNoneItems.SetActive(false);
        //выключить текущую личность
        personages[iPers].objectPersonage[iClotch].SetActive(false);
        //прибавить 1
        iPers += adi;
        // With 4 characters, iPers 3 plus 1 gives 4, which wraps to 0; 0 minus 1 gives -1, which
        // wraps to 3.
        if (iPers > personages.Length - 1)
        {
            //обнулить
            iPers = 0;
        }
        if (iPers < 0)
        {
            //поставить в конец
            iPers = personages.Length - 1;
        }
        // Blackout: the interface, music, background, lights and name are switched off here and
        // restored by FixedUpdate when the countdown reaches 1.
        transform.Find("Interface").gameObject.GetComponent<Canvas>().enabled = false;
        iClotch = 0;
        AudioMusic.volume = 0;
        AudioMusic.Stop();
        cam.backgroundColor = new Vector4(0, 0, 0, 0);
        AudioLight.clip = SoundClose;
        AudioLight.Play();
        timeNext = 50;
        for (int i = 0; i < lights.Length; i++)
        {
            lights[i].SetActive(false);
        }
        textName.color = new Vector4(0, 0, 0, 0);
        // Outfit boxes are rebuilt for every character, so NextCloth always has one per outfit; the
        // frame is shown only for characters with more than one outfit.
        if (personages[iPers].objectPersonage.Length > 1)
        {
            frameCasesClothes.gameObject.SetActive(true);
        }
        if (personages[iPers].objectPersonage.Length <= 1)
        {
            frameCasesClothes.gameObject.SetActive(false);
        }
        CreateClothesCases();
        // Only the existence of Data/Save/AllItems is checked, never its contents.
        if(personages[iPers].AllItemsTake)
        {
            if (!File.Exists("Data/Save/AllItems"))
            {
                activeShow = false;
                frameCasesClothes.gameObject.SetActive(false);
                transform.Find("Interface/Rotate").gameObject.SetActive(false);
                transform.Find("Interface/Line").gameObject.SetActive(false);
                transform.Find("Interface/Zoom").gameObject.SetActive(false);
            }
        }
        casePersonagesChange.anchoredPosition = new Vector2(casesPersonagesNow[iPers].GetComponent<RectTransform>().anchoredPosition.x, 0);
        // Every box is dimmed to alpha 0.3 with its colour kept, then the current one is set to
        // full opacity.
        for (int i = 0; i < casesPersonagesNow.Length; i++)
        {
            casesPersonagesNow[i].gameObject.GetComponent<Image>().color = new Color(casesPersonagesNow[i].gameObject.GetComponent<Image>().color.r, casesPersonagesNow[i].gameObject.GetComponent<Image>().color.g, casesPersonagesNow[i].gameObject.GetComponent<Image>().color.b, 0.3f);
        }
        casesPersonagesNow[iPers].gameObject.GetComponent<Image>().color = new Color(casesPersonagesNow[iPers].gameObject.GetComponent<Image>().color.r, casesPersonagesNow[iPers].gameObject.GetComponent<Image>().color.g, casesPersonagesNow[iPers].gameObject.GetComponent<Image>().color.b, 1);
    }
    /// <summary>
    /// Hides the current outfit, moves iClotch by adi with wraparound, then shows the new outfit,
    /// starts its track, highlights its box and reads its name.
    /// </summary>
    void NextCloth(int adi)
    {
        //выключить текущую одежду
        personages[iPers].objectPersonage[iClotch].SetActive(false);
        //прибавить 1
        iClotch += adi;
        // The bound is casesClothesNow.Length, which CreateClothesCases sets to the outfit count;
        // with 3 outfits, index 2 plus 1 gives 3 and wraps to 0.
        if (iClotch > casesClothesNow.Length - 1)
        {
            //обнулить
            iClotch = 0;
        }
        if (iClotch < 0)
        {
            //встать до конца
            iClotch = casesClothesNow.Length - 1;
        }
        personages[iPers].objectPersonage[iClotch].SetActive(true);
        AudioMusic.Stop();
        AudioMusic.clip = personages[iPers].music[iClotch];
        AudioMusic.Play();
        caseClothesChange.anchoredPosition = new Vector2(casesClothesNow[iClotch].GetComponent<RectTransform>().anchoredPosition.x, 0);
        for (int i = 0; i < casesClothesNow.Length; i++)
        {
            casesClothesNow[i].gameObject.GetComponent<Image>().color = new Color(casesClothesNow[i].gameObject.GetComponent<Image>().color.r, casesClothesNow[i].gameObject.GetComponent<Image>().color.g, casesClothesNow[i].gameObject.GetComponent<Image>().color.b, 0.3f);
        }
        casesClothesNow[iClotch].gameObject.GetComponent<Image>().color = new Color(casesClothesNow[iClotch].gameObject.GetComponent<Image>().color.r, casesClothesNow[iClotch].gameObject.GetComponent<Image>().color.g, casesClothesNow[iClotch].gameObject.GetComponent<Image>().color.b, 1);
        textName.text = File.ReadAllLines("Data/Languages/"+GlobalGame.Language+"/Name.txt")[personages[iPers].stringName[iClotch]-1];
    }
    /// <summary>
    /// The prototype is made half-visible (alpha 0.3) only while it is copied, so every copy starts
    /// dimmed, and it is then hidden with alpha 0.
    /// </summary>
    void CreatePersonagesCases()
    {
        casePersonages.gameObject.GetComponent<Image>().color = new Color(casePersonages.gameObject.GetComponent<Image>().color.r, casePersonages.gameObject.GetComponent<Image>().color.g, casePersonages.gameObject.GetComponent<Image>().color.b, 0.3f);
        // Frame width grows 15 per box plus a 5 margin: with 4 characters it is 65, with boxes at
        // x = 5, 20, 35 and 50.
        frameCasesPersonages.sizeDelta = new Vector2(5 + personages.Length * 15, 15);
        casesPersonagesNow = new GameObject[personages.Length];
        for (int i = 0; i < personages.Length; i++)
        {
            GameObject c = Instantiate(casePersonages, frameCasesPersonages);
            c.GetComponent<RectTransform>().anchoredPosition = new Vector2(5 + i * 15, 0);
            casesPersonagesNow[i] = c;
        }
        casePersonages.gameObject.GetComponent<Image>().color = new Color(casePersonages.gameObject.GetComponent<Image>().color.r, casePersonages.gameObject.GetComponent<Image>().color.g, casePersonages.gameObject.GetComponent<Image>().color.b, 0);
    }
    /// <summary>
    /// Same layout as CreatePersonagesCases but for outfits; it runs on every character change, so
    /// the previous boxes are destroyed first.
    /// </summary>
    void CreateClothesCases()
    {
        caseClothes.gameObject.GetComponent<Image>().color = new Color(caseClothes.gameObject.GetComponent<Image>().color.r, caseClothes.gameObject.GetComponent<Image>().color.g, caseClothes.gameObject.GetComponent<Image>().color.b, 0.3f);
        if (casesClothesNow.Length>0)
        {
            for (int i = 0; i < casesClothesNow.Length; i++)
            {
                Destroy(casesClothesNow[i]);
            }
        }
        frameCasesClothes.sizeDelta = new Vector2(5 + personages[iPers].objectPersonage.Length * 15, 15);
        casesClothesNow = new GameObject[personages[iPers].objectPersonage.Length];
        for (int i = 0; i < casesClothesNow.Length; i++)
        {
            GameObject c = Instantiate(caseClothes, frameCasesClothes);
            c.GetComponent<RectTransform>().anchoredPosition = new Vector2(5 + i * 15, 0);
            casesClothesNow[i] = c;
        }
        caseClothes.gameObject.GetComponent<Image>().color = new Color(caseClothes.gameObject.GetComponent<Image>().color.r, caseClothes.gameObject.GetComponent<Image>().color.g, caseClothes.gameObject.GetComponent<Image>().color.b, 0);
    }
    [Serializable]
    public class Ser_Personages
    {
        public GameObject[] objectPersonage;
        public int[] stringName;
        public AudioClip[] music;
        public bool AllItemsTake;
    }
}
