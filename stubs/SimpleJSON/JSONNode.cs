// Stand-in for SimpleJSON's node (object, string, number, bool or null) wrapping a System.Text.Json element, written from what src/ calls.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        protected readonly JsonElement element;

        internal JSONNode(JsonElement element)
        {
            this.element = element;
        }

        internal static JSONNode Wrap(JsonElement e)
        {
            return e.ValueKind == JsonValueKind.Array ? new JSONArray(e) : new JSONNode(e);
        }

        /// <summary>
        /// A key missing from an object gives null here; SimpleJSON returns a lazy-creator node
        /// that only compares equal to null.
        /// </summary>
        public JSONNode this[string key]
        {
            get
            {
                JsonElement value;
                return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out value) ? Wrap(value) : null;
            }
        }

        /// <summary>
        /// An out-of-range index on an array likewise gives null here, not SimpleJSON's
        /// lazy-creator node.
        /// </summary>
        public JSONNode this[int index]
        {
            get
            {
                return element.ValueKind == JsonValueKind.Array && index >= 0 && index < Count ? Wrap(element[index]) : null;
            }
        }

        public int Count
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.Array: return element.GetArrayLength();
                    case JsonValueKind.Object: return element.EnumerateObject().Count();
                    default: return 0;
                }
            }
        }

        public IEnumerable<JSONNode> Children
        {
            get
            {
                if (element.ValueKind == JsonValueKind.Array)
                {
                    return element.EnumerateArray().Select(Wrap).ToList();
                }
                if (element.ValueKind == JsonValueKind.Object)
                {
                    return element.EnumerateObject().Select(p => Wrap(p.Value)).ToList();
                }
                return new List<JSONNode>();
            }
        }

        public JSONArray AsArray
        {
            get { return this as JSONArray; }
        }

        public string Value
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.String: return element.GetString();
                    case JsonValueKind.Number:
                    case JsonValueKind.True:
                    case JsonValueKind.False: return element.GetRawText();
                    default: return "";
                }
            }
        }

        public static implicit operator string(JSONNode node)
        {
            return node == null ? null : node.Value;
        }

        public override string ToString()
        {
            return element.GetRawText();
        }
    }
}
