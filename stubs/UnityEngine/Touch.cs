// Stand-in for UnityEngine.Touch (one finger's state, set by StandIn.Host.SetTouches), written from what src/ calls.
namespace UnityEngine
{
    public struct Touch
    {
        public Touch(int fingerId, Vector2 position, TouchPhase phase, Vector2 deltaPosition = default)
        {
            this.fingerId = fingerId;
            this.position = position;
            this.phase = phase;
            this.deltaPosition = deltaPosition;
        }

        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }
}
