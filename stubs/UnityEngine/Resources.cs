// Stand-in for UnityEngine.Resources (text assets from Resources/ beside the program), written from what src/ calls.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            // Only text loads, and other types give null; Unity also loads textures, prefabs and
            // the like.
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(full) };
        }
    }
}
