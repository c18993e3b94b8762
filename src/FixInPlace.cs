/*
 * Pins an object to the position captured at Start, in local or world space. Every frame until
 * allowMovement is set, it clears the Rigidbody2D velocity and snaps the object back; rotation is
 * left alone.
 */
using UnityEngine;

public class FixInPlace : MonoBehaviour {

    Rigidbody2D body;
    Vector3 initialPosition;

    public bool allowMovement;
    public bool useLocalPosition = false;

    // Use this for initialization
    void Start() {
        body = GetComponent<Rigidbody2D>();
        initialPosition = useLocalPosition ? transform.localPosition : transform.position;
    }

    // Update is called once per frame
    void Update() {

        if (allowMovement) {
            return;
        }

        if (body) {
            body.velocity = Vector2.zero;
        }

        if (useLocalPosition) {
            transform.localPosition = initialPosition;
        }
        else {
            transform.position = initialPosition;
        }
    }

    public void EnableMovement() {
        allowMovement = true;
    }

    public void DisableMovement() {
        allowMovement = false;
    }

    public void ResetInitialPosition() {
        // Recaptures the position in whichever space useLocalPosition names now, so change that
        // flag only alongside this call.
        initialPosition = useLocalPosition ? transform.localPosition : transform.position;
    }
}
