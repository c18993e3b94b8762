// Stand-in for a GAF atlas region (custom regions of an asset), written from what src/ calls.
using System;

namespace GAFInternal.Data
{
    [Serializable]
    public class GAFAtlasElementData
    {
        public float scale = 1f;
    }
}
