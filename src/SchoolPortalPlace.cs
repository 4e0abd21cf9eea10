using UnityEngine;

/// <summary>
/// Fakes an endless corridor by shifting the player and extra segments by tp whenever the player
/// passes x = ±10.
/// </summary>
public class SchoolPortalPlace : MonoBehaviour
{
    public GameObject corridor;//безумно длинный коридор
    public Transform[] Addone;//добавочные коридоры
    public SpriteRenderer sprWhiteMain;//основной коридор


    [Header("---------------------")]


    public float tp;//порог телепортации
    Transform player;//трансформ игрока
    bool offTeleport;//ложь правда(чтоб выключить кошмар)
    //инстанцируем безунмо длинный коридор
    void Start()
    {
        player = GameObject.FindWithTag("Player").gameObject.transform;
        float x = -0.120915f;
        // Five copies each side at 12.0915 spacing (0.120915 * 100), e.g. x = -12.09, -24.18 ...
        // -60.46.
        for (int i = 1; i < 6; i++)
        {
            Instantiate(corridor, new Vector3(x * i * 100, 0, 0), corridor.transform.rotation, transform);
        }
        x = 0.120915f;
        for (int i = 1; i < 6; i++)
        {
            Instantiate(corridor, new Vector3(x * i * 100, 0, 0), corridor.transform.rotation, transform);
        }
    }
    void Update()
    {
        if (!offTeleport)//пока активна телепортация
        {

            // tp should exceed the ±10 bounds' span or the player lands past the opposite bound
            // and bounces every frame.
            if (player.position.x <= -10)//если игрок слишком слева
            {
                for (int i = 0; i < Addone.Length; i++)
                {
                    //перемещаем вправо все добавочные коридоры в порогах телепортации
                    Addone[i].position += Vector3.right * tp;
                }
                //делаем коридор белым 
                sprWhiteMain.color = new Vector4(1, 1, 1, 1);
                //перемещаем игрока в порогах телепортации
                player.transform.position += Vector3.right * tp;
            }
            if (player.position.x >= 10)//если игрок слишком справа
            {
                for (int i = 0; i < Addone.Length; i++)
                {
                    //перемещаем влево все добавочные коридоры в порогах телепортации
                    Addone[i].position -= Vector3.right * tp;
                }
                //делаем коридор белым 
                sprWhiteMain.color = new Vector4(1, 1, 1, 1);
                //перемещаем игрока в порогах телепортации
                player.transform.position -= Vector3.right * tp;
            }
        }
    }
    /// <summary>
    /// Eases the white flash back to transparent, 10% per physics step after a teleport sets alpha
    /// to 1.
    /// </summary>
    void FixedUpdate()
    {
        //делаем коридор прозрачным с Lerp
        sprWhiteMain.color = Color.Lerp(sprWhiteMain.color, new Vector4(1, 1, 1, 0), 0.1f);
    }
    //дублируем объекты внутрь коридора
    public void DubleObject(GameObject x)
    {
        float xx = -0.120915f;
        for (int i = 1; i < 6; i++)
        {
            GameObject obj = Instantiate(x, new Vector3(xx * i * 100, 0, 0), x.transform.rotation, transform);
            obj.transform.localScale = obj.transform.localScale / 100;
        }
        xx = 0.120915f;
        for (int i = 1; i < 6; i++)
        {
            GameObject obj = Instantiate(x, new Vector3(xx * i * 100, 0, 0), x.transform.rotation, transform);
            obj.transform.localScale = obj.transform.localScale / 100;
        }
    }
    /// <summary>
    /// Stops teleporting for good; nothing turns it back on.
    /// </summary>
    public void EndEpisode()
    {
        offTeleport = true;
    }
}
