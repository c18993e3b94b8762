/*
 * Plays a narration list in order, waiting delays[i] before clip i and the clip's length after it.
 * Then, if a reminder clip is set, it repeats that clip every timeoutDelay seconds whenever the
 * source is idle. ResetTimeout restarts that countdown and does nothing until the list has
 * finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class AudioPlaylist : MonoBehaviour {
    [HideInInspector] public AudioSource source;
    public AudioClip[] clips;
    public float[] delays;
    
    public AudioClip timeoutLoop;
    public float timeoutDelay = 10f;

    private int playlistIndex = 0;
    private bool canPlayTimeout = false;

    private Coroutine timeout;

	// Use this for initialization
	void Start () {
        source = GetComponent<AudioSource>();
        
        if(clips.Length > 0) {
            StartCoroutine(WaitAndPlayNextClip());
        }
	}

    public void Play(AudioClip clip) { 

        // Ignored while anything is playing, so an extra clip never cuts off narration.
        if(!source.isPlaying && clip != null) {

			source.clip = clip;
			source.Play();
		}

	}

    IEnumerator WaitAndPlayNextClip() {

        yield return new WaitForSeconds(delays[playlistIndex]);

		source.clip = clips[playlistIndex];
		source.Play();

		yield return new WaitForSeconds(clips[playlistIndex].length);

        playlistIndex++;

		if (playlistIndex < clips.Length) {
			StartCoroutine(WaitAndPlayNextClip());
		}
		else {
			if(timeoutLoop != null) {
                canPlayTimeout = true;
                ResetTimeout();
			}
		}

    }

    public void ResetTimeout() {
		if (timeout != null) {
			StopCoroutine(timeout);
		}
        if(canPlayTimeout) {
            timeout = StartCoroutine(WaitAndPlayTimeout());
        }
    }

    IEnumerator WaitAndPlayTimeout() {
        yield return new WaitForSeconds(timeoutDelay);

        if (!source.isPlaying) {
            source.clip = timeoutLoop;
            source.Play();
		}

        // Reschedules itself, so reminders keep coming until ResetTimeout stops the coroutine held
        // in timeout.
        timeout = StartCoroutine(WaitAndPlayTimeout());
    }

}
