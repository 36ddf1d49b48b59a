// Stand-in for the Unity engine: Time, Application, Debug, PlayerPrefs, Resources, SystemInfo, WWW and the
// plain data holders (renderers, sprites, textures, TextMesh, ParticleSystem, AudioClip). No rendering.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer in this stub, whatever the host runs on, unlike Unity, which reports
        /// the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string productName { get { return "Match3"; } }
        public static string bundleIdentifier { get { return "com.example.match3"; } }
        public static int targetFrameRate { get; set; } = -1;

        public static void LoadLevel(string name) { Engine.LoadScene(name); }
        public static void LoadLevel(int index) { Engine.LoadScene(Engine.SceneName(index)); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.LoadSceneAsync(levelName); }
        public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadSceneAsync(Engine.SceneName(index)); }
        /// <summary>
        /// Only logs and sets the engine's quit flag here; Unity's player closes the application,
        /// and in the editor Quit is ignored.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
        /// <summary>
        /// Only logs the address here; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
    public sealed class ExitGUIException : Exception { }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "0000000000000000"; } }
    }

    public static class Debug
    {
        internal static int errors;
        public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
        public static void LogError(object message) { errors++; Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception)
        {
            errors++;
            string at = exception.StackTrace?.Split('\n')[0].Trim() ?? "";
            Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message + " " + at);
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        /// <summary>
        /// Does nothing in this stub, so values live only in memory for the process; Unity writes
        /// prefs to storage so they outlast the run.
        /// </summary>
        public static void Save() { }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text { get { return new StreamReader(new MemoryStream(bytes)).ReadToEnd(); } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        // Host-facing: what Resources.Load(path) returns for a non-text asset (prefab, sprite...).
        public static void Register(string path, Object obj) { registered[path] = obj; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (registered.TryGetValue(path, out Object o)) return systemTypeInstance.IsInstanceOfType(o) ? o : null;
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string ext in new[] { ".txt", ".json", ".bytes", ".xml" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
            }
            return null;
        }
    }

    public sealed class WWW : YieldInstruction, IDisposable
    {
        /// <summary>
        /// Makes no request in this stub: the object is done at once with an error, empty text and
        /// bytes and a null texture, unlike Unity, which downloads the URL.
        /// </summary>
        public WWW(string url) { this.url = url; Debug.Log("WWW " + url + ": no network"); }
        public string url { get; }
        public bool isDone { get { return true; } }
        public string error { get { return "no network"; } }
        public string text { get { return ""; } }
        public byte[] bytes { get { return new byte[0]; } }
        public Texture2D texture { get { return null; } }
        public void Dispose() { }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public int anisoLevel { get; set; } = 1;
        public TextureWrapMode wrapMode { get; set; }
        public float mipMapBias { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>
        /// Always false here, and the size stays as constructed; Unity decodes PNG or JPG data into
        /// the texture and resizes it.
        /// </summary>
        public bool LoadImage(byte[] data) { return false; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class AudioClip : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
