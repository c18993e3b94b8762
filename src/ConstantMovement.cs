/*
 * Each physics step forces the Rigidbody2D's velocity to velocity on the axes flagged by x or y,
 * leaving the other axes to the simulation.
 */
using UnityEngine;

public class ConstantMovement : MonoBehaviour {
    
    public bool x;
    public bool y;

    public Vector2 velocity = Vector2.zero;

    Rigidbody2D body;

    // Use this for initialization
    void Start () {
        body = GetComponent<Rigidbody2D>();
    }
	
	// Update is called once per frame
	void FixedUpdate () {
        body.velocity = new Vector2(x ? velocity.x : body.velocity.x,
                                    y ? velocity.y : body.velocity.y);
	}
    
}
