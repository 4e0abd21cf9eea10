/*
 * Gates a crystal button behind four conditions, each reported by its own method in any order, and
 * enables interaction only once all four are set. The first press starts KolKrystall and fires
 * EventFirstClick; after EndPortalStart re-enables the button, the next press stops KolKrystall
 * and Portal and fires EventLastClick.
 */
using UnityEngine;
using UnityEngine.Events;

public class ButtonKrystall : MonoBehaviour {
	private	Interactive_ObjectInteractive myTarget;

	private	bool		_flower , _bataryes , _ju , _seed;

	public	Animator	KolKrystall,Portal;

	public	UnityEvent	EventLastClick , EventFirstClick;

	public	bool		lastClick;

	// Use this for initialization
	void Start () {
		myTarget = this.GetComponent<Interactive_ObjectInteractive>();
	}

	public	void	flower () {
		_flower=true;
		AllTest();
	}

	public	void	bataryes () {
		_bataryes=true;
		AllTest();
	}

	public	void	seed () {
		_seed=true;
		AllTest();
	}

	public	void	ju () {
		_ju=true;
		AllTest();
	}

	void	AllTest () {
		if (_ju&&_seed&&_bataryes&&_flower) {
			myTarget.Activation(true);
		}
	}

	public	void	GoKol()	{
		if (!lastClick) {
		GetComponent<Animator>().SetBool("On ",true);
		KolKrystall.SetBool("Play",true);
		myTarget.Activation(false);

		EventFirstClick.Invoke();
		} else {
		GetComponent<Animator>().SetBool("On ",true);
		KolKrystall.SetBool("Play",false);
		Portal.SetBool("Play",false);
		myTarget.Activation(false);

		EventLastClick.Invoke();
		}
	}

	public	void	PortalActivation () {
		Portal.SetBool("Play",true);
	}

	public	void	EndPortalStart () {
		// Switches GoKol to its closing branch.
		lastClick=true;
		myTarget.Activation(true);
	}

}
