/*
 * Runs a feeding minigame timed by FixedUpdate step counters: the boy offers a dish, points one by
 * one at a random order of ingredients, and the player must add exactly those ingredients in that
 * order before handing the dish back. StartSurvival enables the loop; FoodGets creates the dish in
 * the boy's hand, TakeFood gives it to the player and builds the order, the five ingredient
 * methods check each addition, and GiveEat starts eating. After 250 eating steps a mistake calls
 * DeadPlayer, which resets the order length to 2; otherwise the order grows by one, and reaching
 * five fires eventEnd. Flags such as getingFood, showNow, waitBoyNext and eating select which
 * phase FixedUpdate runs.
 */
using UnityEngine;
using UnityEngine.Events; 
using RootMotion.FinalIK;

public class HouseSimple_Survival : MonoBehaviour {

	public GameObject foodObject;

	public	UnityEvent	eventStart,
				eventDead,
				eventEnd;

	public  GameObject[]     activationStartObjects;

    public AudioSource AudioEat;

    public ParticleSystem eatParticles;

    private AudioSource soundAmbient;

	/// <summary>
	/// Phase flags read by FixedUpdate; BAD marks a wrong or missing ingredient in the current dish
	/// and is only acted on when eating ends.
	/// </summary>
	private	bool	active,waitBoyNext,showNow,getingFood,BAD,giveEat,eating;

	private	GameObject	triggerBoy,
				player,
				boy,
				cameraPlayer,
				food,
				donate_Feet,
				donate_Sores,
				donate_OpeningAct,
				donate_Thorns,
				donate_Entrails;

	/// <summary>
	/// Target for the ambient volume; it rises by 0.0001 every physics step while active, and
	/// GiveEat lowers it by 0.2, floored at 0.
	/// </summary>
	private	float	volumeAmbient;

	/// <summary>
	/// Lerp factors for the hand IK weight and the head target; they are reset to 0 at phase
	/// changes so each new look or reach eases in from rest.
	/// </summary>
	private	float	spdIK,
			spdHeadIK;

	private	Interface	mnit;
	private	LimbIK		leftHand;
	private	Transform	targetHead,
				targetShow,
				hndLeft;
	private	Animator	animBoy;

	/// <summary>
	/// timeShow counts down the steps left pointing at one ingredient; numberShow is the order
	/// length, starting at 2 and growing per successful dish, with 5 firing the ending and 10
	/// stopping FoodGets; inumberShowNow and iNumberDonate index the ingredient being shown and the
	/// one being added; numDead counts deaths.
	/// </summary>
	private	int		timeShow,
				numberShow,
				inumberShowNow,
				iNumberDonate,
				timeEating,
				numDead;

	/// <summary>
	/// Current order of ingredients; CreateOrder fills the first numberShow slots.
	/// </summary>
	private	GameObject[]	orderDonate = new GameObject[10];

	void	Start () {
		triggerBoy		= this.transform.Find("TriggerBoy").gameObject;
		boy			= this.transform.Find("Boy").gameObject;
		animBoy			= boy.GetComponent<Animator>();
		targetHead		= this.transform.Find("Target head").gameObject.transform;
		soundAmbient		= this.transform.Find("SoundAmbient").GetComponent<AudioSource>();

		player			= GameObject.FindWithTag("Player").gameObject;
		cameraPlayer		= GameObject.FindWithTag("MainCamera").gameObject;
		mnit			= GameObject.FindWithTag("Interface").gameObject.GetComponent<Interface>();
		leftHand		= boy.transform.Find("HandLeft").gameObject.GetComponent<LimbIK>();
		hndLeft			= boy.transform.Find("HandLeft").gameObject.transform;

		donate_Feet		= this.transform.Find("Feet Donate Anim/Feet Donate").gameObject;
		donate_Sores		= this.transform.Find("Sores Donate").gameObject;
		donate_OpeningAct	= this.transform.Find("Heater Donate").gameObject;
		donate_Thorns		= this.transform.Find("Thorn Donate").gameObject;
		donate_Entrails		= this.transform.Find("Entrails Donate").gameObject;

		getingFood		= true;
		numberShow		= 2;
		// Ingredients start non-interactive and hidden at zero scale; StartSurvival shows them and
		// FixedUpdate grows them while active.
		AllDonateActivation(false);

		donate_Feet.transform.localScale		= Vector3.zero;  donate_Feet.SetActive(false);
		donate_Sores.transform.localScale		= Vector3.zero;  donate_Sores.SetActive(false);
		donate_OpeningAct.transform.localScale		= Vector3.zero;  donate_OpeningAct.SetActive(false);
		donate_Thorns.transform.localScale		= Vector3.zero;  donate_Thorns.SetActive(false);
		donate_Entrails.transform.localScale		= Vector3.zero;  donate_Entrails.SetActive(false);
	}

