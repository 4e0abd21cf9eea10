/*
 * Language picker shown as a flag image. On each enable it builds one flag sprite per line of
 * Languages.txt, loading each from that language folder's flg.png, and shows the flag of
 * GlobalGame.Language. Horizontal input or the Right and Left calls step through the list with
 * wraparound, store the choice in GlobalGame.Language and the Language PlayerPref, and make every
 * Localization_UIText reload its text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class LanguageGame : MonoBehaviour
{
    Image flg;
    Sprite[] sprites;
    string[] languagesString;
    /// <summary>
    /// Set once a horizontal press has stepped the selection and cleared only when the axis reads
    /// exactly 0, so holding the stick moves just one step.
    /// </summary>
    bool KeyUp;
    int NumberSelect;
    void OnEnable()
    {
        flg = GetComponent<Image>();
        // Flags made on an earlier enable are released before new ones are made.
        for (int i = 0; sprites != null && i < sprites.Length; i++)
        {
            Destroy(sprites[i].texture);
            Destroy(sprites[i]);
        }
        sprites = new Sprite[File.ReadAllLines("Data/Languages/Languages.txt").Length];
        languagesString = File.ReadAllLines("Data/Languages/Languages.txt");
        for (int i = 0; i < sprites.Length; i++)
        {
            // LoadImage resizes the texture to the PNG's own dimensions, so the Rect below covers
            // the whole image.
            Texture2D tex = new Texture2D(20, 12);
            tex.LoadImage(File.ReadAllBytes("Data/Languages/" + languagesString[i] + "/flg.png"));
            sprites[i] = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            // If no line matches, NumberSelect keeps its previous value, which is 0 on the first
            // enable.
            if (GlobalGame.Language == languagesString[i])
            {
                NumberSelect = i;
            }
        }
        flg.sprite = sprites[NumberSelect];
    }
    private void Update()
    {
        if (!KeyUp)
        {
            if (Input.GetAxis("Horizontal") > 0)
            {
                KeyUp = true;
                Right();
            }
            if (Input.GetAxis("Horizontal") < 0)
            {
                KeyUp = true;
                Left();
            }
        }
        else
        {
            if(Input.GetAxis("Horizontal")==0)
            {
                KeyUp = false;
            }
        }
    }
    public void Right()
    {
        NumberSelect++;
        if (NumberSelect > languagesString.Length - 1)
        {
            NumberSelect = 0;
        }
        flg.sprite = sprites[NumberSelect];
        GlobalGame.Language = languagesString[NumberSelect];
        PlayerPrefs.SetString("Language", GlobalGame.Language);
        LanguageUpdate();
    }
    public void Left()
    {
        NumberSelect--;
        if (NumberSelect < 0)
        {
            NumberSelect = languagesString.Length - 1;
        }
        flg.sprite = sprites[NumberSelect];
        GlobalGame.Language = languagesString[NumberSelect];
        PlayerPrefs.SetString("Language", GlobalGame.Language);
        LanguageUpdate();
    }
    void LanguageUpdate()
    {
        Localization_UIText[] texts = FindObjectsOfType<Localization_UIText>();
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].ResetLanguage();
        }
    }
}
