// Stand-in for the Unity engine's smaller namespaces: SceneManagement (one scene), Assertions.Must and
// Analytics (Unity's own analytics: events are written to the log).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return true; } }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = "Main", buildIndex = 0 }; }
    }
}

namespace UnityEngine.Assertions.Must
{
    public static class MustExtensions
    {
        public static void MustBeTrue(this bool value) { if (!value) throw new System.Exception("Assertion failed: value was false"); }
        public static void MustNotBeNull<T>(this T value) where T : class { if (value == null) throw new System.Exception("Assertion failed: value was null"); }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Debug.Log("Analytics.CustomEvent: " + customEventName);
            return AnalyticsResult.Ok;
        }
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics.CustomEvent: " + customEventName + " " + string.Join(", ", eventData));
            return AnalyticsResult.Ok;
        }
    }
}
