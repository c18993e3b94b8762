// The host's part (what Unity's player does for the user): reset the world, step frames, feed input, screen and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UObject = UnityEngine.Object;

namespace StandIn
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<UObject> pendingDestroys = new List<UObject>();
        static float fixedAccumulator;

        public static float FrameTime { get; set; } = 1f / 60f;
        public static bool Echo { get; set; }
        public static string DeviceModel { get; set; } = "StandIn Device";
        public static Dictionary<string, Action> SceneBuilders { get; } = new Dictionary<string, Action>();
        public static List<string> OpenedURLs { get; } = new List<string>();
        public static List<string> PlayedMovies { get; } = new List<string>();
        public static List<string> Log { get; } = new List<string>();
        public static List<Exception> Exceptions { get; } = new List<Exception>();

        internal static int Frame;
        internal static bool InFrame, InEndOfFrame;
        internal static IEnumerable<GameObject> AllObjects => objects.ToArray();

        public static Vector3 MousePosition { get => Input.mouse; set => Input.mouse = value; }
        public static void SetMouseButton(int button, bool down) => Input.Set(Input.buttons, Input.buttonsDown, Input.buttonsUp, button, down);
        public static void SetKey(KeyCode key, bool down) => Input.Set(Input.keys, Input.keysDown, Input.keysUp, key, down);
        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;
        public static void SetTouches(params Touch[] touches) { Input.touchList.Clear(); Input.touchList.AddRange(touches); }
        public static void SetScreen(int width, int height, float dpi) { Screen.width = width; Screen.height = height; Screen.dpi = dpi; }
        public static void SetScenes(params string[] names) { SceneManager.buildScenes.Clear(); SceneManager.buildScenes.AddRange(names); }

        public static void Reset(string dataFolder = null)
        {
            for (int round = 0; round < 5 && objects.Count > 0; round++)
                foreach (var go in objects.Where(g => g.transform.parent is null).ToArray()) DestroyNow(go);
            foreach (var go in objects) { go.lcDestroyed = true; go.components.ForEach(c => c.lcDestroyed = true); }
            objects.Clear();
            pendingDestroys.Clear();
            Coroutines.Clear();
            Frame = 0;
            fixedAccumulator = 0f;
            FrameTime = 1f / 60f;
            Time.Reset();
            Input.Reset();
            SetScreen(1024, 768, 160f);
            SceneManager.Reset();
            SceneBuilders.Clear();
            OpenedURLs.Clear();
            PlayedMovies.Clear();
            Log.Clear();
            Exceptions.Clear();
            DeviceModel = "StandIn Device";
            Application.targetFrameRate = -1;
            // Random restarts from seed 0 on each reset, so runs repeat; Unity seeds it from a
            // varying value at startup.
            UnityEngine.Random.InitState(0);
            DG.Tweening.DOTween.Clear(true);
            // Without a folder argument, each reset points persistent data at a new temp
            // directory, so saved files do not carry over; Unity keeps one per-application path
            // across runs.
            Application.persistentDataPath = dataFolder ?? Directory.CreateTempSubdirectory("standin-").FullName;
            Directory.CreateDirectory(Application.persistentDataPath);
            PlayerPrefs.Reset();
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) StepOne();
        }

        public static void Advance(float seconds)
        {
            float end = Time.unscaledTime + seconds - 1e-5f;
            while (Time.unscaledTime < end) StepOne();
        }

        static void StepOne()
        {
            Frame++;
            InFrame = true;
            try
            {
                // A frame always lasts exactly FrameTime here, while Unity measures each frame's
                // real elapsed time.
                Time.frameDelta = FrameTime;
                Time.unscaledTime += FrameTime;
                Time.time += FrameTime;
                RunStarts();
                fixedAccumulator += Time.deltaTime;
                // Every owed fixed step is run with no upper limit; Unity caps how much time one
                // frame may catch up through Time.maximumDeltaTime.
                while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0f)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.inFixed = true;
                    Broadcast("FixedUpdate");
                    Physics2D.Simulate(Time.fixedDeltaTime);
                    Time.inFixed = false;
                }
                Broadcast("Update");
                Coroutines.Run(false);
                DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime);
                RunStarts(); // objects made during Update start before the frame ends
                Broadcast("LateUpdate");
                // OnGUI is sent once per frame here; Unity calls it once for each GUI event, so at
                // least a layout and a repaint pass each frame.
                Broadcast("OnGUI");
                InEndOfFrame = true;
                Coroutines.Run(true);
                InEndOfFrame = false;
                var doomed = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (var d in doomed) DestroyNow(d);
                SceneManager.RunPending();
                Input.EndFrame();
            }
            finally
            {
                InFrame = InEndOfFrame = Time.inFixed = false;
            }
        }

        static IEnumerable<Behaviour> Live()
        {
            foreach (var go in objects.ToArray())
            {
                if (!go.activeState) continue;
                foreach (var c in go.components.ToArray())
                    if (c is Behaviour b && b.lcEnabled && !b.lcDestroyed && go.activeState) yield return b;
            }
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var b in Live())
                {
                    if (b.lcStarted) continue;
                    b.lcStarted = any = true;
                    if (Messages.Call(b, "Start") is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (var b in Live()) if (b.lcStarted) Messages.Call(b, message);
        }

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void QueueDestroy(UObject obj) => pendingDestroys.Add(obj);

        internal static void DestroyNow(UObject obj)
        {
            if (!UObject.Alive(obj)) return;
            if (obj is GameObject go)
            {
                var all = go.transform.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
                foreach (var g in all) foreach (var c in g.components.ToArray()) Disable(c);
                foreach (var g in all) foreach (var c in g.components.ToArray()) if (c is Behaviour b && b.lcAwoken && !b.lcDestroyed) Messages.Call(b, "OnDestroy");
                go.transform.parent?.children.Remove(go.transform);
                foreach (var g in all)
                {
                    g.lcDestroyed = true;
                    g.activeState = false;
                    foreach (var c in g.components) c.lcDestroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                Disable(c);
                if (c is Behaviour b && b.lcAwoken) Messages.Call(b, "OnDestroy");
                c.lcDestroyed = true;
                c.gameObject?.components.Remove(c);
            }
            else obj.lcDestroyed = true;
        }

        static void Disable(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (b.lcEnabled)
            {
                b.lcEnabled = false;
                Messages.Call(b, "OnDisable");
            }
            if (b is MonoBehaviour mb) Coroutines.Stop(mb, r => true);
        }

        internal static void Record(string kind, object message)
        {
            var text = message?.ToString() ?? "Null";
            Log.Add(text);
            if (Echo) Console.WriteLine(kind == "Log" ? text : kind + ": " + text);
        }

        internal static void ReportException(Exception e)
        {
            Exceptions.Add(e);
            if (Echo) Console.Error.WriteLine(e);
        }
    }
}
