/*
 * After ResetDrag has waited dragDelay seconds, each FixedUpdate subtracts rollingDrag from the
 * body's x velocity, never going below zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RollPhysicsObject : MonoBehaviour
{
    public float rollingDrag;
    public float dragDelay = 1.0f;
    public bool dragActive;

    Rigidbody2D body;

    // Start is called before the first frame update
    void Start()
    {
        body = GetComponent<Rigidbody2D>();
    }

    public void ResetDrag() {
        dragActive = false;
        StartCoroutine(WaitAndStartDrag());
    }

    IEnumerator WaitAndStartDrag() {
        yield return new WaitForSeconds(dragDelay);
        dragActive = true;
    }

    private void FixedUpdate()
    {

        if (dragActive) {
            // Example: an x velocity of 0.5 with rollingDrag 0.2 becomes 0.3, then 0.1, then 0; a
            // leftward velocity drops to 0 at once.
            body.velocity = new Vector2(Mathf.Max(body.velocity.x - rollingDrag, 0), body.velocity.y);
        }
    }
}
