/*
 * Relays a step call to the PlayerPerson component on the same GameObject, which chooses and plays
 * the sound.
 */
using UnityEngine;

public class PlayerPersonBody : MonoBehaviour
{
    public AudioClip[] StepStone;
    public AudioClip[] StepWood;
    public AudioClip[] StepGrass;
    public AudioClip[] StepWater;
    public AudioClip[] StepBeton;

    public void StepFoot()
    {
        GetComponent<PlayerPerson>().foot();
    }
}
