// Stand-in for the Unity engine: time, screen, input, log, assets, camera, sound, animation, UI and scenes.
// Sound and animation have no device here: they print what they would play or set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width, height;
    }

    // Set by the host from the player's mouse.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool leftButton;

        public static bool GetMouseButton(int button) => button == 0 && leftButton;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    // Assets kept outside the scene, such as prefabs, by path.
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        public static void Add(string path, GameObject asset)
        {
            asset.transform.Detach();
            s_Assets[path] = asset;
        }

        public static Object Load(string path) => s_Assets.GetValueOrDefault(path);
    }

    public class Camera : Component
    {
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    public class AudioClip : Object
    {
        public readonly float length;

        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;

        public void Play() => Console.WriteLine("sound: " + clip?.name + (loop ? " (loops)" : ""));
    }

    public class Animator : Component
    {
        public void SetBool(string name, bool value) => Console.WriteLine("animator: " + name + " = " + value);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = new Color(1, 1, 1);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();

        public static void Register(string name, Action build) => s_Builders[name] = build;

        // Removes every object of the scene, then builds the named one.
        public static void LoadScene(string name)
        {
            foreach (GameObject root in GameObject.s_Roots.ToArray())
                Object.Destroy(root);
            s_Builders[name]();
        }
    }
}
