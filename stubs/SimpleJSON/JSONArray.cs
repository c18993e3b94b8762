// Stand-in for SimpleJSON's array node, written from what src/ calls.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonElement element) : base(element)
        {
        }

        public IEnumerator<JSONNode> GetEnumerator()
        {
            return Children.GetEnumerator();
        }
    }
}
