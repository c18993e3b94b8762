/*
 * Turns its object 5 degrees about Z on every 2D collision, with the direction chosen from the
 * signs of the relative velocity and the quadrant the other body is in. A mouse click mirrors the
 * object on X.
 */
using UnityEngine;

public class DynamicObjects : MonoBehaviour {

    void OnCollisionEnter2D(Collision2D col)
    {
        rotateWheel(col);
    }

    void rotateWheel(Collision2D col)
    {
        float velocityX = col.relativeVelocity.x;
        float velocityY = col.relativeVelocity.y;
        float collisionX = col.transform.position.x;
        float collisionY = col.transform.position.y;
        float rotation;

        // For example, velocity (+,+) with the other body up and to the left gives -5; any zero
        // component falls through to +5.
        if ((velocityX > 0 && velocityY > 0 && collisionX < transform.position.x && collisionY > transform.position.y)
        || (velocityX > 0 && velocityY < 0 && collisionX > transform.position.x && collisionY > transform.position.y)
        || (velocityX < 0 && velocityY < 0 && collisionX > transform.position.x && collisionY < transform.position.y)
        || (velocityX < 0 && velocityY > 0 && collisionX < transform.position.x && collisionY < transform.position.y))
        {
            rotation = -5;
        }
        else
        {
            rotation = 5;
        }
        transform.Rotate(0, 0, rotation);
    }

    void OnMouseDown() {
        Vector3 tempScale = transform.localScale;
        tempScale.x *= -1;
        transform.localScale = tempScale;
    }
}
