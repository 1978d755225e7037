// Stand-in for Unity's engine services: Debug (to stdout), Time, Screen, Application, PlayerPrefs
// (kept in a file under persistentDataPath), Resources (host prefabs or JSON data files),
// JsonUtility, audio play state, Camera, Sprite and the inspector attributes. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Time.deltaTime here is fixed at 1/60 s for every frame. In Unity it is the real time the
        /// last frame took.
        /// </summary>
        public static float deltaTime => Host.FrameTime;
        /// <summary>
        /// Unity's default fixed timestep is 0.02 s. Here it starts equal to the frame time, 1/60
        /// s.
        /// </summary>
        public static float fixedDeltaTime = Host.FrameTime;
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum RuntimePlatform { WindowsEditor, LinuxPlayer, Android, IPhonePlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static int targetFrameRate = -1;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        // The folder is a setting: UNITY_PERSISTENT_DATA_PATH, else a folder in the user's home. As in Unity, it exists.
        public static string persistentDataPath =>
            Directory.CreateDirectory(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") is string p && p.Length > 0
                ? p
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".quariren-stick")).FullName;
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return values;
            }
        }

        static void Set(string key, object value) => Values[key] = JsonSerializer.SerializeToElement(value);

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static void Save()
        {
            if (values == null) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        // Forgets what is in memory, so the next read comes from the file (a new start of the player).
        public static void Reload() => values = null;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>
        /// Unity loads any asset type from Resources folders. Here a path is looked up among
        /// prefabs registered through Host. Failing that, only a ScriptableObject type is filled
        /// from a JSON file, which is cached after the first load. Any other type that is not
        /// registered gives null.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (Host.prefabs.TryGetValue(path, out Object asset))
                return type.IsInstanceOfType(asset) ? asset : (asset as GameObject)?.GetComponent(type);
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!typeof(ScriptableObject).IsAssignableFrom(type) || !File.Exists(file)) return null;
            ScriptableObject data = ScriptableObject.CreateInstance(type);
            data.name = Path.GetFileName(path);
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), data);
            Host.prefabs[path] = data;
            return data;
        }

        /// <summary>
        /// Unity starts unloading and returns an AsyncOperation. This stub does nothing and returns
        /// void.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    // Unity's JsonUtility: public and [SerializeField] fields, enums as numbers.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        static IEnumerable<FieldInfo> Fields(Type type) =>
            type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)))
                .Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Object).IsAssignableFrom(f.FieldType));

        public static string ToJson(object obj)
        {
            var node = new JsonObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
                node[f.Name] = JsonSerializer.SerializeToNode(f.GetValue(obj), f.FieldType, options);
            return node.ToJsonString();
        }

        public static T FromJson<T>(string json)
        {
            object obj = Activator.CreateInstance(typeof(T), true);
            FromJsonOverwrite(json, obj);
            return (T)obj;
        }

        public static void FromJsonOverwrite(string json, object obj)
        {
            JsonObject node = JsonNode.Parse(json).AsObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
                if (node.TryGetPropertyValue(f.Name, out JsonNode value) && value != null)
                    f.SetValue(obj, value.Deserialize(f.FieldType, options));
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Unity's Sprite.Create builds a sprite from a texture, rect and pivot. This one only sets
        /// a name.
        /// </summary>
        public static Sprite Create(string name) => new Sprite { name = name };
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;
        /// <summary>
        /// Unity's Camera.main is the first enabled camera tagged MainCamera. Here it is any Camera
        /// that FindObjectOfType returns, whatever its tag.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public float length;
        /// <summary>
        /// Unity's AudioClip.Create takes a sample count, channels and frequency. Here the length
        /// in seconds is set directly.
        /// </summary>
        public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
    }

    // Play state and time only: a clip plays for its length unless it loops.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, mute, playOnAwake;
        bool playing;
        float startedAt;

        public bool isPlaying => playing && clip != null && (loop || Time.time - startedAt < clip.length);
        public float time => playing && clip != null ? (Time.time - startedAt) % Math.Max(clip.length, 0.0001f) : 0;

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
        }

        public void Stop() => playing = false;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Unity's Animation.Play returns false when there is no clip to play. This stub always
        /// returns true.
        /// </summary>
        public bool Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public enum KeyCode { None, T }

    public static class Input
    {
        /// <summary>
        /// No key is ever down in this stub, unlike Unity, which reports the keyboard.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => false;
    }

    // Reached only on RuntimePlatform.Android, which the stand-in never is.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) => throw new PlatformNotSupportedException(className);
        public void Call(string methodName, params object[] args) => throw new PlatformNotSupportedException(methodName);
        public T Call<T>(string methodName, params object[] args) => throw new PlatformNotSupportedException(methodName);
        public T GetStatic<T>(string fieldName) => throw new PlatformNotSupportedException(fieldName);
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}
