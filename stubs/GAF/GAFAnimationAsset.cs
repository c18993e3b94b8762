// Stand-in for GAF's animation asset: the sequences and custom atlas regions a clip plays from, written from what src/ calls.
using System.Collections.Generic;
using GAFInternal.Data;
using UnityEngine;

namespace GAF.Asset
{
    public class GAFAnimationAsset : ScriptableObject
    {
        public List<GAFSequenceData> sequences = new List<GAFSequenceData>();
        public List<GAFAtlasElementData> customRegions = new List<GAFAtlasElementData>();

        public GAFSequenceData getSequence(string name)
        {
            return sequences.Find(s => s.name == name);
        }

        public List<GAFAtlasElementData> getCustomRegions(float scale)
        {
            return customRegions.FindAll(r => r.scale == scale);
        }
    }
}
