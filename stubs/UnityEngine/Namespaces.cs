// Stand-in for the Unity engine's smaller namespaces: SceneManagement and Assertions.Must (src only has a
// using of each: an empty class keeps the namespace) and Analytics (Unity's own analytics: events are
// written to the log).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.Assertions.Must
{
    public static class MustExtensions { }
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
    }
}
