// Stand-in for the Unity engine's plain services (time, input, logging, resources, JSON, audio
// source, colour and the like): no engine, screen or sound device here, so each keeps the state the
// game reads and prints what a device would show.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Only None and B exist in this stub. The engine's KeyCode has a member for every key, so any
    /// other key name fails to parse only here.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        B = 98,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    /// <summary>
    /// PressKey and BeginTouch set the input that the next frame sees; it ends with that frame.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool touchBegan;

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void BeginTouch()
        {
            touchBegan = true;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static int touchCount
        {
            get { return touchBegan ? 1 : 0; }
        }

        public static Touch GetTouch(int index)
        {
            if (index >= touchCount)
                throw new ArgumentException("Index out of bounds.");
            return new Touch { phase = TouchPhase.Began };
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            touchBegan = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return Activator.CreateInstance<T>();
        }
    }

    public sealed class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class AudioClip : Object
    {
    }

    /// <summary>
    /// Reads the game's Resources folder, copied beside the build: .json gives a TextAsset, .wav an
    /// AudioClip, .png a Sprite. Each asset loads once.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object asset))
                return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".json"))
                asset = new TextAsset(File.ReadAllText(file + ".json"));
            else if (File.Exists(file + ".wav"))
                asset = new AudioClip();
            else if (File.Exists(file + ".png"))
                asset = new Sprite();
            else
                return null;
            asset.name = Path.GetFileName(path);
            loaded[path] = asset;
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    /// <summary>
    /// Hands on to Newtonsoft.Json with the engine's rules: public and [SerializeField] fields, no
    /// properties, enums as numbers.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, settings);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                // Fields of a nested class type are taken whether or not that class is marked
                // [Serializable]; the engine's JsonUtility skips the ones that are not.
                return objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute)) : f.IsDefined(typeof(SerializeField)))
                    .Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }

    /// <summary>
    /// No sound device: the source keeps the state that a player shows.
    /// </summary>
    public class AudioSource : MonoBehaviour
    {
        float currentVolume = 1f;

        public AudioClip clip;
        public float time;

        public float volume
        {
            get { return currentVolume; }
            set { currentVolume = Math.Clamp(value, 0f, 1f); }
        }

        public bool isPlaying { get; private set; }

        /// <summary>
        /// In this stub isPlaying stays true until Stop, even with no clip, and time never moves.
        /// In the engine a source that is not looping stops when its clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1f, 1f, 1f, 1f); }
        }

        public static Color grey
        {
            get { return new Color(0.5f, 0.5f, 0.5f, 1f); }
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})");
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static float value
        {
            // NextDouble never returns 1, whereas the engine's Random.value can return both 0 and
            // 1.
            get { return (float)generator.NextDouble(); }
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public static class Application
    {
        // No browser here: the address is printed.
        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL: " + url);
        }
    }
}
