/*
 * Despawns a crowded object. Every checkInterval seconds, its largest CircleCollider2D counts
 * overlapping colliders that pass contactFilter, and reaching maxOverlaps fires DespawnEvent and
 * collisionEvent before calling SimplePool.Despawn. The check loop starts on enable and stops on
 * disable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class OverlapDespawn : MonoBehaviour {

	public UnityEvent collisionEvent;
	DespawnEvent despawnEvent;

    public float checkInterval = 0.5f;
    public int maxOverlaps;

    CircleCollider2D overlapTestCollider;
    int numberOfOverlaps;
    public ContactFilter2D contactFilter;
    Collider2D[] overlapResults;

    Coroutine overlapCheckTimeout;

    void Awake () {
		despawnEvent = GetComponent<DespawnEvent>();
		// The buffer holds maxOverlaps entries, so the count cannot exceed it and the test is
		// effectively equality; with 0, every check despawns.
		overlapResults = new Collider2D[maxOverlaps];

		CircleCollider2D[] colliders = GetComponents<CircleCollider2D>();

		for (int x = 0; x < colliders.Length; x++) {
			if (overlapTestCollider == null || colliders[x].radius > overlapTestCollider.radius) {
				overlapTestCollider = colliders[x];
			}
		}

		if (overlapTestCollider == null) {
			Debug.LogWarning ("Could not find collider to use as test - disabling component");
			this.enabled = false;
		}
    }

    void OnEnable() {
        // Stopping any leftover loop first keeps re-enabling from running two loops at once.
        if (overlapCheckTimeout != null) {
            StopCoroutine(overlapCheckTimeout);
            overlapCheckTimeout = null;
        }
        overlapCheckTimeout = StartCoroutine(WaitAndCheckLimits());
    }

    void OnDisable() {
        if (overlapCheckTimeout != null) {
            StopCoroutine(overlapCheckTimeout);
            overlapCheckTimeout = null;
        }
    }

    IEnumerator WaitAndCheckLimits() {
        yield return new WaitForSeconds(checkInterval);
        // The next check is scheduled before this one runs, so if despawning disables the object,
        // OnDisable stops that new coroutine through overlapCheckTimeout.
        overlapCheckTimeout = StartCoroutine(WaitAndCheckLimits());
        CheckForOverlapLimit();
    }

    void CheckForOverlapLimit() {

        numberOfOverlaps = overlapTestCollider.OverlapCollider(contactFilter, overlapResults);

        if (numberOfOverlaps >= maxOverlaps) {
            DespawnSelf();
        }
    }

    void DespawnSelf() {

        if (despawnEvent != null) {
            despawnEvent.InvokeEvents();
        }
        collisionEvent.Invoke();
        SimplePool.Despawn(gameObject);
    }
}
