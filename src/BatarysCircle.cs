/*
 * Tracks batteries placed into a rotating circle: each click consumes one mini battery from the
 * shared inventory and switches on the next battery object, and the fifth lights the circle,
 * starts it spinning and fires allBatary. ReadeEpisode5 switches to a separate mode in which one
 * click fires Episode5 once.
 */
using UnityEngine;
using UnityEngine.Events;

public class BatarysCircle : MonoBehaviour {
	public GameObject[] Bataryes;
	public GameObject resourceMiniBatary;
	public GameObject Lght;
	public AudioClip addBatarySound;
	public UnityEvent allBatary;
	public UnityEvent Episode5;
	public bool Episode5Active;

	/// <summary>
	/// Index of the next battery to show; reaching 5 ends placement, so Bataryes needs at least
	/// five entries.
	/// </summary>
	private	int		iBat;

	private	Interface	mnit;

	private	bool		axt;
	private	bool		turnCircle;
	private	bool		ep5end;

	private	AudioSource	au;
	private	Interactive_ObjectInteractive	myTarget;

	private	Quaternion	rot;
	private	float		rt;

	void	Start () {
		mnit = GameObject.FindWithTag("Interface").gameObject.GetComponent<Interface>();
		au = this.GetComponent<AudioSource>();
		myTarget = this.GetComponent<Interactive_ObjectInteractive>();
		// Random start angle about z, in whole degrees from 0 to 359; Update keeps counting from
		// it once spinning.
		rt = Random.Range(0,360);
		rot = Quaternion.Euler(new Vector3(-90,0,rt));
		this.transform.rotation = rot;
	}

	void	Update () {
		if (axt) {
			Lght.GetComponent<Light>().range = Mathf.Lerp(Lght.GetComponent<Light>().range , 0.5f , 0.05f );
		} else {
			Lght.GetComponent<Light>().range = Mathf.Lerp(Lght.GetComponent<Light>().range , 0 , 0.05f );
		}
		if (turnCircle) {
			rot = Quaternion.Euler(new Vector3(-90,0,rt));
			this.transform.rotation = rot;
			// Advances one degree per frame and wraps at 360, so spin speed follows frame rate.
			rt = rt+1;
			if (rt>=360) {rt=0;}
		}
	}

	public	void	ClickBatarysCircle () {

		if (!Episode5Active) {

		bool	act=false;
		for (int a=0;a<mnit.InventoryItems.Length;a++) {
			// act stops a second matching slot from being used, so one click places at most one
			// battery.
			if (mnit.InventoryItems[a]==resourceMiniBatary&&!act) {
				AudioSource.PlayClipAtPoint(addBatarySound,this.transform.position , 0.1f);
				act=true;
				mnit.RemoveItem(resourceMiniBatary);
				Bataryes[iBat].SetActive(true);
				iBat = iBat + 1;
				if (iBat == 5) {
					myTarget.Activation(false);
					Lght.SetActive(true);
					axt = true;
					turnCircle=true;
					au.Play();

					allBatary.Invoke();
				}
			}
		}

		if (!act) {
			mnit.infoText("Book 1",2);
		}

		}



		// ep5end makes this branch run only once.
		if (Episode5Active&&!ep5end) {
			AudioSource.PlayClipAtPoint(addBatarySound,this.transform.position , 0.1f);
			Episode5.Invoke();
			ep5end=true;
			mnit.RemoveItem(resourceMiniBatary);
			myTarget.Activation(false);
		}

	}

	public	void	ReadeEpisode5 () {
		Episode5Active = true;
		myTarget.Activation(true);
	}

	public	void	DestroyBaseEpisode () {
	Destroy(this.GetComponent<AudioSource>());
	Destroy(this.GetComponent<BoxCollider>());
	Destroy(myTarget);
	Destroy(this);
	}

	public	void	OnOffCircle (bool x) {
	turnCircle=x;
	if (!x) {
		au.Stop();
	} else {
		au.Play();
	}
	}

}
