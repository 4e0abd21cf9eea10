using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A usable object: while active and under the crosshair it keeps the crosshair glow up and fires
/// eventUse on the use button.
/// </summary>
public class Interactive_ObjectInteractive : MonoBehaviour
{
	public bool active = true;
	public UnityEvent eventUse;

	Interface mnit;

	void Start()
	{
		mnit = GameObject.FindWithTag("Interface").GetComponent<Interface>();
	}

	void Update()
	{
		if (active && mnit.mouseCast == gameObject)
		{
			mnit.ActiveMit = 2;
			if (GetComponent<Interactive_ItemHand>() != null) mnit.ActiveHoldMit = 2;
			if (Input.GetButtonDown("Use")) eventUse.Invoke();
		}
	}

	public void Activation(bool x)
	{
		active = x;
	}
}
