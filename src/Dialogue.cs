/*
 * Prints dialogue lines one character at a time from language text files, playing a voice clip in
 * short random snippets as letters appear. DialogueSimpleStart takes the entries, an end event, an
 * optional shared AudioSource and a style list. TextNext loads the next entry into a free slot
 * among ten Text objects, and FixedUpdate types it and drives the voice. After a finished line,
 * FixedUpdate either fires the end event or schedules the next line through timeNext. Lines that
 * are no longer current fade out slowly and are destroyed, which frees their slots.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Dialogue : MonoBehaviour
{
    [System.Serializable]
    public class DialogueSimple
    {
        /// <summary>
        /// Name of a file under Data/Languages/&lt;language&gt;/, without the .txt extension.
        /// fileString is a 1-based line number in that file.
        /// </summary>
        public string fileText = string.Empty;
        public int fileString = 1;
        /// <summary>
        /// Seconds to wait after this line is complete before the next one starts.
        /// </summary>
        public float _time = 3f;
        public AudioClip soundSpeak;
        public bool Speak2D = false;
        public Vector2 positionText;
        public Color _colorText = new Color(1f, 1f, 1f, 1f);
        [Range(0.0f, 1.0f)]
        public float speed = 0.5f;
        /// <summary>
        /// 0 uses this entry's file, sound, Speak2D and color. A value n above 0 takes them from
        /// the style at index n - 1, while the line number, position, speed, wait and event still
        /// come from this entry.
        /// </summary>
        public int style = 0;
        public UnityEvent _event;
    }

    [System.Serializable]
    public class DialogueSimpleStyle
    {
        public string fileText = string.Empty;
        public AudioClip soundSpeak;
        public bool Speak2D = false;
        public Color _colorText = new Color(1f, 1f, 1f, 1f);
    }

    public GameObject prefabTextSimpleDualogue;

    [HideInInspector]
    public DialogueSimple[] dialogueActive;
    [HideInInspector]
    public DialogueSimpleStyle[] dialogueStyleActive;
    private UnityEvent _eventExit;

    /// <summary>
    /// True from DialogueSimpleStart until the last line ends or DialogueStop is called. While
    /// false, nothing is typed and every text fades.
    /// </summary>
    private bool dialogueStream = false;
    private bool stopPrint = false;
    /// <summary>
    /// Ten reusable slots for line objects. A destroyed object compares equal to null, so its slot
    /// becomes free again.
    /// </summary>
    private GameObject[] textObjects;
    private string textPrint;
    private int iText;
    /// <summary>
    /// Slot of the line being typed; it is exempt from fading while the dialogue runs.
    /// </summary>
    private int objectTexti;
    /// <summary>
    /// Voiced characters left before a new pitch and volume are picked.
    /// </summary>
    private int soundtm;
    private int rnd;
    private Text textObject;
    private float timePrint;
    private AudioSource auObject;
    private AudioSource auObjectSource;
    private float sdP;
    private float tmSd;

    private Interface mnit;

    // Start is called before the first frame update
    void Start()
    {
        textObjects = new GameObject[10];
        mnit = GameObject.FindWithTag("Interface").gameObject.GetComponent<Interface>();
    }

    private void FixedUpdate()
    {
        if (dialogueStream)
        {
            if (textObject.text != textPrint && !stopPrint)
            {
                // The remainder above 1 is discarded. At a speed of 0.5, a character prints every
                // 2nd step. At 0.3 the sum goes 0.3, 0.6, 0.9, 1.2, so a character prints every
                // 4th step. At 0 nothing prints.
                timePrint += dialogueActive[iText].speed;
                if (timePrint >= 1f)
                {
                    timePrint = 0f;

                    if (!charSoundOff(textPrint[textObject.text.Length]))//Если печатается не пробел (то есть звук)...
                    {
                        // The next character is at index text.Length, because the text only grows
                        // by appending from textPrint. When the counter runs out, a new pitch of
                        // 0.8 to 1.2 is picked and negated half the time. Only a negated value is
                        // written to the source at once; otherwise the value waits for the next
                        // silent character.
                        if (soundtm <= 0)
                        {
                            sdP = Random.Range(0.8f, 1.2f);
                            rnd = Random.Range(0, 2);
                            if(rnd == 0)
                            {
                                sdP = -sdP;
                                auObject.pitch = sdP;
                            }
                            // Random.Range with ints excludes the maximum, so this gives 1 to 5
                            // voiced characters.
                            soundtm = Random.Range(1, 6);
                            auObject.volume = 0.25f;
                        }
                        if(auObject != null)
                        {
                            // A source muted by a silent character is restarted the same way.
                            if(auObject.volume == 0f)
                            {
                                sdP = Random.Range(0.8f, 1.2f);
                                rnd = Random.Range(0, 2);
                                if (rnd == 0)
                                {
                                    sdP = -sdP;
                                    auObject.pitch = sdP;
                                }
                                soundtm = Random.Range(1, 6);
                                auObject.volume = 0.25f;
                            }
                        }

                        // One voiced character in four makes the clip jump to the stored position.
                        rnd = Random.Range(0, 4);
                        if (rnd == 0)
                        {
                            auObject.time = tmSd;
                        }
                        // Random.Range(0, 1) on ints always returns 0, so sdP drifts by up to 0.05
                        // either way on every voiced character.
                        rnd = Random.Range(0, 1);
                        if (rnd == 0)
                        {
                            sdP += Random.Range(-0.05f, 0.05f);
                        }

                        soundtm -= 1;
                    }
                    // Silent characters mute the voice and pick a new random seek point within the
                    // current clip, so the next voiced run starts elsewhere in it.
                    if (charSoundOff(textPrint[textObject.text.Length]))
                    {
                        if(dialogueActive[iText].style == 0)
                        {
                            tmSd = Random.Range(0f, dialogueActive[iText].soundSpeak.length);
                        }

                        if (dialogueActive[iText].style != 0)
                        {
                            tmSd = Random.Range(0f, dialogueStyleActive[dialogueActive[iText].style - 1].soundSpeak.length);
                        }
                        
                        auObject.pitch = sdP;
                        auObject.time = tmSd;
                        auObject.volume = 0f;
                    }

                    textObject.text += textPrint[textObject.text.Length];
                }
                if (auObject != null)
                {
                    // Each fixed step eases the volume 0.5% toward 0, so the voice softens between
                    // resets to 0.25.
                    auObject.volume = Mathf.Lerp(auObject.volume, 0f, 0.005f);
                }
                // A finished line either ends the dialogue and fires the exit event, or waits the
                // finished entry's _time before printing the next.
                if (textObject.text == textPrint)
                {
                    stopPrint = true;
                    auObject.Stop();
                    if (iText + 1 >= dialogueActive.Length)
                    {
                        dialogueStream = false;
                        _eventExit.Invoke();
                    }
                    else
                    {
                        StartCoroutine(timeNext(iText));
                    }
                }
            }
            if(mnit != null)
            {
                // Written every fixed step while the dialogue runs.
                mnit.ActiveMitOff = 2;
            }
        }

        for (int i = 0; i < textObjects.Length; i++)
        {
            if(textObjects[i] != null)
            {
                // The current line stays opaque while the dialogue runs. All other lines, and
                // every line once the dialogue ends, lose 0.005 alpha per fixed step, so a fully
                // opaque line is destroyed after about 200 steps.
                if(textObjects[i] != textObjects[objectTexti] || !dialogueStream)
                {
                    Text textSetColor = textObjects[i].GetComponent<Text>();
                    textSetColor.color = textSetColor.color - new Color(0f, 0f, 0f, 0.005f);
                }
                if(textObjects[i].GetComponent<Text>().color.a < 0.001f)
                {
                    Destroy(textObjects[i]);
                }
            }
        }
    }

    /// <summary>
    /// Advances iText and reads one line of the chosen file with File.ReadAllLines, using a path
    /// relative to the process working directory. There is no bounds check here; FixedUpdate
    /// schedules this only when another entry exists.
    /// </summary>
    private void TextNext()
    {
        iText++;
        stopPrint = false;

        //Определение файла для печати
        if (dialogueActive[iText].style == 0)
        {
            textPrint = System.IO.File.ReadAllLines("Data/Languages/" + GlobalGame.Language + "/" + dialogueActive[iText].fileText + ".txt")[dialogueActive[iText].fileString - 1];
        }

        if (dialogueActive[iText].style != 0)
        {
            textPrint = System.IO.File.ReadAllLines("Data/Languages/" + GlobalGame.Language + "/" + dialogueStyleActive[dialogueActive[iText].style - 1].fileText + ".txt")[dialogueActive[iText].fileString - 1];
        }

        //Определение свободного места для печати
        bool found = false;
        // Takes the first free slot. If all ten slots are taken, objectTexti keeps its previous
        // value and that slot's object is reused.
        for (int i = 0; i < textObjects.Length; i++)
        {
            if(!found && textObjects[i] == null)
            {
                found = true;
                textObjects[i] = Instantiate(prefabTextSimpleDualogue, gameObject.transform);
                objectTexti = i;
            }
        }

        //Позиция
        textObjects[objectTexti].GetComponent<RectTransform>().anchoredPosition = dialogueActive[iText].positionText;

        //Определение настроек печати
        textObject = textObjects[objectTexti].GetComponent<Text>();
        textObject.text = string.Empty;


        if (dialogueActive[iText].style != 0)
        {
            textObject.color = dialogueStyleActive[dialogueActive[iText].style - 1]._colorText;

            // The line's own AudioSource is used when Speak2D is set or no shared source was
            // given; otherwise the shared source is used.
            if (dialogueStyleActive[dialogueActive[iText].style - 1].Speak2D || auObjectSource == null)
            {
                auObject = textObjects[objectTexti].GetComponent<AudioSource>();
            }

            if (!dialogueStyleActive[dialogueActive[iText].style - 1].Speak2D && auObjectSource != null)
            {
                auObject = auObjectSource;
            }

            auObject.Stop();
            auObject.clip = dialogueStyleActive[dialogueActive[iText].style - 1].soundSpeak;
            tmSd = Random.Range(0f, dialogueStyleActive[dialogueActive[iText].style - 1].soundSpeak.length);
        }

        if (dialogueActive[iText].style == 0)
        {
            textObject.color = dialogueActive[iText]._colorText;

            if (dialogueActive[iText].Speak2D || auObjectSource == null)
            {
                auObject = textObjects[objectTexti].GetComponent<AudioSource>();
            }

            if (!dialogueActive[iText].Speak2D && auObjectSource != null)
            {
                auObject = auObjectSource;
            }

            auObject.Stop();
            auObject.clip = dialogueActive[iText].soundSpeak;
            tmSd = Random.Range(0f, dialogueActive[iText].soundSpeak.length);
        }

        // The voice starts at a random point with a pitch of 0.9 to 1.1. It is audible only if the
        // first character is voiced.
        auObject.Play();
        sdP = Random.Range(0.9f, 1.1f);
        auObject.pitch = sdP;
        if (!charSoundOff(textPrint[textObject.text.Length]))
        {
            auObject.volume = 0.25f;
        }
        else
        {
            auObject.volume = 0f;
        }
        auObject.time = tmSd;
        soundtm = Random.Range(2, 10);

        // The entry's event fires when its line starts, not when it ends.
        dialogueActive[iText]._event.Invoke();
    }

    /// <summary>
    /// True for space and the characters . ? , ! -, which are typed without voice.
    /// </summary>
    private bool charSoundOff(char c)
    {
        if (c == ' ' || c == '.' || c == '?' || c == ',' || c == '!' || c == '-')
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Clears old lines and a pending next line of the old dialogue, then starts from entry 0. The
    /// shared source is set to loop so the voice lasts for the whole line.
    /// </summary>
    public void DialogueSimpleStart(DialogueSimple[] dlg, UnityEvent evnEnd, AudioSource srcSound, DialogueSimpleStyle[] dlgStyle)
    {
        StopAllCoroutines();
        for (int i = 0; i < textObjects.Length; i++)
        {
            if (textObjects[i] != null)
            {
                Destroy(textObjects[i]);
            }
        }
        
        auObjectSource = srcSound;
        if(auObjectSource != null)
        {
            auObjectSource.loop = true;
        }
        
        dialogueActive = dlg;
        dialogueStyleActive = dlgStyle;
        _eventExit = evnEnd;

        dialogueStream = true;
        // Set to -1 so the increment in TextNext starts at entry 0.
        iText = -1;
        TextNext();
    }

    /// <summary>
    /// Removes the lines, cancels a pending next line and stops the voice, which may be the shared
    /// looping source.
    /// </summary>
    public void DialogueStop()
    {
        for (int i = 0; i < textObjects.Length; i++)
        {
            if (textObjects[i] != null)
            {
                Destroy(textObjects[i]);
            }
        }
        StopAllCoroutines();
        if (auObject != null)
        {
            auObject.Stop();
        }
        // The end event is not invoked on a stop.
        dialogueStream = false;
    }

    private IEnumerator timeNext(int num)
    {
        // WaitForSeconds uses scaled time, so a time scale of 0 holds back the next line.
        yield return new WaitForSeconds(dialogueActive[num]._time);

        TextNext();
    }
}
