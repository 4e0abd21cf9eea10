using UnityEngine;

/// <summary>
/// While active the material takes a random colour every timeMin..timeMax frames; off, it goes dark.
/// </summary>
public class Random_MaterialColorEmissionTime : MonoBehaviour
{
	public bool active;
	public int timeMin = 10;
	public int timeMax = 60;
	int tm;

	void Update()
	{
		if (active)
		{
			if (tm > 0) tm--;
			if (tm == 0)
			{
				tm = Random.Range(timeMin, timeMax);
				GetComponent<Renderer>().material.color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), 1);
			}
		}
	}

	public void Activation(bool x)
	{
		active = x;
		tm = 0;
		if (!x) GetComponent<Renderer>().material.color = Color.black;
	}
}
