// Stand-in for Ferr2D's terrain material asset, written from what src/ calls.
using UnityEngine;

public class Ferr2DT_Material : ScriptableObject
{
}
