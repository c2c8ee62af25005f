// Stand-in for the Unity engine (not Unity): time, input, logging, the application, saved prefs,
// resources, the built-in components the scripts use, the social platform and the Android device.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static bool button, down, up;
        internal static Vector3 position;
        internal static float axisX, lastX;
        internal static readonly List<Touch> touches = new List<Touch>();

        /// <summary>
        /// Only button 0 is ever reported down in this stub, unlike Unity, which also reports the
        /// right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && Input.button; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static Vector3 mousePosition { get { return position; } }

        // "Mouse X" is this frame's change of the mouse's x.
        public static float GetAxis(string axisName) { return axisName == "Mouse X" ? axisX : 0; }

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log.Add(message == null ? "Null" : message.ToString()); }

        public static void LogError(object message) { Host.Log.Add("Error: " + message); }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform { get { return Host.Platform; } }

        public static string persistentDataPath { get { return Host.dataPath; } }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Host.QuitRequested = true;
        }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    // Kept in a file (one "key<TAB>value" line each), written on every change.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        internal static void Load(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                int number;
                if (parts.Length == 3) values[parts[0]] = parts[1] == "int" && int.TryParse(parts[2], out number) ? (object)number : parts[2];
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
                lines.Add(pair.Key + "\t" + (pair.Value is int ? "int" : "string") + "\t" + pair.Value);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, lines);
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) ? value as string ?? defaultValue : defaultValue;
        }
    }

    // Reads the Resources folder copied beside the program; a text file loads as a TextAsset.
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            // Only text files load in this stub, and a request for any other asset type gives
            // null. Unity loads textures, clips, prefabs and other assets from Resources too.
            if (!Directory.Exists(dir) || !systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string f in Directory.GetFiles(dir))
                if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                    return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(f) };
            return null;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class SkinnedMeshRenderer : Component
    {
        Material instance;

        public Material material { get { return instance ?? (instance = new Material()); } }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return Host.MainCamera(); } }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        double startedAt = -1;

        // A clip that does not loop stops once its length has passed.
        public bool isPlaying { get { return startedAt >= 0 && clip != null && (loop || Host.clock - startedAt < clip.length); } }

        public void Play() { startedAt = Host.clock; }

        public void Stop() { startedAt = -1; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public bool isPlaying { get; private set; }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state)) states[name] = state = new AnimationState();
                return state;
            }
        }

        public bool Play()
        {
            isPlaying = true;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    // A box of the given size around the object's position (a zero size takes the MeshFilter's bounds).
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size;

        internal Vector3 Size()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            return size.magnitude > 0 || filter == null || filter.mesh == null ? size : filter.mesh.bounds.size;
        }
    }

    public class Collision
    {
        internal Collision(Collider collider) { this.collider = collider; }

        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    // No social platform here: sign-in, scores and progress all answer false.
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback) { callback(false); }
        }

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback) { callback(false); }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }

        public static void ShowAchievementsUI() { Debug.Log("Social: not signed in, no achievements UI"); }

        public static void ShowLeaderboardUI() { Debug.Log("Social: not signed in, no leaderboard UI"); }
    }

    // The Android device: each call is logged with its arguments and answers the default value.
    // A payment is answered unpaid, "-1,<placement>" sent to the object named TelnebexSdkListener.
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("Android " + className + "." + fieldName);
            return default(T);
        }

        void Call(string methodName, object[] args)
        {
            Debug.Log("Android " + className + "." + methodName + "(" + string.Join(", ", Array.ConvertAll(args, a => a ?? "null")) + ")");
            if (methodName != "CallPayment") return;
            foreach (GameObject go in Host.SceneObjects)
                if (go.name == "TelnebexSdkListener")
                {
                    Host.SendMessage(go, "OnPayment", "-1," + args[1]);
                    return;
                }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}
