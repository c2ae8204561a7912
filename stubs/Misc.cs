// Stand-in for the Unity engine's services (log, preferences, paths, screen, Resources) and its
// attributes: not the engine itself.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory here and are lost when the process ends, while Unity keeps
        /// PlayerPrefs between runs.
        /// </summary>
        internal static Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Application
    {
        public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "CyveTix")).FullName;
        public static string dataPath => Directory.GetCurrentDirectory();
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        internal static Rect? safeArea_;

        public static int width { get; private set; }
        public static int height { get; private set; }
        public static Rect safeArea => safeArea_ ?? new Rect(0, 0, width, height);
        public static ScreenOrientation orientation { get; set; }

        static Screen() => Reset();

        internal static void Reset()
        {
            SetResolution(1920, 1080, true);
            safeArea_ = null;
            orientation = ScreenOrientation.LandscapeLeft;
        }

        /// <summary>
        /// Only width and height change here; the fullscreen argument is ignored.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object =>
            Player.resources.TryGetValue(path, out Object asset) && asset != null ? asset as T : null;
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAs : Attribute
    {
        public FormerlySerializedAs(string oldName) { }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}
