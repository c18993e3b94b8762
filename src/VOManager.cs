/*
 * Plays named voice-over clips in order through the required AudioSource, picking English or
 * Spanish by the current language. PlayClip, AddClip and AddClipAndPlay queue clips. Play takes
 * the next one, and a coroutine waits out its delay and length, polls until the source stops, then
 * calls Play again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class VOManager : MonoBehaviour {

	[System.Serializable]
	public struct LocalizedClipSet {
		public string name;
		public AudioClip english;
		public AudioClip spanish;
		/// <summary>
		/// A maxPlays of 0 means no cap; playCount is only tracked in clipDict.
		/// </summary>
		public int maxPlays;
		[HideInInspector]
		public int playCount;
	}

	public LocalizedClipSet[] clipList;
	
	/// <summary>
	/// Holds struct copies keyed by name; Play writes play counts back here, never to clipList.
	/// </summary>
	Dictionary<string, LocalizedClipSet> clipDict = new Dictionary<string, LocalizedClipSet>();
	Queue<LocalizedClipSet> sequence = new Queue<LocalizedClipSet>();
	Queue<float> delays = new Queue<float>();
	string currentClip;
	float currentDelay;
	Coroutine sequenceCallback;

	bool _isPlaying = false;
	public bool isPlaying {
		get {
			return _isPlaying;
		}
	}
	public string currentClipName {
		get {
			if (isPlaying) {
				return currentClip;
			}
			else {
				return null;
			}
		}
	}

	AudioSource source;

	void Awake () {
		source = GetComponent<AudioSource>();

		for (int x = 0; x < clipList.Length; x++) {
			// A duplicate name makes Dictionary.Add throw.
			clipDict.Add(clipList[x].name, clipList[x]);
		}
	}

	public bool HasClip (string clipName) {
		return clipDict.ContainsKey(clipName);
	}

	public void PlayClip (string clipKey, float clipDelay = 0f, bool interrupt = true) {
		if (interrupt) {
			Stop ();
		}

		if (HasClip(clipKey)) {
			sequence.Enqueue(clipDict[clipKey]);
			delays.Enqueue(clipDelay);
		}
		else {
			return;
		}
		
		if (!source.isPlaying) {
			Play(); 
		}
	}

	public void PlayClipIfIdle (string clipKey) {
		if (sequence.Count <= 0 && !_isPlaying && HasClip(clipKey)) {
			if (clipDict[clipKey].maxPlays == 0 || clipDict[clipKey].playCount < clipDict[clipKey].maxPlays) {
				PlayClip(clipKey, 0, true);
			}
		}
	}

	/// <summary>
	/// Queues without starting playback; the clip plays when a running sequence reaches it or when
	/// Play is called.
	/// </summary>
	public void AddClip (string clipKey, float clipDelay = 0f) {
		
		if (HasClip(clipKey)) {
			sequence.Enqueue(clipDict[clipKey]);
			delays.Enqueue(clipDelay);
		}
		else {
			return;
		}
	}

	public void AddClipAndPlay (string clipKey) {
		
		if (HasClip(clipKey)) {
			sequence.Enqueue(clipDict[clipKey]);
			delays.Enqueue(0f);
		}
		else {
			return;
		}
		
		if (!source.isPlaying) {
			Play(); 
		}
	}

	public void PlaySequence (string[] clips, float[] delays, bool interrupt = true) {
	}

	public void Play () {

		if (sequence.Count <= 0) {
			Stop ();
			return;
		}

		_isPlaying = true;
		currentClip = sequence.Dequeue().name;
		currentDelay = delays.Dequeue();

		if (currentClip != null) {
			// A capped clip that has already played maxPlays times is skipped by recursing to the
			// next entry; an empty queue ends in Stop.
			if (clipDict[currentClip].maxPlays > 0) {
				if (clipDict[currentClip].playCount >= clipDict[currentClip].maxPlays) {
					Play ();
					return;
				}
			}
		}

		source.clip = LocalizationManager.Instance.Language == "en" ? clipDict[currentClip].english : clipDict[currentClip].spanish;

		if (source.clip == null) {
			Debug.LogError("Audio Clip is null");
			Play ();
			return;
		}

		// Read, increment and store back, because a struct read from the dictionary is a copy.
		LocalizedClipSet localized = clipDict[currentClip];
		localized.playCount++;
		clipDict[currentClip] = localized;

		source.PlayDelayed(currentDelay);
		sequenceCallback = StartCoroutine(SequenceCallback(currentDelay + source.clip.length));
	}

	public void Stop () {
		_isPlaying = false;
		sequence.Clear();
		delays.Clear();
		source.Stop ();
		
		if (sequenceCallback != null) {
			StopCoroutine(sequenceCallback);
		}
	}

	/// <summary>
	/// Waits for the delay plus the clip length, after which CheckForClipCompletion checks once per
	/// frame until the source has stopped.
	/// </summary>
	IEnumerator SequenceCallback (float waitTime) {
		yield return new WaitForSeconds(waitTime);
		StartCoroutine(CheckForClipCompletion());
	}

	IEnumerator CheckForClipCompletion () {
		if (!source.isPlaying) {
			Play ();
		}
		else {
			yield return 0;
			StartCoroutine(CheckForClipCompletion());
		}
	}
}
