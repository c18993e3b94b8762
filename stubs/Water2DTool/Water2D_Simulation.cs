// Stand-in for Water2DTool's water simulation (the water line's world position), written from what src/ calls.
using UnityEngine;

namespace Water2DTool
{
    public class Water2D_Simulation : MonoBehaviour
    {
        public Vector3 waterLineCurrentGlobalPos;
    }
}
