/*
 * Open fires the animator's "OpenClosed" trigger and plays the attached sound.
 */
using UnityEngine;

public class Handwood : MonoBehaviour
{
	Animator anim;
	AudioSource au;
	public void Start()
	{
		anim = GetComponent<Animator>();
		au = GetComponent<AudioSource>();
	}

	public void Open()
	{
		anim.SetTrigger("OpenClosed");
		au.Play();
	}
}
