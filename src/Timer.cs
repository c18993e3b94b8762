/*
 * A yieldable step over time: yield return Timer.Create(seconds, t => ...) calls the step once a
 * frame with t going from 0 to 1 on the game clock, last with 1, then the coroutine goes on.
 */
using System;
using System.Collections;
using UnityEngine;

public class Timer : IEnumerator {

	float duration;
	Action<float> step;
	float start = -1;

	public static Timer Create (float seconds, Action<float> step) {
		return new Timer { duration = seconds, step = step };
	}

	public object Current {
		get { return null; }
	}

	public bool MoveNext () {
		if (start < 0) {
			start = Time.time;
		}
		float t = duration > 0 ? Mathf.Clamp01((Time.time - start) / duration) : 1;
		step(t);
		return t < 1;
	}

	public void Reset () {
		start = -1;
	}
}
