/*
 * Plays or stops the particle systems together with the animator's "On" bool, and checks the
 * inventory of the Interface object found in Start. In episode 0 each OnOff call toggles this
 * state. Switching off deactivates myTarget and passes resourceKup and resourceKupWater to Reitem.
 * Episode4On switches everything on in episode 4, and a later OnOff then only switches off and
 * fires eventOff4.
 */
using UnityEngine;
using UnityEngine.Events;
public class CraneKitchen : MonoBehaviour {
	public ParticleSystem[] particles;
	public GameObject resourceKup;
	public GameObject resourceKupWater;
	bool active;
	Interface mnit;
	Animator anim;
	public Interactive_ObjectInteractive myTarget;
	int episode;
	public AudioSource au;
	[Header("Episode 4")]
	public UnityEvent eventOff4;

	// Use this for initialization
	void Start () {
		mnit = GameObject.FindWithTag("Interface").gameObject.GetComponent<Interface>();
		anim = GetComponent<Animator>();
	}
	
	public void OnOff () {
		// episode stays 0 until Episode4On sets it to 4, so these two branches are the only ones
		// that do anything.
		if (episode == 0)
		{
			active = !active;
			if (active)
			{
				for (int i = 0; i < particles.Length; i++)
				{
					particles[i].Play();
				}
				// f becomes true if any slot holds resourceKup, so infoText runs only when no slot
				// does.
				bool f = false;
				anim.SetBool("On", true);
				for (int i = 0; i < mnit.InventoryItems.Length; i++)
				{
					if (mnit.InventoryItems[i] == resourceKup)
					{
						if (!f)
						{
							f = true;
						}
					}

				}
				if (f == false)
				{
					mnit.infoText("Book 1", 9);
				}

			}

			if (!active)
			{
				anim.SetBool("On", false);
				for (int i = 0; i < particles.Length; i++)
				{
					particles[i].Stop();
				}
				for (int i = 0; i < mnit.InventoryItems.Length; i++)
				{
					if (mnit.InventoryItems[i] == resourceKup)
					{
						myTarget.Activation(false);
						mnit.Reitem(resourceKup, resourceKupWater);
					}
				}


			}
		}
		// This branch does not read or change active, so every call in episode 4 switches off and
		// never switches on.
		if (episode == 4)
		{
			anim.SetBool("On", false);
			for (int i = 0; i < particles.Length; i++)
			{
				particles[i].Stop();
			}
			myTarget.Activation(false);
			eventOff4.Invoke();
		}
	}
	public void AudioPlay()
	{
		au.Play();
	}

	public void AudioStop()
	{
		au.Stop();
	}
    public void Episode4On()
    {
		myTarget.Activation(true);
		episode = 4;
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].Play();
		}
		anim.SetBool("On", true);
	}

}
