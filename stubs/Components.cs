// Stand-in for the game engine's renderers, animator, sound, touch input, saved settings and log
// (UnityEngine): all data only, nothing drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder, sortingLayerID;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Sprite : Object { }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => values[name] = value;

        public void SetFloat(string name, float value) => values[name] = value;

        /// <summary>
        /// The trigger stays true here; Unity clears a trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => values[name] = true;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float spatialBlend, minDistance, maxDistance, volume, pitch;
        public bool isPlaying;

        /// <summary>
        /// Only sets isPlaying, which then stays true; in Unity the clip is heard and isPlaying
        /// turns false when it ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // The host sets the frame's touches.
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];
    }

    // Kept in memory for the process's life.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key) => prefs.TryGetValue(key, out object v) ? (int)v : 0;

        public static string GetString(string key) => prefs.TryGetValue(key, out object v) ? (string)v : "";

        public static void SetInt(string key, int value) => prefs[key] = value;

        public static void SetString(string key, string value) => prefs[key] = value;

        public static bool HasKey(string key) => prefs.ContainsKey(key);

        public static void DeleteAll() => prefs.Clear();
    }

    public static class Application
    {
        /// <summary>
        /// Fixed here; in Unity it comes from the build settings.
        /// </summary>
        public static string version = "1.0";
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }
}
