/*
 * Plays one clip chosen at random from clipList, on demand or on Awake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (AudioSource))]
public class PlayRandomSound : MonoBehaviour {

	AudioSource source;

	public AudioClip[] clipList;

	public bool playOnAwake;

	void Awake() {
		source = GetComponent<AudioSource> ();
		if (playOnAwake) {
			Play();
		}
	}

	public void Play() {
		// Random.Range excludes the int upper bound, so every clip can be picked; clipList must
		// not be empty.
		source.clip = clipList [UnityEngine.Random.Range (0, clipList.Length)];
		source.Play ();
	}
}