	void	FixedUpdate () {

		if (active) {

			// The volume eases toward volumeAmbient, so both the slow rise and the drop from
			// GiveEat are heard gradually.
			soundAmbient.volume =  Mathf.Lerp( soundAmbient.volume , volumeAmbient , 0.05f ); 
			volumeAmbient = volumeAmbient + 0.0001f;

			if (eating) {
				// The eating sound fades in by 0.05 per step to about 0.5 and fades out the same
				// way.
				if (AudioEat.volume<0.5f) {AudioEat.volume=AudioEat.volume+0.05f;}
			} else {
				if (AudioEat.volume>0) {AudioEat.volume=AudioEat.volume-0.05f;}
			}
			
		}


		// Pointing phase: while timeShow counts down, the boy looks at targetShow and reaches
		// toward it, with the hand aim held within 1.5 units of a point 1 unit above the boy.
		if (timeShow>0) {
			spdIK = Mathf.Lerp( spdIK , 0.1f , 0.05f ); 
			timeShow = timeShow - 1;

			animBoy.SetBool("PointerRight",true);

			targetHead.position		= Vector3.Lerp( targetHead.position , targetShow.transform.position , spdHeadIK );
			hndLeft.position		= Vector3.Lerp( hndLeft.position , Vector3.MoveTowards(boy.transform.position + new Vector3(0,1.0f,0) , targetShow.position , 1.5f) , spdHeadIK );
			leftHand.solver.IKPositionWeight = Mathf.Lerp( leftHand.solver.IKPositionWeight , 1f , spdIK ); 
		}

		// The head-tracking ease factor creeps back toward 0.1 after each reset to 0.
		spdHeadIK = Mathf.Lerp( spdHeadIK , 0.1f , 0.005f ); 

		if (active){

			donate_Feet.transform.localScale		= Vector3.Lerp( donate_Feet.transform.localScale , new Vector3(0.1f,0.1f,0.1f) , 0.1f );
			donate_Sores.transform.localScale		= Vector3.Lerp( donate_Sores.transform.localScale , new Vector3(0.1f,0.1f,0.1f) , 0.1f );
			donate_OpeningAct.transform.localScale 		= Vector3.Lerp( donate_OpeningAct.transform.localScale , new Vector3(10f,10f,10f) , 0.1f );
			donate_Thorns.transform.localScale		= Vector3.Lerp( donate_Thorns.transform.localScale , new Vector3(10f,10f,10f) , 0.1f );
			donate_Entrails.transform.localScale		= Vector3.Lerp( donate_Entrails.transform.localScale , new Vector3(10f,10f,10f) , 0.1f );

			// Between showings the boy watches the camera and relaxes his hand; if the player is
			// within 0.5 of him with the cursor on his trigger, the whole order is shown again
			// from the start.
			if (waitBoyNext&&!showNow&&!eating) {
				if (Vector3.Distance(boy.transform.position , player.transform.position)<0.5f&&mnit.mouseCast==triggerBoy) {
					showNow = true;
					inumberShowNow = 0;
				}

				spdIK = Mathf.Lerp( spdIK , 0.1f , 0.05f ); 
				leftHand.solver.IKPositionWeight = Mathf.Lerp( leftHand.solver.IKPositionWeight , 0f , spdIK ); 
				targetHead.position		= Vector3.Lerp( targetHead.position , cameraPlayer.transform.position , spdHeadIK );
			}

			if (showNow) {
				// The next ingredient is shown only after the previous countdown ends; e.g. with
				// numberShow 3 this runs three times, then the block below ends the showing and
				// waits for food.
				if (timeShow==0&&inumberShowNow<numberShow) {
					ShowBoy( orderDonate[inumberShowNow].transform );
					inumberShowNow++;
					animBoy.SetBool("WaitFood",false);
				}
				if	(timeShow==0&&inumberShowNow==numberShow){
					showNow=false;
					waitBoyNext=true;
					animBoy.SetBool("PointerRight",false);
					if (triggerBoy!=null) {triggerBoy.SetActive(true);}
					animBoy.SetBool("WaitFood",true);
				}
			}

			// The boy offers the dish: it grows toward its held scale while his trigger is hidden.
			if (getingFood) {
				if (triggerBoy!=null) {triggerBoy.SetActive(false);}
				animBoy.SetBool("FoodGets",true);
				targetHead.position = Vector3.Lerp( targetHead.position , cameraPlayer.transform.position , spdHeadIK );

				if (food!=null) {
					food.transform.localScale = Vector3.Lerp( food.transform.localScale , new Vector3(0.001666668f,0.001666668f,0.001666668f) , 0.1f );
				}
			}

			if (eating) {

				spdIK = Mathf.Lerp( spdIK , 0.1f , 0.05f ); 
				leftHand.solver.IKPositionWeight = Mathf.Lerp( leftHand.solver.IKPositionWeight , 0f , spdIK );

				if (!eatParticles.isPlaying) {eatParticles.Play();}

				// Pins the dish in the boy's hand each step while it shrinks toward nothing.
				food.transform.localPosition = new Vector3(-0.00207f,0.00215f,-0.00168f);
				food.transform.eulerAngles = new Vector3(-17.488f,-97.881f,25.403f);
				food.transform.localScale = Vector3.Lerp( food.transform.localScale , Vector3.zero , 0.005f );

				timeEating = timeEating + 1;
				// After 250 physics steps of eating, BAD calls DeadPlayer; otherwise the dish is
				// destroyed, a new offer starts and the order grows by one.
				if (timeEating>=250) {
					eatParticles.Stop();

					// After more than one death, mistakes no longer kill.
					if (numDead>1) {BAD=false;}

					if (BAD) {
						DeadPlayer();
					} else {
						targetHead.position = Vector3.Lerp( targetHead.position , food.transform.position , spdHeadIK );

						if (food.transform.localScale.x<1) {
							Destroy(food);
							getingFood=true;
							numberShow=numberShow+1;
							animBoy.SetBool("Eats",false);
						}
						// Five ends the minigame; setting 10 stops FoodGets from making more
						// dishes and keeps this check from firing again.
						if (numberShow==5) {
							eventEnd.Invoke();
							animBoy.SetBool("Dead",true);
							numberShow=10;
						}
					}

					// Eating ends on this step whatever the outcome, so the result is decided once
					// per dish.
					eating=false;
					spdIK = 0;
					spdHeadIK=0;
				}
				// Guarded because the dish may have just been destroyed above.
				if (food!=null) {targetHead.position = Vector3.Lerp( targetHead.position , food.transform.position , 0.1f );}
			}

		} else {
			targetHead.position = Vector3.Lerp( targetHead.position , cameraPlayer.transform.position , spdHeadIK );
		}
	}

