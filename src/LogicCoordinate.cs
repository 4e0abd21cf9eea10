using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// Timing mini-game: three markers slide in turn and a press scores when the marker's left edge
/// sits within 50 units left of its line.
/// </summary>
public class LogicCoordinate : MonoBehaviour
{
    public GameObject interfaceScreen;//интерфейс
    public UnityEvent end;//конец логики
    public UnityEvent eventPredEnd;//Удачно выполнено 2
    public RectTransform circle1;//круг 1
    public RectTransform circleLine1;//черта 1 
    public RectTransform circle2;//круг 2
    public RectTransform circleLine2;//черта 2
    public RectTransform circle3;//круг 3
    public RectTransform circleLine3;//черта 3
    public Text textNumber;//номер свитка
    public AudioSource sdSystem;//источник звуков
    public AudioClip soundOk;//правильный звук
    public AudioClip soundNone;//неправильный  звук
    int iCircle;//номер круга
    bool rightCircle;//движение вправо или влево
    bool circle1Complete;//1 круг прошёл
    bool circle2Complete;//2 круг прошёл
    bool circle3Complete;//3 круг прошёл
    bool active;//активное состояние 
    PlayerMove playerScript;//скрипт игрока
    /// <summary>
    /// Count of markers hit; eventPredEnd fires on the press that makes it exactly 2.
    /// </summary>
    int pred;//количество выигранных круга
    void Start()
    {
        playerScript = GameObject.FindWithTag("Player").GetComponent<PlayerMove>();//присваиваем скрипт игрока
        textNumber.text = string.Empty + Random.Range(0, 99);//ставим рандомный текст
        // Lines land in 10..489 (int Range excludes the max), inside the 0..450 sweep of the
        // markers plus their 50-unit width.
        circleLine1.anchoredPosition = new Vector2(Random.Range(0 + 10, 500 - 10), circleLine1.anchoredPosition.y);//перемещаем полосу 1 координат в рандомном месте
        circleLine2.anchoredPosition = new Vector2(Random.Range(0 + 10, 500 - 10), circleLine2.anchoredPosition.y);//перемещаем полосу 2 координат в рандомном месте
        circleLine3.anchoredPosition = new Vector2(Random.Range(0 + 10, 500 - 10), circleLine3.anchoredPosition.y);//перемещаем полосу 3 координат в рандомном месте

    }
    void Update()
    {
        if (active)//если активно
        {
            if (Input.GetButtonDown("Space"))//нажать кнопку
            {
                Click();//логика нажатия
            }
        }
    }
    /// <summary>
    /// Movement runs in FixedUpdate, so speed is per physics step: 1, 2 and 3 units for markers one
    /// to three, faster each round.
    /// </summary>
    void FixedUpdate()
    {
        if (active)//если активно
        {
            if (iCircle == 0)//если круг 1
            {
                if (rightCircle)//если вправо
                {
                    circle1.anchoredPosition += new Vector2(1, 0);//смещать по +
                    // Bounds 0..450 keep a 50-wide marker inside a 500-wide track.
                    if (circle1.anchoredPosition.x >= 450)
                    {
                        rightCircle = false;
                    }
                }
                else//если влево
                {
                    circle1.anchoredPosition -= new Vector2(1, 0);//смещать по -
                    if (circle1.anchoredPosition.x <= 0)
                    {
                        rightCircle = true;
                    }
                }
            }
            if (iCircle == 1)//если круг 2
            {
                if (rightCircle)
                {
                    circle2.anchoredPosition += new Vector2(2, 0);
                    if (circle2.anchoredPosition.x >= 450)
                    {
                        rightCircle = false;
                    }
                }
                else
                {
                    circle2.anchoredPosition -= new Vector2(2, 0);
                    if (circle2.anchoredPosition.x <= 0)
                    {
                        rightCircle = true;
                    }
                }
            }
            if (iCircle == 2)//если круг 3
            {
                if (rightCircle)
                {
                    circle3.anchoredPosition += new Vector2(3, 0);
                    if (circle3.anchoredPosition.x >= 450)
                    {
                        rightCircle = false;
                    }
                }
                else
                {
                    circle3.anchoredPosition -= new Vector2(3, 0);
                    if (circle3.anchoredPosition.x <= 0)
                    {
                        rightCircle = true;
                    }
                }
            }
        }
    }
    public void StartCoordinate()
    {
        active = true;
        interfaceScreen.SetActive(true);
    }
    void Click()
    {
        bool soundOkBool = false;//булевая для проигрыванию правильного звука
        if (iCircle == 0)//если круг 1
        {
            // Hit when line.x - 50 < marker.x < line.x, e.g. line 200 accepts marker x from 151 to
            // 199.
            if (circle1.anchoredPosition.x + 50 > circleLine1.anchoredPosition.x)
            {
                if (circle1.anchoredPosition.x < circleLine1.anchoredPosition.x)
                {
                    circle1Complete = true;
                    pred += 1;//добавляем количество прошедших 1
                    soundOkBool = true;
                }
            }
        }
        if (iCircle == 1)//если круг 2
        {
            if (circle2.anchoredPosition.x + 50 > circleLine2.anchoredPosition.x)
            {
                if (circle2.anchoredPosition.x < circleLine2.anchoredPosition.x)
                {
                    circle2Complete = true;
                    pred += 1;//добавляем количество прошедших 2
                    soundOkBool = true;
                }
            }
        }
        if (iCircle == 2)//если круг 3
        {
            if (circle3.anchoredPosition.x + 50 > circleLine3.anchoredPosition.x)
            {
                if (circle3.anchoredPosition.x < circleLine3.anchoredPosition.x)
                {
                    circle3Complete = true;
                    pred += 1;//добавляем количество прошедших 3
                    soundOkBool = true;
                }
            }
        }
        // Only a hit can make the count 2, so the event fires once, on that press.
        if (pred == 2 && soundOkBool)//если 2 круга прошли
        {
            eventPredEnd.Invoke();//вызываем событие
        }

        // Advance to the next marker, then skip completed ones; three passes cover the worst case
        // of skipping two in a row.
        iCircle += 1;
        for (int i = 0; i < 3; i++)
        {
            if (iCircle == 0 && circle1Complete)
            {
                iCircle = 1;
            }
            if (iCircle == 1 && circle2Complete)
            {
                iCircle = 2;
            }
            if (iCircle == 2 && circle3Complete)
            {
                iCircle = 0;
            }
        }
        // Past the last marker, wrap to the first one not yet completed.
        if (iCircle > 2)
        {
            if (!circle1Complete)
            {
                iCircle = 0;
            }
            if (circle1Complete)
            {
                iCircle = 1;
                if (circle2Complete)
                {
                    iCircle = 2;
                }
            }

        }
        // All three hit ends the game without playing the ok/miss sound.
        if (circle1Complete && circle2Complete && circle3Complete)//если все круги прошли
        {
            End();
        }
        else
        {

            if (soundOkBool)
            {
                sdSystem.clip = soundOk;
            }
            else
            {
                sdSystem.clip = soundNone;
            }
            sdSystem.Play();
        }
    }
    /// <summary>
    /// Public so events can force the game to end; requires an IK_PivotHands on this object.
    /// </summary>
    public void End()
    {
        GetComponent<IK_PivotHands>().HandsActivation(false);//выключаем систему рук
        active = false;//делаем неактивно
        end.Invoke();//вызываем событие
        playerScript.AnimationFinish();//перезапускаем аниматор игрока
    }
}
