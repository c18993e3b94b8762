// Stand-in for Water2DTool's platformer character: moves its 2D body, written from what src/ calls.
using UnityEngine;

namespace Water2DTool
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class PlatformerCharacter2D : MonoBehaviour
    {
        public float maxSpeed = 10f;
        public float jumpSpeed = 8f;

        Rigidbody2D body;

        void Awake()
        {
            body = GetComponent<Rigidbody2D>();
        }

        public void Move(float move, bool crouch, bool jump)
        {
            Vector2 v = body.velocity;
            v.x = move * maxSpeed;
            if (jump && Mathf.Abs(v.y) < 0.01f)
            {
                v.y += jumpSpeed;
            }
            body.velocity = v;
        }
    }
}
