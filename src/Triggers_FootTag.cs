using UnityEngine;

[AddComponentMenu("Functions/Trigger/Trigger Foot Tag")]
public class Triggers_FootTag : MonoBehaviour
{
	// Ground type, matched against PlayerPerson.footSounds[].nameTag
	public string nameTagFoots;
}