	void	ShowBoy (Transform _object) {
		// Pointing lasts 200 to 349 physics steps.
		timeShow = 200 + Random.Range(0,150);
		targetShow = _object;
		spdHeadIK = 0;spdIK=0;
	}

	public	void	StartSurvival () {
		active = true;
		eventStart.Invoke();
		for (int a=0; a<activationStartObjects.Length; a++) {
			activationStartObjects[a].SetActive(true);
		}
		donate_Feet.SetActive(true);
		donate_Sores.SetActive(true);
		donate_OpeningAct.SetActive(true);
		donate_Thorns.SetActive(true);
		donate_Entrails.SetActive(true);
	}

	void	DeadPlayer () {
		numDead=numDead+1;
		eventDead.Invoke();

		BAD=false;timeEating=0;spdHeadIK=0;spdIK=0;
		animBoy.SetBool("Eats",false);
		animBoy.SetBool("WaitFood",false);
		animBoy.SetBool("PointerRight",false);
		animBoy.SetBool("FoodGets",false);
		// Back to a two-ingredient order and a fresh offer of food.
		getingFood=true;numberShow=2;
		// Clears the longer order, so a slot past the new one can't match a stale ingredient.
		System.Array.Clear(orderDonate,0,orderDonate.Length);
		AllDonateActivation(false);
		if (food!=null) {Destroy(food);}
	}

