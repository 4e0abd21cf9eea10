using UnityEngine;

/// <summary>
/// Puts the player's hands on this machine's pivots, or takes them off.
/// </summary>
public class IK_PivotHands : MonoBehaviour
{
	public void HandsActivation(bool x)
	{
		GameObject.FindWithTag("Player").GetComponent<PlayerMove>().IKHandsPivotActivation(x);
	}
}
