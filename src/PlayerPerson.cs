/*
 * Plays footstep sounds for a character. foot() and footAnim() cast a ray down, read the
 * Triggers_FootTag on the surface hit, and play a random clip at a random pitch from the
 * footSounds entry whose nameTag matches, or from entry 0 for untagged surfaces. foot() also
 * requires animator movement and waits out a cooldown that FixedUpdate counts down.
 */
using UnityEngine;

public class PlayerPerson : MonoBehaviour
{
    public FootSounds[] footSounds;

    [System.Serializable]
    public class FootSounds
    {
        public string nameTag;

        [Range(0f, 1f)]
        public float volume;

        public AudioClip[] sounds;
    }

    private Animator animPerson;
    private AudioSource au;

    /// <summary>
    /// Cooldown in physics steps: foot() sets it to 10 after playing and only plays again once
    /// FixedUpdate has brought it back to zero.
    /// </summary>
    private int tm = 0;
    // Start is called before the first frame update
    void Start()
    {
        animPerson = GetComponent<Animator>();
        au = GetComponent<AudioSource>();
    }

    private void FixedUpdate()
    {
        if (tm > 0)
        {//При резком повторения одноко звука
            tm--;    
        }
    }

    public void foot()
    {
        RaycastHit hit;
        // Starting 0.1 above the origin lets a transform resting on the floor still hit it; on a
        // miss within 100 units hit.collider stays null and nothing plays.
        Physics.Raycast(transform.position + new Vector3(0, 0.1f, 0), -Vector3.up, out hit, 100.0f);
        if (hit.collider != null && tm==0)
        {
            // A step counts when either parameter is outside -0.1..0.1, e.g. Forward 0.05 with
            // Right -0.3 plays.
            if (animPerson.GetFloat("Forward") > 0.1f || animPerson.GetFloat("Forward") < -0.1f || animPerson.GetFloat("Right") > 0.1f || animPerson.GetFloat("Right") < -0.1f)
            {
                if (hit.collider.gameObject.GetComponent<Triggers_FootTag>() != null)
                {
                    for (int i = 0; i < footSounds.Length; i++)
                    {
                        // A tag matching no entry plays nothing; if several entries match, each
                        // sets and plays the clip and the last one is heard.
                        if (hit.collider.gameObject.GetComponent<Triggers_FootTag>().nameTagFoots == footSounds[i].nameTag)
                        {
                            au.clip = footSounds[i].sounds[Random.Range(0, footSounds[i].sounds.Length)];

                            au.pitch = Random.Range(0.9f, 1.1f);

                            au.volume = footSounds[i].volume;
                            au.Play();

                            tm = 10;
                        }
                    }
                }
                else
                {
                    // Untagged surfaces use the first entry, so footSounds must be non-empty.
                    au.clip = footSounds[0].sounds[Random.Range(0,footSounds[0].sounds.Length)];

                    au.pitch = Random.Range(0.9f,1.1f);

                    au.volume = footSounds[0].volume;

                    tm = 10;
                    au.Play();
                }
            }
        }
    }

    /// <summary>
    /// Same surface lookup as foot() but without the movement check or cooldown, so every call can
    /// play.
    /// </summary>
    public void footAnim()
    {
        RaycastHit hit;
        Physics.Raycast(transform.position + new Vector3(0, 0.1f, 0), -Vector3.up, out hit, 100.0f);
        if (hit.collider != null)
        {
            if (hit.collider.gameObject.GetComponent<Triggers_FootTag>() != null)
            {
                for (int i = 0; i < footSounds.Length; i++)
                {
                    if (hit.collider.gameObject.GetComponent<Triggers_FootTag>().nameTagFoots == footSounds[i].nameTag)
                    {
                        au.clip = footSounds[i].sounds[Random.Range(0, footSounds[i].sounds.Length)];

                        au.pitch = Random.Range(0.9f, 1.1f);

                        au.volume = footSounds[i].volume;
                        au.Play();
                    }
                }
            }
            else
            {
                au.clip = footSounds[0].sounds[Random.Range(0, footSounds[0].sounds.Length)];

                au.pitch = Random.Range(0.9f, 1.1f);

                au.volume = footSounds[0].volume;

               au.Play();
            }
        }
    }

    public void Evkey(int x)
    {
        // Finds the Player-tagged object on every call.
        GameObject.FindWithTag("Player").GetComponent<PlayerMove>().EvkeyVoke(x);
    }

}
