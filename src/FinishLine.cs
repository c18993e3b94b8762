/*
 * Classifies where a collider rests against three zones and moves the finish line between preset x
 * positions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FinishLine : MonoBehaviour {

	public enum FinishZone {
		NONE,
		SHORT,
		FINISH,
		FAR
	}

	public Collider2D shortZone;
	public Collider2D finishZone;
	public Collider2D farZome;

	public float[] finishLinePositions;

	[HideInInspector]
	public int positionIndex;

	public Transform leftConstraint;
	public Transform rightConstraint;

	private FinishZone currentZone;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public FinishZone GetZoneOfObject(Collider2D objectCollider) {
		// When several zones touch, finish wins over short, and short wins over far.
		if (finishZone.IsTouching (objectCollider)) {
			currentZone = FinishZone.FINISH;
		} else if (shortZone.IsTouching (objectCollider)) {
			currentZone = FinishZone.SHORT;
		} else if (farZome.IsTouching (objectCollider)) {
			currentZone = FinishZone.FAR;
		} else {
			currentZone = FinishZone.NONE;
		}
		return currentZone;
	}

	/// <summary>
	/// Picks a new index unlike the current one; finishLinePositions needs at least two entries for
	/// the loop to end.
	/// </summary>
	public void SelectNewFinishPoint() {
		int x = positionIndex;
		while (x == positionIndex) {
			x = UnityEngine.Random.Range (0, finishLinePositions.Length);
		}
		positionIndex = x;
		// Only x moves; y is kept.
		transform.position = new Vector2 (finishLinePositions[positionIndex], transform.position.y);
	}
}
