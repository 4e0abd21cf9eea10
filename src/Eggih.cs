/*
 * Makes a creature flee and babble near the player while its head keeps pulsing in size. Start
 * finds the object tagged Player and picks a random head scale, pulse phase and heading. Each
 * FixedUpdate inside DistancePlayer, it plays a random mouth clip if none is playing, pushes the
 * body forward with a random sideways nudge, and aims rot away from the player. Every step then
 * turns smoothly toward rot and moves the head scale toward _ScaleMax or _ScaleMin, depending on
 * q.
 */
using UnityEngine;

public class Eggih : MonoBehaviour {
	public AudioClip[] SoundMouth;
	public float _ScaleMin;
	public float _ScaleMax;
	public float SpeedScale;
	public Transform head;
	AudioSource au;
	private Transform player;
	Rigidbody rg;
	Vector3 relativePos;
	/// <summary>
	/// Target heading. It is kept between steps, so the creature keeps turning toward the last flee
	/// direction after the player leaves range.
	/// </summary>
	Quaternion rot = Quaternion.identity;
	public float DistancePlayer=1.5f;
	int rndturn;
	void Start () {
		au = GetComponent<AudioSource>();
		player = GameObject.FindWithTag("Player").transform;
		rg = GetComponent<Rigidbody>();
		float Scl = Random.Range(_ScaleMin, _ScaleMax);
		// A random start of 0.5 or more flips q on the first step, which varies the pulse phase
		// between creatures.
		qSpd = Random.Range(0.0f, 1f);
		head.localScale = new Vector3(Scl, Scl, Scl);
		rot.eulerAngles = new Vector3(0, Random.Range(0f, 360f), rot.eulerAngles.z);
		transform.rotation = rot;
	}
	/// <summary>
	/// false grows the head toward _ScaleMax and true shrinks it toward _ScaleMin.
	/// </summary>
	bool q;
	float qSpd;
	void FixedUpdate () {
		if (Vector3.Distance(transform.position, player.transform.position) < DistancePlayer) {
			if (!au.isPlaying)
			{
				au.clip = SoundMouth[Random.Range(0, SoundMouth.Length)];
				au.pitch = Random.Range(0.8f, 3f);
				au.volume= Random.Range(0.3f, 0.8f);
				au.Play();
			}

			rg.AddForce(transform.forward*15);
			// Values run 0 to 4999, so 1501 of them push right, 1500 push left and the middle 1999
			// add no turn: about 30%, 30% and 40%.
			rndturn = Random.Range(0, 5000);
			if (rndturn <= 1500) rg.AddForce(transform.right * 20);
			if (rndturn >= 3500) rg.AddForce(transform.right * -20);
			relativePos = player.position - transform.position;
			relativePos.y = transform.position.y;
			// Negating the offset points rot away from the player.
			rot = Quaternion.LookRotation(-relativePos);
		}
		// Pitch is zeroed so only yaw and roll are kept.
		rot.eulerAngles = new Vector3(0, rot.eulerAngles.y, rot.eulerAngles.z);
		transform.rotation = Quaternion.Slerp(transform.rotation, rot, 0.1f);
		if (!q)
			{
				head.localScale = Vector3.Lerp(head.localScale, new Vector3(_ScaleMax, _ScaleMax, _ScaleMax), qSpd);
				// From 0, qSpd is 1 minus 0.975 to the power n, which first reaches 0.5 at n = 28
				// (0.975^28 ≈ 0.492), so each grow or shrink phase lasts about 28 physics steps.
				qSpd = Mathf.Lerp(qSpd, 1, 0.025f);
				if (qSpd>=0.5f)
				{
					q=true;
					qSpd=0;
				}
			}

		if (q)
			{
				head.localScale = Vector3.Lerp(head.localScale, new Vector3(_ScaleMin, _ScaleMin, _ScaleMin), qSpd);
				qSpd = Mathf.Lerp(qSpd, 1, 0.025f);
				if (qSpd >= 0.5f)
				{
					q = false;
					qSpd = 0;
				}
			}
	}
}
