// Stand-in for the Unity engine (not Unity itself): saved settings, the log, plain component holders,
// the UI and the Android activity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        /// <summary>
        /// The message goes to standard output here, while Unity writes it to the player log and
        /// the editor console.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    public struct Color
    {
        public float r, g, b, a;
    }

    public class Material : Object { }
    public class Texture : Object { }
    public class Sprite : Object { }
    public class Mesh : Object { }
    public class Camera : Behaviour { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
        public Material[] materials = new Material[0];
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        /// <summary>
        /// Play only sets the flag here, while in Unity isPlaying is read-only and Play also starts
        /// the child particle systems.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Keeps the parameters it is given; no animation is played.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    /// <summary>Stands in for a Java class of the Android activity: calls are written out.</summary>
    public class AndroidJavaObject
    {
        protected readonly string javaName;

        public AndroidJavaObject(string className) => javaName = className;

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject => (T)new AndroidJavaObject(javaName + "." + fieldName);

        public void Call(string methodName, params object[] args) => Console.WriteLine(javaName + "." + methodName + "(" + string.Join(", ", args) + ")");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
