// Stand-in for Ferr2D's path terrain component (the terrain material it is drawn with), written from what src/ calls.
using UnityEngine;

namespace Ferr
{
    public class Ferr2DT_PathTerrain : MonoBehaviour
    {
        [SerializeField]
        Ferr2DT_Material terrainMaterial;

        public Ferr2DT_Material TerrainMaterial
        {
            get { return terrainMaterial; }
            set { terrainMaterial = value; }
        }
    }
}
