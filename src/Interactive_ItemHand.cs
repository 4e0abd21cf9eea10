using UnityEngine;
using RootMotion.FinalIK;

/// <summary>
/// An object the player can hold: TakeItem hands it to the player's hold point with these values,
/// DropItem lets it go.
/// </summary>
public class Interactive_ItemHand : MonoBehaviour
{
	[Header("Hold")]
	public float distanceMin = 0.3f;
	public float distanceMax = 0.6f;
	public float upDistance = 1.5f;
	public Vector3 position = new Vector3(0, -0.2f, 0.5f);
	public bool drop = true;
	public bool rotation;
	public Vector3 rotationHold;
	public InteractionObject interactionObject;
	public bool handRight = true;
	public bool handLeft;
	[Header("Animation")]
	public Vector3 animationPosition;
	public Vector3 animationRotation;
	bool held;

	public void TakeItem()
	{
		PlayerMove player = GameObject.FindWithTag("Player").GetComponent<PlayerMove>();
		transform.SetParent(player.playerPerson.transform.Find("HoldItemSmooth"));
		transform.localPosition = Vector3.zero;
		player.holdTake(distanceMin, distanceMax, upDistance, position, gameObject, drop, rotation, rotationHold, interactionObject, this);
		held = true;
	}

	/// <summary>
	/// An item the player holds also ends the player's hold; held is cleared first, so holdDrop
	/// calling back here only lets the item go.
	/// </summary>
	public void DropItem()
	{
		transform.SetParent(null);
		if (held)
		{
			held = false;
			GameObject.FindWithTag("Player").GetComponent<PlayerMove>().holdDrop();
		}
	}
}
