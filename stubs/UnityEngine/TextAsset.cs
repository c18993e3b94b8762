// Stand-in for UnityEngine.TextAsset (a text file loaded by Resources.Load), written from what src/ calls.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal TextAsset(string text) { this.text = text; }

        public string text { get; }
        public override string ToString() => text;
    }
}
