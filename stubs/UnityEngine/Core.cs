// Stand-in for the rest of UnityEngine that the game's scripts call: vectors, colours, Random,
// Time, Debug, Application, PlayerPrefs, Resources with blank placeholder assets, AudioSource,
// Input, yield instructions, and AndroidJavaClass standing in for the Android layer (a device):
// each call is logged and nothing is answered on its behalf. Not the engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero { get { return new Vector2(0, 0); } }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float width;
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }

        public static int Max(int a, int b) { return Math.Max(a, b); }
    }

    /// <summary>Seeded by the host, so a run can be repeated.</summary>
    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }

        /// <summary>max excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    /// <summary>A fixed step of 1/60 s.</summary>
    public static class Time
    {
        internal static double now;

        public static float deltaTime { get { return 1f / 60; } }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    /// <summary>Each line is printed and raised through Application.logMessageReceived.</summary>
    public static class Debug
    {
        public static void Log(object message) { Write(message, "", LogType.Log); }

        public static void LogError(object message) { Write(message, "", LogType.Error); }

        public static void LogException(Exception exception)
        {
            Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
        }

        static void Write(object message, string stackTrace, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Exception ? text + "\n" + stackTrace : text);
            Application.Raise(text, stackTrace, type);
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static int targetFrameRate;

        /// <summary>Set by the host's offline and online commands.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }
    }

    /// <summary>Ints and strings kept apart; kept in the file named by path (set by the host).</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static string path;

        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }

        public static void SetInt(string key, int value) { prefs[key] = value; }

        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

        public static void SetString(string key, string value) { prefs[key] = value; }

        public static void DeleteAll() { prefs.Clear(); }

        /// <summary>Reads the file at path, if there is one.</summary>
        public static void Load()
        {
            if (path == null || !File.Exists(path)) return;
            foreach (string[] line in File.ReadAllLines(path).Select(l => l.Split('\t')))
            {
                if (line[0] == "int") prefs[line[1]] = int.Parse(line[2], CultureInfo.InvariantCulture);
                else prefs[line[1]] = line[2];
            }
        }

        public static void Save()
        {
            if (path == null) return;
            File.WriteAllLines(path, prefs.Select(p => (p.Value is int ? "int\t" : "string\t") + p.Key + "\t" + p.Value));
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    /// <summary>No art or sound ships: a blank placeholder named after the path, the same one each time.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object, new()
        {
            string key = typeof(T).Name + ":" + path;
            if (!assets.TryGetValue(key, out Object asset)) assets[key] = asset = new T { name = path };
            return (T)asset;
        }
    }

    /// <summary>Plays nothing: there is no sound device.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float volume = 1;

        public void Play() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine { }

    public class AsyncOperation
    {
        internal bool done;
        public float progress;
        public bool allowSceneActivation = true;

        public virtual bool isDone { get { return done; } }
    }

    /// <summary>No touch screen: nothing is ever pressed.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static bool GetMouseButtonDown(int button) { return false; }

        public static bool GetMouseButtonUp(int button) { return false; }
    }

    /// <summary>The Android layer: every call is logged, e.g.
    /// "AndroidJavaClass com.midato.md.UnityInstruct.ShowAd(1)", and returns nothing.</summary>
    public class AndroidJavaClass
    {
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            return default(T);
        }
    }
}
