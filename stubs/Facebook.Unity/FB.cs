// Stand-in for the Facebook SDK (Facebook.Unity), used by the app for analytics. Nothing is sent: Init
// completes at once, and ActivateApp and LogAppEvent write the event, with its parameters, to the log.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        /// <summary>Completes at once: onInitComplete is called.</summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp() { Debug.Log("FB.ActivateApp"); }

        /// <summary>Logs e.g. "FB.LogAppEvent: Tutorial Milestone {Tutorial State=Started}".</summary>
        public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
        {
            string line = "FB.LogAppEvent: " + logEvent;
            if (valueToSum.HasValue) line += " " + valueToSum.Value.ToString(CultureInfo.InvariantCulture);
            if (parameters != null)
                line += " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + (p.Value == null ? "null" : System.Convert.ToString(p.Value, CultureInfo.InvariantCulture)))) + "}";
            Debug.Log(line);
        }
    }
}
