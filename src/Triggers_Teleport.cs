/*
 * Moves the target object, by default the Player-tagged one, to a fixed world position when it
 * enters this trigger, optionally setting its rotation from Euler angles.
 */
using UnityEngine;

[AddComponentMenu("Functions/Trigger/Trigger Teleport")]
public class Triggers_Teleport : MonoBehaviour
{
	public Vector3 positionTeleport;
	[Space(5)]
	public bool useRotation;
	public Vector3 rotation;
	[Space(15)]
	public GameObject _object;

	void Start()
	{
		if(_object == null) _object = GameObject.FindWithTag("Player").gameObject;
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject == _object)
		{
			_object.transform.position = positionTeleport;

			if(useRotation)
			{
				_object.transform.rotation = Quaternion.Euler(rotation);
			}
		}
	}

	void OnDrawGizmosSelected()
	{
		// The editor gizmo marks the destination with a flat pad and a 1.5-unit upward line.
		Gizmos.color = new Color(0.3F, 0.5F, 1, 0.9F);
		Gizmos.DrawCube(positionTeleport + new Vector3(0, 0.01F, 0), new Vector3(0.3f, 0.025f, 0.3f));
		Gizmos.DrawLine(positionTeleport, positionTeleport + Vector3.up * 1.5F);
	}
}
