// Stand-in for Unity's static services: Time, Random, PlayerPrefs (in memory), Debug (to Engine.Log),
// Application (OpenURL logs the address; not the editor), QualitySettings, Screen and scene loading.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float timeScale = 1;
        public static float deltaTime => Engine.FrameTime * timeScale;
    }

    public static class Random
    {
        internal static System.Random rng = new System.Random(0);
        /// <summary>An int from min up to, not including, max.</summary>
        public static int Range(int min, int max) => min < max ? rng.Next(min, max) : min;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Debug
    {
        public static bool isDebugBuild => Engine.DevelopmentBuild;
        public static void Log(object message) => Engine.Log(message?.ToString());
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class Application
    {
        public static bool isEditor => false;
        public static void OpenURL(string url) => Debug.Log("Open URL: " + url);
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    /// <summary>A scene load: progress rises over a few frames, then Engine swaps the scene.</summary>
    public class AsyncOperation
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal bool valid;
        public bool IsValid() => valid;
    }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.loading = new AsyncOperation { scene = sceneName };
    }
}