	/// <summary>
	/// Only acts after an ingredient was added, since the ingredient methods set giveEat; a dish
	/// missing some of the order counts as a mistake.
	/// </summary>
	public	void	GiveEat () {
		if (giveEat) {
			// E.g. an order of 3 with only two ingredients added leaves iNumberDonate at 2, which
			// is below 3, so BAD is set.
			if (iNumberDonate<numberShow) {BAD=true;}
			AllDonateActivation(false);
			triggerBoy.SetActive(true);
			giveEat=false;
			spdHeadIK=0;
			animBoy.SetBool("Eats",true);
			animBoy.SetBool("WaitFood",false);
			timeEating=0;
			eating=true;
			showNow=false;timeShow=0;animBoy.SetBool("PointerRight",false);
			// Returns the dish to the boy's right hand, on the same bone path FoodGets uses.
			food.GetComponent<Interactive_ItemHand>().DropItem();
			food.transform.SetParent(boy.transform.Find("Boy/MainRoot/Hip/Spine/Chest/Arm.R/ArmUp.R/ArmDown.R/Hand.R").gameObject.transform);
			volumeAmbient -= 0.2f;if (volumeAmbient<0) {volumeAmbient=0;}
			spdIK = 0;
		}
	}

	void	CreateOrder () {
		// Each slot is drawn uniformly from the five ingredients and redrawn until it differs from
		// the previous slot, so repeats are allowed but never back to back; e.g. Feet, Thorns,
		// Feet can occur but Feet, Feet cannot.
		for (int a=0;a<numberShow;a++) {
			orderDonate[a] = null;
			while (orderDonate[a]==null) {
				int div = Random.Range(0,5);
				if (div==0) {orderDonate[a] = donate_Feet;}
				if (div==1) {orderDonate[a] = donate_Sores;}
				if (div==2) {orderDonate[a] = donate_OpeningAct;}
				if (div==3) {orderDonate[a] = donate_Thorns;}
				if (div==4) {orderDonate[a] = donate_Entrails;}
				if (a>0) {
					if (orderDonate[a-1]==orderDonate[a]) {orderDonate[a]=null;}
				}
			}
		}
		inumberShowNow=0;
	}

	/// <summary>
	/// Only the first call while the dish is on offer starts an order; iNumberDonate restarts at 0
	/// for the new dish.
	/// </summary>
	public	void	TakeFood () {
		if (getingFood) {
			triggerBoy.SetActive(false);
			getingFood=false;
			animBoy.SetBool("FoodGets",false);
			animBoy.SetBool("PointerRight",true);
			food.GetComponent<Interactive_ItemHand>().TakeItem();
			showNow=true;
			AllDonateActivation(true);
			iNumberDonate=0;
			CreateOrder();
		}
		spdIK = 0;
	}

	public	void	FoodGets () {
		if (numberShow!=10) {
			// The dish is parented to the boy's right hand at zero scale and grows in FixedUpdate
			// while getingFood is set; survEP gives it a link back to this component.
			food = Instantiate( foodObject );
			food.GetComponent<HouseSimple_ItFood>().survEP=this;
			food.transform.SetParent(boy.transform.Find("Boy/MainRoot/Hip/Spine/Chest/Arm.R/ArmUp.R/ArmDown.R/Hand.R").gameObject.transform);
			food.transform.localPosition = new Vector3(-0.00207f,0.00215f,-0.00168f);
			food.transform.eulerAngles = new Vector3(-17.488f,-97.881f,25.403f);
			food.transform.localScale = new Vector3(0,0,0);

			spdIK = 0;
		}
	}

