/*
 * Makes this object's music glitch at random. After a 100-frame delay, each frame has a 1 in 650
 * chance to start a glitch of 20 to 49 frames, during which the Glitch effect is on, pitch is held
 * near mainPitch and playback jumps back to where the glitch began every 4 to 7 frames. When it
 * ends, pitch returns to mainPitch, or with about one-third odds to its negative.
 */
using UnityEngine;
using Colorful;

public class MusicGlitch : MonoBehaviour
{
    public Glitch glitchComponent;
    AudioSource au;
    int tmglotch;
    int tmre;
    int stmre;
    int firstTim;
    public float mainPitch = 0.8f;
    float pt;
    float tm;
    void Start()
    {
        au = GetComponent<AudioSource>();
        firstTim = 100;
    }
    void Update()
    {
        au.volume = Mathf.Lerp(au.volume, 0.8f, 0.01f);
        if (firstTim > 0)
        {
            firstTim--;
        }
        if (firstTim == 0)
        {
            int mi = Random.Range(0, 650);
            if (mi == 0)
            {
                stReRand();
            }

            if (tmglotch > 0)
            {
                au.pitch = pt;

                tmre--;
                if (tmre <= 0)
                {
                    tmre = stmre;
                    au.time = tm;
                }


                tmglotch--;
                if (tmglotch == 0)
                {
                    glitchComponent.enabled = false;
                    int mi1 = Random.Range(0, 6000);
                    if (mi1 > 4000)
                    {
                        au.pitch = -mainPitch;
                    }
                    if (mi1 <= 4000)
                    {
                        au.pitch = mainPitch;
                    }
                }
            }
        }
    }
    void stReRand()
    {
        tmglotch = Random.Range(20, 50);
        glitchComponent.enabled = true;
        stmre = Random.Range(4, 8);
        pt = Random.Range(mainPitch - 0.1f, mainPitch + 0.1f);
        tm = au.time;
    }
}
