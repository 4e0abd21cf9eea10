using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Starts a scripted player animation with the values set here; the player calls
/// AnimationEndCutScene when it is over.
/// </summary>
public class Animation_CutScene : MonoBehaviour
{
	public enum modeAnimationPlayer { animation, animationLoop, loop }

	public Vector3 position;
	public float rotate;
	public AnimationClip animationPlayer;
	public AnimationClip animationLoop;
	public modeAnimationPlayer mode;
	public bool fast;
	public bool ikOff;
	public UnityEvent[] events;
	public UnityEvent OnStart;
	public UnityEvent OnFinish;
	public UnityEvent OnLoop;
	[HideInInspector] public bool play;

	public void AnimationStart()
	{
		play = true;
		GameObject.FindWithTag("Player").GetComponent<PlayerMove>().animationStart(position, rotate, events, animationPlayer, OnStart, OnFinish, this, fast, mode, animationLoop, OnLoop, ikOff);
	}

	public void AnimationEndCutScene()
	{
		play = false;
	}
}
