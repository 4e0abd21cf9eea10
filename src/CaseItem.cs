/*
 * Animates one icon card. On start it gets a random rotation and transparent images. Each frame it
 * then fades the dark backing in, fades the icon in once the backing is mostly opaque, and slides
 * toward (xx, 110). After DeleteCase both images fade out and the object destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaseItem : MonoBehaviour
{
    public Sprite iconSprite;
    public float xx;
    public GameObject Obj_iconimg;
    public GameObject Obj_meimg;
    public RectTransform rect;
    public bool del = false;

    private Image iconimg;
    private Image meimg;

    // Start is called before the first frame update
    void Start()
    {
        iconimg = Obj_iconimg.GetComponent<Image>();
        meimg = Obj_meimg.GetComponent<Image>();

        // The backing and the icon are turned by opposite random angles.
        float rnd = Random.Range(0f, 360f);

        Quaternion metchalast;
        metchalast = Quaternion.Euler(new Vector3(0.0f, 0.0f, rnd));
        Obj_meimg.transform.localRotation = metchalast;

        metchalast = Quaternion.Euler(new Vector3(0.0f, 0.0f, -rnd));
        Obj_iconimg.transform.localRotation = metchalast;

        iconimg.color = new Vector4(1f, 1f, 1f, 0f);
        meimg.color = new Vector4(0f, 0f, 0f, 0f);

        iconimg.sprite = iconSprite;
    }

    // Update is called once per frame
    void Update()
    {
        if (!del)
        {
            if (meimg.color.a < 1f)
            {
                meimg.color = new Vector4(0f, 0f, 0f, meimg.color.a + 0.08f);
            }

            if (iconimg.color.a < 1f)
            {
                // The icon starts fading in only after the backing passes 0.8 alpha, which at 0.08
                // per frame takes about ten frames.
                if (meimg.color.a > 0.8)
                {
                    iconimg.color = new Vector4(1f, 1f, 1f, iconimg.color.a + 0.07f);
                }
            }

            rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, new Vector2(xx, 110f), 0.1f);
        }

        if (del)
        {
            meimg.color = new Vector4(0f, 0f, 0f, meimg.color.a -0.1f);
            iconimg.color = new Vector4(1f, 1f, 1f, iconimg.color.a - 0.1f);
            // The object is destroyed only when both alphas reach 0 or less; each loses 0.1 per
            // frame.
            if(iconimg.color.a <= 0f)
            {
                if (meimg.color.a <= 0f)
                {
                    Destroy(gameObject);
                }
            }
        }
    }

    public void DeleteCase()
    {
        del = true;
    }
}
