/*
 * Slides a panel of unlockable item models in and out of view and shows the model matching the
 * main menu's selected case. Activation opens or closes the panel: opening enables the selectables
 * whose save files exist, stops the particles and shows the current item through ReChange.
 * FixedUpdate eases the panel toward x -25 while Active, or back toward x 0 otherwise, and turns
 * the item display off once the panel is nearly back. ReChange shows the selected item only if its
 * save file exists.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class MenuAddoneItems : MonoBehaviour
{
    public MenuMain mainMenu;
    public bool Active;
    public ParticleSystem[] UmfendParticles;
    public Image UmfendImage;
    public GameObject[] Items;
    public Selectable[] selc;
    public string[] ItemsFiles;
    public GameObject ItemsAddone;
    public GameObject lightItem;
    public Light lightItemB;
    public Text textItem;

    private bool OffItems;
    private int itemChange;
    private float yyrot;

    void FixedUpdate()
    {
        if (Active)
        {
            transform.position = Vector3.Lerp(transform.position, new Vector3(-25f, 1f, -15f), 0.1f);
            UmfendImage.color = Color.Lerp(UmfendImage.color, new Color(1, 1, 1, 0), 0.1f);
            // Spins the shown item half a degree per physics step. yyrot is kept so ReChange can
            // give a newly shown item the same angle.
            Items[itemChange].transform.rotation = Quaternion.Euler(0, yyrot, 0); yyrot += 0.5f;
            lightItemB.intensity = Mathf.Lerp(lightItemB.intensity, 0, 0.25f);
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, new Vector3(0f, 1f, -15f), 0.1f);
            UmfendImage.color = Color.Lerp(UmfendImage.color, new Color(1, 1, 1, 1), 0.1f);
            // x > -1 means the panel has almost reached 0; OffItems makes this deactivation happen
            // once per close.
            if(transform.position.x > -1 && OffItems) { OffItems = false; ItemsAddone.SetActive(false); }
            lightItemB.intensity = Mathf.Lerp(lightItemB.intensity, 1, 0.25f);
        }
    }

    public void Activation(bool x)
    {
        if (x)
        {
            for (int i = 0; i < Items.Length; i++)
            {
                // Items, selc and ItemsFiles are matched by index.
                if (File.Exists("Data/Save/" + ItemsFiles[i])) { selc[i].interactable = true; }
            }
            ItemsAddone.SetActive(true);
            // Set before ReChange, which shows nothing while the panel is inactive.
            Active = true;
            for(int i = 0; i< UmfendParticles.Length; i++)
            {
                UmfendParticles[i].Stop();
                ReChange();
            }
        }
        else
        {
            for (int i = 0; i < UmfendParticles.Length; i++) {
                UmfendParticles[i].Play();
            }
        }
        OffItems = true;
        Active = x;
    }
    public void ReChange()
    {
        if (Active && mainMenu.caseSelected < Items.Length) 
        {
            for (int i = 0; i < Items.Length; i++) { Items[i].SetActive(false); }
            itemChange = mainMenu.caseSelected;
            if (File.Exists("Data/Save/" + ItemsFiles[itemChange])) {
                Items[itemChange].SetActive(true);
                lightItem.SetActive(true);
                // Item names come from files numbered from 1, so index 0 reads Item1.txt; only its
                // first line is used.
                textItem.text = string.Empty + File.ReadAllLines("Data/Languages/" + GlobalGame.Language + "/Item" + (itemChange+1) + ".txt")[0];
                Items[itemChange].transform.rotation = Quaternion.Euler(0, yyrot, 0);
            } else { lightItem.SetActive(false); textItem.text = string.Empty; }
        }
    }
}
