// Stand-in for UnityEngine.SceneManagement.SceneManager (scene loads run StandIn.Host.SceneBuilders), written from what src/ calls.
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly List<string> buildScenes = new List<string>();
        static Scene active = new Scene("", -1);
        static (string name, int index, AsyncOperation op, int frame)? pending;

        public static int sceneCountInBuildSettings => buildScenes.Count;
        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => Request(sceneName, null);
        public static void LoadScene(int sceneBuildIndex) => Request(sceneBuildIndex, null);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Request(sceneName, new AsyncOperation());

        static AsyncOperation Request(int index, AsyncOperation op)
        {
            if (index < 0 || index >= buildScenes.Count)
            {
                Debug.LogError("Cannot load scene: Invalid scene index (" + index + ").");
                return null;
            }
            pending = (buildScenes[index], index, op, Host.Frame);
            return op;
        }

        static AsyncOperation Request(string name, AsyncOperation op)
        {
            int index = buildScenes.FindIndex(n => n == name || n.EndsWith("/" + name));
            // A name that has a scene builder loads even when it is absent from the build list,
            // with index -1; Unity rejects any scene not in the build settings.
            if (index < 0 && !Host.SceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            pending = (index < 0 ? name : buildScenes[index], index, op, Host.Frame);
            return op;
        }

        internal static void RunPending()
        {
            if (pending == null) return;
            var p = pending.Value;
            if (p.op != null && p.frame >= Host.Frame) return;
            pending = null;
            foreach (var go in Host.AllObjects.Where(g => g.transform.parent is null && !g.keep)) Host.DestroyNow(go);
            active = new Scene(p.name, p.index);
            if (Host.SceneBuilders.TryGetValue(p.name, out var build)) build();
            if (p.op != null) p.op.isDone = true;
        }

        internal static void Reset()
        {
            buildScenes.Clear();
            active = new Scene("", -1);
            pending = null;
        }
    }
}
