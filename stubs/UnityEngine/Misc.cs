// Stand-in for the Unity engine, written for this project: time, logging, saved settings, input,
// rendering, sound, camera, UI and the inspector attributes. Nothing is drawn and no sound is heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        /// <summary>
        /// This is a fixed step that only a host changes; in Unity it is the measured length of
        /// each frame.
        /// </summary>
        public static float deltaTime = 0.02f;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        /// <summary>Every line logged, for a host to read.</summary>
        public static List<string> Lines = new List<string>();
        public static void Log(object message) { Lines.Add(message?.ToString()); Console.WriteLine(message); }
        public static void LogError(object message) { Lines.Add(message?.ToString()); Console.WriteLine("Error: " + message); }
        /// <summary>
        /// Nothing is drawn here; Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>Kept in a file beside the program, so that a value lasts from one run to the next.</summary>
    public static class PlayerPrefs
    {
        static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.prefs");
        static Dictionary<string, int> Load() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();
        public static int GetInt(string key) => Load().TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value)
        {
            var all = Load(); all[key] = value;
            File.WriteAllLines(path, all.Select(p => p.Key + "\t" + p.Value));
        }
        public static void DeleteAll() => File.Delete(path);
    }

    public enum KeyCode { None, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>The player's input; a host presses and releases keys and buttons, sets axes and touches.</summary>
    public static class Input
    {
        static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static Dictionary<string, int> buttonsDown = new Dictionary<string, int>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Touch[] touches = new Touch[0];

        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static bool GetButtonDown(string name) => buttonsDown.TryGetValue(name, out var f) && f == World.frameCount;
        /// <summary>
        /// The set value is returned at once, without the smoothing that Unity's Input Manager
        /// applies to keyboard and joystick axes.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;

        // host calls
        public static void ReleaseKey(KeyCode key) => keysUp.Add(key);
        public static void SetButton(string name, bool held)
        {
            if (!held) buttonsDown.Remove(name);
            else if (!buttonsDown.ContainsKey(name)) buttonsDown[name] = World.frameCount + 1;
        }
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetTouches(params Touch[] t) => touches = t;
        internal static void EndFrame() => keysUp.Clear();
        internal static void Reset() { keysUp.Clear(); buttonsDown.Clear(); axes.Clear(); touches = new Touch[0]; }
    }

    public static class Application
    {
        /// <summary>Set by Quit: the host's loop ends.</summary>
        public static bool quitRequested;
        public static void Quit() => quitRequested = true;
    }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public Type type; public RequireComponent(Type type) { this.type = type; } }

    public class Material : ICloneOnInstantiate
    {
        public Vector2 mainTextureOffset;
        object ICloneOnInstantiate.CloneForCopy() => MemberwiseClone();
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        Material _material;
        /// <summary>One instance per renderer.</summary>
        public Material material { get => _material ??= new Material(); set => _material = value; }
        /// <summary>A sprite of one unit, scaled by the object.</summary>
        public Bounds bounds
        {
            get { var s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), 0)); }
        }
    }

    public class MeshRenderer : Renderer { }
    public class Animator : Behaviour { }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts one second unless this is set; in Unity, length is the clip's real
        /// duration.
        /// </summary>
        public float length = 1;
        public AudioClip(string name) { this.name = name; }
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioSource : Behaviour
    {
        /// <summary>Every clip played, for a host to see.</summary>
        public static List<AudioClip> Played = new List<AudioClip>();
        public AudioClip clip;
        public bool loop, playOnAwake = true, isPlaying;
        public AudioRolloffMode rolloffMode;
        public float spatialBlend, volume = 1;
        /// <summary>
        /// isPlaying is never cleared and no sound is heard; in Unity it turns false when the clip
        /// ends.
        /// </summary>
        public void Play() { isPlaying = true; Played.Add(clip); }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9;
        public static Camera main => World.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Material material;
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
