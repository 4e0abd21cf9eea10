/*
 * Drives a coordinate machine: four readiness flags gate readyStartGenerate, GeneratorActivation
 * powers the machine and its buttons, and PlayMachinaCoordinate lets the player move two dials
 * until they match a random target. While the machine is powered, Update fades its second material
 * in and fills a progress ring by closeness to the target. Once the player's animation loop is
 * running, it also reads vertical and horizontal input to step yNow and xNow. Matching both
 * coordinates releases the player's hands, fires readyMachineCoordinate, ends the player animation
 * and removes the help overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class MehanMain : MonoBehaviour {

	private	bool		batary,fleer,seed,flower;
	public	Random_MaterialColorEmissionTime[]	buttonsMehan;
	private	bool		activeGenerate;
	private	bool		playerEditorCoordinate;
	private	bool		showInterface;
	public	UnityEvent	readyStartGenerate , readyMachineCoordinate;
	public	GameObject	machinaCoordinate , helpOnMachineCoordinate;

	/// <summary>
	/// xCreate and yCreate are the target and xNow and yNow the dial positions; Start draws each
	/// from 0 to 5, while input can move the dials from 0 to 6.
	/// </summary>
	private	int		xCreate,yCreate,xNow,yNow;

	private	PlayerMove	playerScript;
	private	Text		xText,yText;
	private	Image		imageProgress;

	private	RectTransform	mit;
	private	Transform	handCoordinateRight,
						handCoordinateLeft;

	private	GameObject	helpInterfaceCoordinate;

	private	AudioSource		auLeftSwitchCoordinta,
						auRightSwitchCoordinta;

	void	Start () {
		playerScript		= GameObject.FindWithTag("Player").GetComponent<PlayerMove>();
		xText				= machinaCoordinate.transform.Find("InterfaceCoordinate/X").GetComponent<Text>();
		yText				= machinaCoordinate.transform.Find("InterfaceCoordinate/Y").GetComponent<Text>();
		mit					= machinaCoordinate.transform.Find("InterfaceCoordinate/Mit").GetComponent<RectTransform>();
		imageProgress		= machinaCoordinate.transform.Find("InterfaceCoordinate/Circle/Circle Line").GetComponent<Image>();
		handCoordinateRight	= machinaCoordinate.transform.Find("RightRotate/Machina-HandRight").gameObject.transform;
		handCoordinateLeft	= machinaCoordinate.transform.Find("LeftRotate/Machina-HandLeft").gameObject.transform;
		auLeftSwitchCoordinta	= machinaCoordinate.transform.Find("LeftRotate/Machina-HandLeft").GetComponent<AudioSource>();
		auRightSwitchCoordinta	= machinaCoordinate.transform.Find("RightRotate/Machina-HandRight").GetComponent<AudioSource>();

		xCreate					= Random.Range(0,6);
		yCreate					= Random.Range(0,6);
		xNow					= Random.Range(0,6);
		yNow					= Random.Range(0,6);
		// Redraws the target until it differs from the dials on both axes, so neither dial starts
		// already matched.
		while (xNow==xCreate||yNow==yCreate) {
			xCreate				= Random.Range(0,6);
			yCreate				= Random.Range(0,6);
		}		

		// Each dial step moves a hand 0.0023 units around a centre at 3, and the marker 19.25 UI
		// units; e.g. xNow 5 puts the marker at x 25 + 2 × 19.25 = 63.5.
		handCoordinateRight.localPosition		= new Vector3(0,(xNow-3)*0.0023f,0);
		handCoordinateLeft.localPosition		= new Vector3(0,(yNow-3)*0.0023f,0);
		mit.anchoredPosition					= new Vector2(25+(xNow-3)*19.25f,(yNow-3)*19.25f);
	}

	void	Update () {

		if (activeGenerate) {
			machinaCoordinate.GetComponent<Renderer>().materials[1].color =  Color.Lerp( machinaCoordinate.GetComponent<Renderer>().materials[1].color , new Vector4(0.1f,0.65f,0.4f,1) , 0.1f ); 
			machinaCoordinate.transform.Find("InterfaceCoordinate").GetComponent<Animator>().SetBool("On",true);
			// The ring fills by closeness over a distance of 6; e.g. target (2,4) and dials (5,0)
			// are 5 apart, giving 1 − 5/6 ≈ 0.17, and a match gives 1.
			imageProgress.fillAmount = Mathf.Lerp( imageProgress.fillAmount , 1f - Vector2.Distance( new Vector2(xCreate,yCreate) , new Vector2(xNow,yNow) ) / 6  , 0.2f );
			// Input and the help overlay wait until the player's animation reaches its loop;
			// showInterface limits the overlay to one instance per editing session.
			if (playerEditorCoordinate&&playerScript.animationLoop) {
				if (!showInterface) {showInterfaceCoordinate();}
				// Pads one-digit values, e.g. 4 shows as X = 04.
				if (xNow<10) {
					xText.text = "X = 0"+xNow;
				} else {
					xText.text = "X = "+xNow;
				}
				if (yNow<10) {
					yText.text = "Y = 0"+yNow;
				} else {
					yText.text = "Y = "+yNow;
				}
				mit.anchoredPosition					= Vector2.Lerp( mit.anchoredPosition , new Vector2(25+(xNow-3)*19.25f,(yNow-3)*19.25f) , 0.1f );
				// menuFast suspends dial input, while the hands and marker still ease to their
				// positions.
				if (!playerScript.menuFast) {
					int		pastNumb= yNow;
					if (Input.GetButtonDown("Vertical")) {
						if (Input.GetAxis("Vertical")>0) {yNow = yNow + 1;} else {yNow = yNow - 1;}
						yNow = Mathf.Clamp(yNow,0,6);
						// The click sound plays only when the value changed, so pushing against 0
						// or 6 is silent.
						if (pastNumb!=yNow) {
							auLeftSwitchCoordinta.pitch = Random.Range(0.95f,1.05f);
							auLeftSwitchCoordinta.Play();
						}
					}
						pastNumb= xNow;
					if (Input.GetButtonDown("Horizontal")) {
						if (Input.GetAxis("Horizontal")>0) {xNow = xNow + 1;} else {xNow = xNow - 1;}
						xNow = Mathf.Clamp(xNow,0,6);
						if (pastNumb!=xNow) {
							auRightSwitchCoordinta.pitch = Random.Range(0.95f,1.05f);
							auRightSwitchCoordinta.Play();
						}
					}
				}

				handCoordinateRight.localPosition		= Vector3.Lerp( handCoordinateRight.localPosition , new Vector3(0,(xNow-3)*0.0023f,0) , 0.1f );
				handCoordinateLeft.localPosition		= Vector3.Lerp( handCoordinateLeft.localPosition , new Vector3(0,(yNow-3)*0.0023f,0) , 0.1f );
				// A match turns editing off, so this block fires once until
				// PlayMachinaCoordinate(true) is called again.
				if (xNow==xCreate&&yNow==yCreate) {
					machinaCoordinate.GetComponent<IK_PivotHands>().HandsActivation(false);
					readyMachineCoordinate.Invoke();
					playerScript.AnimationFinish();
					playerEditorCoordinate = false;
					showInterface=false;
					Destroy(helpInterfaceCoordinate);
				}
			}
		} else {
			machinaCoordinate.GetComponent<Renderer>().materials[1].color =  Color.Lerp( machinaCoordinate.GetComponent<Renderer>().materials[1].color , new Vector4(0,0,0,0) , 0.1f ); 
			machinaCoordinate.transform.Find("InterfaceCoordinate").GetComponent<Animator>().SetBool("On",false);
		}

	}

	/// <summary>
	/// Only turns editing on; false is ignored, and Update turns editing off on a match.
	/// </summary>
	public	void	PlayMachinaCoordinate (bool x) {
		if (x) {
			playerEditorCoordinate = true;
		}
	}

	void	showInterfaceCoordinate () {
		showInterface = true;
		helpInterfaceCoordinate = Instantiate(helpOnMachineCoordinate, GameObject.FindWithTag("Interface").gameObject.transform.Find("AddoneInterface").gameObject.transform );
	}

	public	void	BoolBatary () {
		batary=true;
		readyOrNo();
	}

	public	void	BoolFleer () {
		fleer=true;
		readyOrNo();
	}

	public	void	BoolSeed () {
		seed=true;
		readyOrNo();
	}

	public	void	BoolFlower () {
		flower=true;
		readyOrNo();
	}

	/// <summary>
	/// Every machine button is switched along with the generator.
	/// </summary>
	public	void	GeneratorActivation (bool x) {
		activeGenerate = x;
		for (int a=0; a<buttonsMehan.Length; a++) {
			buttonsMehan[a].Activation(x);
		}
	}

	/// <summary>
	/// Fires again whenever one of the four flag methods is called after all four are set.
	/// </summary>
	void	readyOrNo () {
		if (batary&&fleer&&seed&&flower) {
			readyStartGenerate.Invoke();
		}
	}

}
