/*
 * Fires enter and exit events once the Interface reports the mouse over this object for a
 * frame-count delay.
 */
using UnityEngine;
using UnityEngine.Events;

[AddComponentMenu("Functions/Trigger/Trigger Mouse Event")]
public class Triggers_MouseOnTime : MonoBehaviour
{
	public bool active = true;

	public UnityEvent eventEnterMouse;
	public UnityEvent eventExitMouse;

	public bool one = true;
	bool oneA;
	bool oneB;

	public int time;

	Interface mnit;
	bool exI;
	
	void Start()
	{
		mnit = GameObject.FindWithTag("Interface").gameObject.GetComponent<Interface>();
	}

	void Update()
	{
		if(active)
		{
			if(mnit.mouseCast == gameObject)
			{
				// time counts down in frames, not seconds, and is never reset, so the delay
				// happens only once.
				if(time > 0) time--;
				if(time <= 0)
				{
					if(one && !oneA) { oneA = true; eventEnterMouse.Invoke(); }
					if(!one) eventEnterMouse.Invoke();

					exI = true;
				}
			}
			// Without one, the exit event repeats every frame after the mouse leaves, since exI is
			// never cleared.
			if(exI && mnit.mouseCast != gameObject && time <= 0)
			{
				if(one && !oneB) { oneB = true; eventExitMouse.Invoke(); }
				if(!one) eventExitMouse.Invoke();
			}
		}
	}

	public void Activation(bool x)
	{
		active = x;
	}
}
