// Stand-in for Unity's assets, Resources, PlayerPrefs and built-in components (UnityEngine). Art is
// a blank placeholder named by its path; text assets are the files under src/Resources/; prefabs are
// templates that carry the game's component of the same name and the children a layout file lists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object { }

    public class AudioClip : Object
    {
        public float length => 1f;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>Folder of the data assets: the copy of src/Resources/ beside the program.</summary>
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        static readonly Dictionary<string, Type> componentTypes = typeof(Resources).Assembly.GetTypes()
            .Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract)
            .GroupBy(t => t.Name.ToLowerInvariant()).ToDictionary(g => g.Key, g => g.First());

        internal static Object Blank(Type type, string name)
        {
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }

        /// <summary>
        /// A prefab: a template named after the path's last segment, carrying the game's component of that name if there is one,
        /// and the children that its layout file (the path plus ".layout", lines of a child path and a component) lists.
        /// </summary>
        public static Object Load(string path)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            componentTypes.TryGetValue(name.ToLowerInvariant(), out Type type);
            string layout = Path.Combine(Root, path + ".layout");
            return new GameObject(name, true)
            {
                templateType = type,
                prefabMade = true,
                layout = File.Exists(layout)
                    ? File.ReadLines(layout).Where(l => l.Length > 0 && l[0] != '#').Select(l => l.Split(' '))
                        .Select(p => (p[0], componentTypes[p[1].ToLowerInvariant()])).ToList()
                    : new List<(string, Type)>()
            };
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object))
            {
                return (T)Load(path);
            }
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Directory.Exists(Path.GetDirectoryName(Path.Combine(Root, path)))
                    ? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(Root, path)), Path.GetFileName(path) + ".*").FirstOrDefault()
                    : null;
                return file == null ? null : (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) };
            }
            return (T)Blank(typeof(T), path);
        }

        public static Object[] LoadAll(string path) => new Object[0];
    }

    /// <summary>Kept in memory, read from and written to one JSON file in the folder named by PLAYERPREFS_DIR (default: beside the program).</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        public static string FilePath => Path.Combine(Environment.GetEnvironmentVariable("PLAYERPREFS_DIR") is string d && d != "" ? d : AppContext.BaseDirectory, "playerprefs.json");

        static Store Data
        {
            get
            {
                if (store == null)
                {
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                    AppDomain.CurrentDomain.ProcessExit -= OnExit;
                    AppDomain.CurrentDomain.ProcessExit += OnExit;
                }
                return store;
            }
        }

        static void OnExit(object sender, EventArgs e) => Flush();

        internal static void Flush()
        {
            if (store != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
            }
        }

        internal static void Reload() => store = null;

        public static int GetInt(string key) => Data.ints.TryGetValue(key, out int v) ? v : 0;
        public static float GetFloat(string key) => Data.floats.TryGetValue(key, out float v) ? v : 0f;
        public static string GetString(string key) => Data.strings.TryGetValue(key, out string v) ? v : "";

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Data.ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            DeleteKey(key);
            Data.floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Data.strings[key] = value;
        }

        public static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void DeleteAll() => store = new Store();
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }

    public class Camera : Behaviour { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    /// <summary>There is no network here: a download ends at once with no content.</summary>
    public class WWW : AsyncOperation
    {
        public WWW(string url) { isDone = true; }
        public AudioClip GetAudioClip() => (AudioClip)Resources.Blank(typeof(AudioClip), "www");
    }

    /// <summary>The Android bridge the analytics calls go through; it logs each call.</summary>
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) => Debug.Log("Android." + methodName + "(" + string.Join(", ", args) + ")");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() => new T();
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, 0);
            return true;
        }
    }
}
