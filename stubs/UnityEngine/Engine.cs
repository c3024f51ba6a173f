// Stand-in for the Unity engine's services: resources, time, input, console, scenes, attributes.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        // A file under Assets/Resources beside the build, any extension
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            // Every type but Shader is read as a TextAsset, so asking for any other type throws on
            // the cast, where Unity gives null.
            Object asset = typeof(T) == typeof(Shader) ? new Shader() : new TextAsset(File.ReadAllText(file));
            asset.name = Path.GetFileName(path);
            return (T)asset;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Here deltaTime is a settable field fixed at 0.02 unless code changes it, unlike Unity,
        /// where it is a read-only property that varies from frame to frame.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float time;
    }

    public enum KeyCode
    {
        Space,
        Equals,
        Minus,
        F
    }

    public static class Input
    {
        internal static bool held, wasHeld;
        internal static KeyCode[] keys = new KeyCode[0];
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => GetMouseButton(button) && !wasHeld;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(string name) => Enum.TryParse(name, true, out KeyCode key) && GetKeyDown(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Stickman");
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };

        // Loaded at the frame's end
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Host.loading.Add((sceneName, mode));
    }
}
