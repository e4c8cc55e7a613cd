// Stand-in for Unity's engine services: Application and scene loading, Screen, SystemInfo, Input,
// PlayerPrefs (kept in memory), Resources (read from the Resources folder beside the game), Debug
// (to the console), Gizmos (draws nothing), Handheld (logs the movie) and the inspector attributes.
// The setters that Unity does not have (screen size, language, input) are the host's part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        English,
        French,
        German,
        Italian,
        Spanish,
        Unknown
    }

    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }

    public enum FullScreenMovieControlMode
    {
        Full,
        Minimal,
        CancelOnInput,
        Hidden
    }

    public class AsyncOperation : YieldInstruction
    {
        internal readonly string levelName;
        internal readonly int createdFrame = Time.frameCount;

        internal AsyncOperation(string levelName)
        {
            this.levelName = levelName;
        }

        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
    }

    /// <summary>
    /// Loading a level names it and logs it; the stand-in builds no scene, that is the host's part.
    /// A level loaded by index is named by its index, as there are no build settings.
    /// </summary>
    public static class Application
    {
        internal static readonly List<AsyncOperation> pending = new List<AsyncOperation>();

        public static string loadedLevelName { get; private set; } = "";
        /// <summary>
        /// English until the host sets it, where Unity reports the language of the system the game
        /// runs on.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;

        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            Debug.Log("Loaded level " + name);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            var operation = new AsyncOperation(name);
            pending.Add(operation);
            return operation;
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return LoadLevelAsync(index.ToString());
        }

        /// <summary>Loads started on an earlier frame finish once their scene may be activated.</summary>
        internal static void FinishLoads()
        {
            foreach (AsyncOperation op in pending.ToArray())
            {
                if (op.createdFrame >= Time.frameCount || !op.allowSceneActivation) continue;
                pending.Remove(op);
                op.isDone = true;
                LoadLevel(op.levelName);
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1136 by 640 screen at 326 dpi holds until the host sets it, where Unity reports
        /// the real display.
        /// </summary>
        public static int width { get; set; } = 1136;
        public static int height { get; set; } = 640;
        public static float dpi { get; set; } = 326f;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Handheld until the host sets it, where Unity reports the device the game runs on.
        /// </summary>
        public static DeviceType deviceType { get; set; } = DeviceType.Handheld;
    }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("Playing movie " + path + " full screen");
            return true;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>What the host sets with SetAxis, PressButton, Click and SetTouches holds for the next frame only.</summary>
    public static class Input
    {
        private static readonly Dictionary<string, KeyValuePair<int, float>> axes = new Dictionary<string, KeyValuePair<int, float>>();
        private static readonly Dictionary<string, int> buttons = new Dictionary<string, int>();
        private static int clickFrame = -1;
        private static int touchFrame = -1;
        private static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }

        public static float GetAxis(string axisName)
        {
            KeyValuePair<int, float> axis;
            // The host's value comes back exactly as set, with none of the smoothing that Unity's
            // input settings can apply to an axis.
            return axes.TryGetValue(axisName, out axis) && axis.Key == Time.frameCount ? axis.Value : 0f;
        }

        public static bool GetButtonDown(string buttonName)
        {
            int frame;
            return buttons.TryGetValue(buttonName, out frame) && frame == Time.frameCount;
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 can ever be down in this stub, where Unity reports the other mouse
            // buttons too.
            return button == 0 && clickFrame == Time.frameCount;
        }

        public static int touchCount
        {
            get { return touchFrame == Time.frameCount ? touches.Length : 0; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = new KeyValuePair<int, float>(Time.frameCount + 1, value);
        }

        public static void PressButton(string buttonName)
        {
            buttons[buttonName] = Time.frameCount + 1;
        }

        public static void Click(Vector3 position)
        {
            mousePosition = position;
            clickFrame = Time.frameCount + 1;
        }

        public static void SetTouches(params Touch[] newTouches)
        {
            touches = newTouches;
            touchFrame = Time.frameCount + 1;
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { prefs.Remove(key); }
        public static void DeleteAll() { prefs.Clear(); }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Reads the Resources folder beside the game: a .csv or .txt file is a TextAsset, a .png a Sprite.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(file);
            string found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*").FirstOrDefault() : null;
            if (found == null) return null;

            string ext = Path.GetExtension(found).ToLowerInvariant();
            if (ext == ".csv" || ext == ".txt") return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(found) };
            if (ext != ".png") return null;

            // A PNG's width and height stand big-endian at bytes 16 and 20 of its header.
            byte[] png = File.ReadAllBytes(found);
            Func<int, int> word = i => (png[i] << 24) | (png[i + 1] << 16) | (png[i + 2] << 8) | png[i + 3];
            // The sprite has no texture, only a rect of the image's size, where Unity's sprite
            // carries the loaded texture.
            Sprite sprite = Sprite.Create(null, new Rect(0f, 0f, word(16), word(20)), new Vector2(0.5f, 0.5f));
            sprite.name = Path.GetFileName(path);
            return sprite;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        /// <summary>Frees an asset's memory in Unity; the stand-in holds none to free.</summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>Scene view drawing in the editor; the stand-in draws nothing.</summary>
    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }

    public class PropertyAttribute : Attribute { }
    /// <summary>
    /// These attributes drop their arguments, where Unity's keep them as fields (RangeAttribute's
    /// min and max, for instance).
    /// </summary>
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
    public class ExecuteInEditMode : Attribute { }
}
