// Stand-in for SimpleJSON's parser entry point; the parsing is System.Text.Json's, written from what src/ calls.
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            using (JsonDocument doc = JsonDocument.Parse(text))
            {
                return JSONNode.Wrap(doc.RootElement.Clone());
            }
        }
    }
}
