/*
 * Drives a radio button and its audio source. clickButton toggles playback until OtherSound takes
 * over with a fixed clip; clickButton is then ignored. ClickOtherSound or OffCrash sets end, after
 * which toggling only animates the button and pauses the audio.
 */
using UnityEngine;

public class Radio : MonoBehaviour
{
    public GameObject button;
    public AudioClip sdHorror;
    public AudioSource au;
    public GameObject TextWall;
    bool active;
    bool others;
    bool end;
    public void clickButton()
    {
        if (!others)
        {
            active = !active;
            button.GetComponent<Animator>().SetBool("On", active);
            button.GetComponent<AudioSource>().Play();
            if (active & !end)
            {
                au.Play();
            }
            else
            {
                au.Pause();
            }
        }
    }
    public void OtherSound()
    {
        au.enabled = true;
        others = true;
        button.GetComponent<Animator>().SetBool("On", true);
        au.clip = sdHorror;
        au.Play();
    }
    public void ClickOtherSound()
    {
        if (others)
        {
            au.Pause();
            button.GetComponent<AudioSource>().Play();
            button.GetComponent<Animator>().SetBool("On", false);
            end = true;
            others = false;
            if (TextWall!=null)
            {
                TextWall.SetActive(true);
            }
        }
    }
    public void OffCrash()
    {
        au.Pause();
        end = true;
    }
}
