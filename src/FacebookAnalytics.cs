using System;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Static wrapper over FB.LogAppEvent; each method sends one named event with a string-keyed
/// parameter set and no value to sum.
/// </summary>
public class FacebookAnalytics
{
    /// <summary>
    /// Set only by TrialStarted and cleared by TrailEnded, so an "Ended" event is sent at most once
    /// per started trial.
    /// </summary>
    private static bool _trial;

    /// <summary>
    /// ItemPurchasedProgress sends the member name via ToString(), so renaming a member changes the
    /// value recorded in analytics.
    /// </summary>
    public enum PurchaseProgress
    {
        FirstCLick,
        SecondClick,
        ThirdClick,
        Cancelled,
    }

    /// <summary>
    /// totalTime is whole seconds since the ticker began, e.g. 15 after the third tick.
    /// </summary>
    public static void TutorialTick(string UIName, int totalTime)
    {
        const string eventName = "Tutorial Update";

        var parameters = new Dictionary<string, object> {
            ["UI Name"] = UIName, ["Time Elapsed"] = totalTime
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }
    
    public static void TutorialMilestone(string state)
    {
        const string eventName = "Tutorial Milestone";

        var parameters = new Dictionary<string, object> {
            ["Tutorial State"] = state
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }
    
    public static void SkinToneSelectedEvent(string skinTone)
    {
        const string eventName = "Skin Tone Selected";

        var parameters = new Dictionary<string, object> {
            ["Skin Tone Name"] = skinTone
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }
    
    public static void StyleSelectedEvent(string style)
    {
        const string eventName = "Style Selected";

        var parameters = new Dictionary<string, object> {
            ["Style Name"] = style
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }
    


    public static void LookSelectedEvent(string look)
    {
        const string eventName = "Look Selected";

        var parameters = new Dictionary<string, object> {
            ["Look Name"] = look
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }
    
    public static void ARInstructionsConfirmed(string state)
    {
        const string eventName = "AR Instructions";

        var parameters = new Dictionary<string, object> {
            ["State"] = state
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }
    
    /// <summary>
    /// Reported as text such as "SecondClick" rather than the enum's integer value.
    /// </summary>
    public static void ItemPurchasedProgress(PurchaseProgress progress)
    {
        const string eventName = "Purchase Stage";

        var parameters = new Dictionary<string, object> {
            ["Purchase Progress"] = progress.ToString()
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }
    
    public static void PurchaseFailed(string item, string reason)
    {
        const string eventName = "Purchase Failed";

        var parameters = new Dictionary<string, object> {
            ["Purchase Name"] = item,
            ["Failure Reason"] = reason
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }

    /// <summary>
    /// TrialStarted, TrialProgress and TrailEnded share the "Trial Progress" event name and differ
    /// only by the "Trial Stage" parameter.
    /// </summary>
    public static void TrialStarted(string lookName)
    {
        const string eventName = "Trial Progress";
        
        var parameters = new Dictionary<string, object> {
            ["Trial Stage"] = "Start",
            ["Trial Information"] = lookName
        };
        
        FB.LogAppEvent(eventName, null, parameters);
        // Set after logging so that TrailEnded reports an end only when a start was recorded
        // first.
        _trial = true;
    }
    
    /// <summary>
    /// Not gated by _trial, so steps are logged even when no trial was started.
    /// </summary>
    public static void TrialProgress(string stepInfo)
    {
        const string eventName = "Trial Progress";
        
        var parameters = new Dictionary<string, object> {
            ["Trial Stage"] = "Next Step",
            ["Trial Information"] = stepInfo
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }
    
    /// <summary>
    /// With no active trial nothing is sent, so repeated calls log only one "Ended".
    /// </summary>
    public static void TrailEnded(string cause)
    {
        if (_trial)
        {
            const string eventName = "Trial Progress";
            
            var parameters = new Dictionary<string, object> {
                ["Trial Stage"] = "Ended",
                ["Trial Information"] = cause
            };
            
            FB.LogAppEvent(eventName, null, parameters);
        }

        // Cleared unconditionally; a later call stays silent until TrialStarted runs again.
        _trial = false;
    }
    
    public static void ButtonClicked(string buttonID, string UIName)
    {
        const string eventName = "Button Pressed";

        var parameters = new Dictionary<string, object> {
            ["Button ID"] = buttonID,
            ["UI Name"] = UIName
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }
    
    public static void MakeupTutorialStepComplete(string style, string stageName, string stepInfo)
    {
        const string eventName = "Makeup Tutorial Progress";

        var parameters = new Dictionary<string, object> {
            ["Style Name"] = style,
            ["Stage Name"] = stageName,
            ["Makeup Step"] = stepInfo
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }
}