	/// <summary>
	/// Adds one ingredient: every ingredient except this one becomes clickable again, the dish is
	/// upgraded, and a mismatch with the order slot at iNumberDonate sets BAD. Unlike the other
	/// four ingredient methods, it does not clear BAD after deaths; the check when eating ends does
	/// that.
	/// </summary>
	public	void	Entrails () {
		AllDonateActivation(true);
		food.GetComponent<HouseSimple_ItFood>().Upgrade("entrails");
		donate_Entrails.GetComponent<Interactive_ObjectInteractive>().active = false;
		// An index equal to numberShow reads a slot past the current order, which is null, so the
		// comparison marks a mistake.
		if (iNumberDonate<=numberShow) {
			if (orderDonate[iNumberDonate]!=donate_Entrails) {BAD=true;}
		} else 
		if (iNumberDonate>numberShow) {BAD=true;}
		iNumberDonate = iNumberDonate + 1;
		giveEat=true;
	}

	public	void	Thorns () {
		AllDonateActivation(true);
		food.GetComponent<HouseSimple_ItFood>().Upgrade("thorns");
		donate_Thorns.GetComponent<Interactive_ObjectInteractive>().active = false;
		if (iNumberDonate<=numberShow) {
			if (orderDonate[iNumberDonate]!=donate_Thorns) {BAD=true;}
		} else 
		if (iNumberDonate>numberShow) {BAD=true;}
		iNumberDonate = iNumberDonate + 1;
		giveEat=true;

		if (numDead>1) {BAD=false;}
	}

	public	void	OpeningAct () {
		AllDonateActivation(true);
		food.GetComponent<HouseSimple_ItFood>().Upgrade("openingact");
		donate_OpeningAct.GetComponent<Interactive_ObjectInteractive>().active = false;
		if (iNumberDonate<=numberShow) {
			if (orderDonate[iNumberDonate]!=donate_OpeningAct) {BAD=true;}
		} else 
		if (iNumberDonate>numberShow) {BAD=true;}
		iNumberDonate = iNumberDonate + 1;
		giveEat=true;

		if (numDead>1) {BAD=false;}
	}

	public	void	Sores () {
		AllDonateActivation(true);
		food.GetComponent<HouseSimple_ItFood>().Upgrade("sores");
		donate_Sores.GetComponent<Interactive_ObjectInteractive>().active = false;
		if (iNumberDonate<=numberShow) {
			if (orderDonate[iNumberDonate]!=donate_Sores) {BAD=true;}
		} else 
		if (iNumberDonate>numberShow) {BAD=true;}
		iNumberDonate = iNumberDonate + 1;
		giveEat=true;

		if (numDead>1) {BAD=false;}
	}

	public	void	Feet () {
		AllDonateActivation(true);
		food.GetComponent<HouseSimple_ItFood>().Upgrade("feet");
		donate_Feet.GetComponent<Interactive_ObjectInteractive>().active = false;
		if (iNumberDonate<=numberShow) {
			if (orderDonate[iNumberDonate]!=donate_Feet) {BAD=true;}
		} else 
		if (iNumberDonate>numberShow) {BAD=true;}
		iNumberDonate = iNumberDonate + 1;
		giveEat=true;

		if (numDead>1) {BAD=false;}
	}

	/// <summary>
	/// Sets interactivity of all five ingredients at once.
	/// </summary>
	void	AllDonateActivation (bool x) {
		donate_Entrails.GetComponent<Interactive_ObjectInteractive>().active = x;
		donate_Thorns.GetComponent<Interactive_ObjectInteractive>().active = x;
		donate_OpeningAct.GetComponent<Interactive_ObjectInteractive>().active = x;
		donate_Sores.GetComponent<Interactive_ObjectInteractive>().active = x;
		donate_Feet.GetComponent<Interactive_ObjectInteractive>().active = x;
	}

}
