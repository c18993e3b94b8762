// Stand-in for UnityEngine.Application (data folder, URLs, level loading), written from what src/ calls.
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;

        /// <summary>
        /// Gives a fresh temporary folder for each run, unlike Unity's fixed per-application
        /// folder.
        /// </summary>
        public static string persistentDataPath
        {
            get => dataPath ??= Directory.CreateTempSubdirectory("standin-").FullName;
            internal set => dataPath = value;
        }
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            StandIn.Host.OpenedURLs.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
    }
}
