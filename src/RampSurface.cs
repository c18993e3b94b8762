/*
 * Asset for one choosable surface: a name used to build voice-over clip names, a speed, a terrain
 * material and English and Spanish icons.
 */
using UnityEngine;

[CreateAssetMenu]
public class RampSurface : ScriptableObject
{
    public enum RampSurfaceSpeed { SLOW, MEDIUM, FAST }
    public string surfaceName;
    public RampSurfaceSpeed speed;
    public Ferr2DT_Material surfaceMaterial;
    public Sprite icon;
    public Sprite icon_es;
}
