/*
 * Toggles the object's z rotation between 120 and 60 degrees on each left click, keeping its x and
 * y angles.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public int angle = 60;
    public int direction = 1;

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            Debug.Log(angle);
            // Starting from angle 60 and direction 1, the first click gives 120 and flips the
            // direction to -1, and the second click gives 60 again.
            angle += direction * 60;
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, angle);
            direction *= -1;
            Debug.Log(angle);
        }
    }
}
