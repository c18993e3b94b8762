// Stand-in for a GAF timeline sequence (a name and its first and last frame), written from what src/ calls.
using System;

namespace GAFInternal.Data
{
    [Serializable]
    public class GAFSequenceData
    {
        public string name;
        public uint startFrame;
        public uint endFrame;

        public GAFSequenceData(string name, uint startFrame, uint endFrame)
        {
            this.name = name;
            this.startFrame = startFrame;
            this.endFrame = endFrame;
        }
    }
}
