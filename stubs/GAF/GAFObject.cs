// Stand-in for a GAF per-part object (a component on a clip's child with its own renderer), written from what src/ calls.
using UnityEngine;

namespace GAF.Objects
{
    public class GAFObject : MonoBehaviour
    {
    }
}
