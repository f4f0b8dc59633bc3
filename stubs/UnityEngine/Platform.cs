// Stand-in for the Unity engine's platform services: Application, Debug, Input, Screen, WWW, the web camera,
// the Android bridge and JsonUtility. A desktop platform; nothing here talks to hardware or the network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        static string _persistent;

        /// <summary>
        /// Always LinuxPlayer in this stub, whatever the host; Unity reports the platform the
        /// player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>
        /// A fixed "1.0" here; Unity gives the version set in the project's player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        /// <summary>The folder from the setting (SetPersistentDataPath), else the environment variable
        /// UNITY_PERSISTENT_DATA_PATH, else one under the home folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = _persistent ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "makeup-app");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static void SetPersistentDataPath(string path) { _persistent = path; }

        /// <summary>
        /// This stub only logs the address; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        /// <summary>
        /// Logs and sets QuitRequested, which stops PlayerLoop.Run; Unity shuts the player down.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); PlayerLoop.QuitRequested = true; }
    }

    public static class Debug
    {
        /// <summary>Every line logged, for the player and the tests to read.</summary>
        public static readonly List<string> Lines = new List<string>();
        public static bool Echo = true;
        static bool _debugBuild;

        /// <summary>False, as in a store build; only a test's own call (SetDebugBuild) sets it.</summary>
        public static bool isDebugBuild { get { return _debugBuild; } }
        public static void SetDebugBuild(bool value) { _debugBuild = value; }

        static void _write(string kind, object message)
        {
            var line = kind + (message == null ? "Null" : message.ToString());
            Lines.Add(line);
            if (Echo) Console.WriteLine(line);
        }
        public static void Log(object message) { _write("", message); }
        public static void LogWarning(object message) { _write("Warning: ", message); }
        public static void LogError(object message) { _write("Error: ", message); }
        public static void Break() { }
        public static void DebugBreak() { }
    }

    public enum KeyCode { None = 0, Space = 32, A = 97, L = 108, P = 112, Escape = 27 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    /// <summary>No input unless a test gives it (the Set... calls).</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Vector3 acceleration { get; set; }

        public static Touch GetTouch(int index) { return touches[index]; }
        public static float GetAxis(string axisName) { float v; return _axes.TryGetValue(axisName, out v) ? v : 0f; }

        public static void SetAxis(string axisName, float value) { _axes[axisName] = value; }
        public static void SetTouches(params Touch[] value) { touches = value ?? new Touch[0]; }
        public static void Clear()
        {
            _axes.Clear();
            touches = new Touch[0]; acceleration = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 and settable by tests here; Unity's width and height are read-only
        /// and report the real screen.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }


    public static class SystemInfo
    {
        public static string graphicsDeviceVersion { get { return "OpenGL stand-in"; } }
    }

    public static class Handheld
    {
        public static void StopActivityIndicator() { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    /// <summary>Reads file:// URLs at once; any other address answers with an error (no network here).</summary>
    public class WWW : IDisposable
    {
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        /// <summary>
        /// Always true here, as the constructor reads the file at once; Unity's WWW loads in the
        /// background and reports when it has finished.
        /// </summary>
        public bool isDone { get { return true; } }
        /// <summary>
        /// A new blank 2 by 2 texture on each access, whatever bytes were read; Unity decodes the
        /// downloaded image into the texture.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(2, 2); } }

        public WWW(string url)
        {
            if (url.StartsWith("file://"))
            {
                var path = Uri.UnescapeDataString(url.Substring("file://".Length));
                if (File.Exists(path)) bytes = File.ReadAllBytes(path);
                else error = "Couldn't open file " + path;
            }
            else error = "Cannot connect to destination host";
        }
        public void Dispose() { }
        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
    }

    /// <summary>A device: no camera here. The texture keeps its size and does not play frames.</summary>
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices
        {
            get { return new[] { new WebCamDevice { name = "Back Camera" }, new WebCamDevice { name = "Front Camera" } }; }
        }
        public string deviceName { get; set; }
        public bool isPlaying { get; private set; }
        public WebCamTexture() : this("", 640, 480, 30) { }
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName; width = requestedWidth; height = requestedHeight;
        }
        public void Play() { isPlaying = true; }
    }

    /// <summary>The Android bridge: calls do nothing on this platform.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T GetStatic<T>(string fieldName)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T);
        }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
    public delegate void AndroidJavaRunnable();

    /// <summary>System.Text.Json over public fields, enums by name; Object references are left as they are.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// The enum converter reads names as well as numbers; Unity's JsonUtility stores enums as
        /// numbers.
        /// </summary>
        static readonly JsonSerializerOptions _options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() },
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
        };


        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
                _overwrite(doc.RootElement, objectToOverwrite);
        }

        /// <summary>An asset's name comes from "m_Name", as in Unity's asset files.</summary>
        static void _overwrite(JsonElement element, object target)
        {
            JsonElement assetName;
            if (target is Object asset && element.TryGetProperty("m_Name", out assetName)) asset.name = assetName.GetString();
            for (var type = target.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    JsonElement value;
                    if (!element.TryGetProperty(f.Name, out value)) continue;
                    f.SetValue(target, _read(value, f.FieldType, f.GetValue(target)));
                }
            }
        }

        static object _read(JsonElement value, Type type, object existing)
        {
            if (value.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type))
            {
                // Unity stores an Object field as a reference to an instance; this stub instead
                // fills the current ScriptableObject, or a new one, from an inline JSON object,
                // and leaves other Object fields as they are.
                if (type.IsSubclassOf(typeof(ScriptableObject)) && value.ValueKind == JsonValueKind.Object)
                {
                    var asset = existing as ScriptableObject ?? ScriptableObject.CreateInstance(type);
                    _overwrite(value, asset);
                    return asset;
                }
                return existing;
            }
            if (type.IsArray)
            {
                var elementType = type.GetElementType();
                var old = existing as Array;
                var items = new List<object>();
                int i = 0;
                foreach (var item in value.EnumerateArray())
                {
                    items.Add(_read(item, elementType, old != null && i < old.Length ? old.GetValue(i) : null));
                    i++;
                }
                var arr = Array.CreateInstance(elementType, items.Count);
                for (i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var elementType = type.GetGenericArguments()[0];
                var list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (var item in value.EnumerateArray()) list.Add(_read(item, elementType, null));
                return list;
            }
            if (type.IsPrimitive || type == typeof(string) || type.IsEnum || type == typeof(decimal))
                return value.Deserialize(type, _options);
            if (value.ValueKind == JsonValueKind.Object)
            {
                // As Unity's serializer, a class without a parameterless constructor is made without one.
                var obj = existing ?? (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type));
                _overwrite(value, obj);
                return obj;
            }
            return value.Deserialize(type, _options);
        }
    }
}
