// Stand-in for UnityEngine.Shader (a named shader; nothing is compiled), written from what src/ calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            if (!found.TryGetValue(name, out Shader s) || s == null)
            {
                found[name] = s = new Shader { name = name };
            }
            return s;
        }
    }
}
