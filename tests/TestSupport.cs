// Shared by the tests: a fresh world for each test, and the placeholders the art would fill.
using System;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected GameTest() { Host.Reset(); }

    public virtual void Dispose() { Host.Reset(); }

    public static Sprite BlankSprite(int width = 4, int height = 4) =>
        Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));

    public static AudioClip SilentClip(string name, float seconds = 1f) =>
        AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);

    public static T Make<T>(string name = null, Transform parent = null) where T : Component
    {
        var go = new GameObject(name ?? typeof(T).Name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static UnityEvent Counted(int[] count, int i)
    {
        var e = new UnityEvent();
        e.AddListener(() => count[i]++);
        return e;
    }

    public static void MainCamera()
    {
        var cam = Make<Camera>("Main Camera");
        cam.orthographic = true;
        cam.transform.position = new Vector3(0f, 0f, -10f);
    }

    // Screen point of a world point for the 1024x768 screen and a main camera at the origin with orthographic size 5.
    public static Vector3 At(float x, float y) => new Vector3(512f + x * 76.8f, 384f + y * 76.8f, 0f);

    public static void AssertNoErrors() => Assert.Empty(Host.Exceptions);
}
