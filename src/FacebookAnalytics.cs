/*
 * Sends app events to Facebook through the SDK's event logger. Each static method builds a new
 * parameter dictionary keyed by constants from AnalyticStringData and logs it under a fixed event
 * id, with no value to sum. Only the trial methods share state: a static flag set when a trial
 * starts decides whether an end is reported. Trial start, step and end all log under one event id,
 * and a stage parameter tells them apart.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;

public class FacebookAnalytics
{
    /// <summary>
    /// Set by TrialStarted and cleared by TrailEnded. It keeps an end event from being logged when
    /// no start has been logged since the last end. Because it is static, every caller shares it.
    /// </summary>
    private static bool _trial;

    /// <summary>
    /// Values are sent as their member names via ToString, so renaming a member changes the string
    /// that reaches the analytics backend.
    /// </summary>
    public enum PurchaseProgress
    {
        FirstCLick,
        SecondClick,
        ThirdClick,
        Cancelled,
    }

    /// <summary>
    /// totalTime is whatever the caller passes. TutorialTicker sends elapsed seconds in five-second
    /// steps, together with the current UI name.
    /// </summary>
    public static void TutorialTick(string UIName, int totalTime)
    {
        const string eventName = AnalyticStringData.EVENT_ID_TUTORIAL_UPDATE;

        var parameters = new Dictionary<string, object> {
            [AnalyticStringData.PARAM_UI_NAME] = UIName, [AnalyticStringData.PARAM_TUTORIAL_TIME] = totalTime
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }
    
    public static void TutorialMilestone(string state)
    {
        const string eventName = AnalyticStringData.EVENT_ID_TUTORIAL_MILESTONE;

        var parameters = new Dictionary<string, object> {
            [AnalyticStringData.PARAM_TUTORIAL_UPDATE] = state
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }
    
    public static void SkinToneSelectedEvent(string skinTone)
    {
        const string eventName = AnalyticStringData.EVENT_ID_SKIN_TONE_SELECTED;

        var parameters = new Dictionary<string, object> {
            [AnalyticStringData.PARAM_ID_SKIN_TONE] = skinTone
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }
    
    public static void StyleSelectedEvent(string style)
    {
        const string eventName = AnalyticStringData.EVENT_ID_STYLE_SELECTED;

        var parameters = new Dictionary<string, object> {
            [AnalyticStringData.PARAM_ID_STYLE_NAME] = style
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }
    


    public static void LookSelectedEvent(string look)
    {
        const string eventName = AnalyticStringData.EVENT_ID_LOOK_SELECTED;

        var parameters = new Dictionary<string, object> {
            [AnalyticStringData.PARAM_ID_LOOK_NAME] = look
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }
    
    public static void ARInstructionsConfirmed(string state)
    {
        const string eventName = AnalyticStringData.EVENT_ID_AR_INSTRUCTIONS;

        var parameters = new Dictionary<string, object> {
            [AnalyticStringData.PARAM_ID_AR_POPUP_STATE] = state
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }
    
    /// <summary>
    /// Example: ItemPurchasedProgress(PurchaseProgress.Cancelled) logs the purchase-stage event
    /// with the progress parameter "Cancelled".
    /// </summary>
    public static void ItemPurchasedProgress(PurchaseProgress progress)
    {
        const string eventName = AnalyticStringData.EVENT_ID_PURCHASE_STAGE;

        var parameters = new Dictionary<string, object> {
            [AnalyticStringData.PARAM_ID_PURCHASE_PROGRESS] = progress.ToString()
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }
    
    public static void PurchaseFailed(string item, string reason)
    {
        const string eventName = AnalyticStringData.EVENT_ID_PURCHASE_FAILED;

        var parameters = new Dictionary<string, object> {
            [AnalyticStringData.PARAM_ID_PURCHASE_NAME] = item,
            [AnalyticStringData.PARAM_ID_PURCHASE_FAILED] = reason
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }

    /// <summary>
    /// Opens a trial: logs stage "Start" with the look name, then sets the flag so that a later
    /// TrailEnded will report.
    /// </summary>
    public static void TrialStarted(string lookName)
    {
        const string eventName = AnalyticStringData.EVENT_ID_TRIAL_PROGRESS;
        
        var parameters = new Dictionary<string, object> {
            [AnalyticStringData.PARAM_ID_TRIAL_STAGE] = "Start",
            [AnalyticStringData.PARAM_ID_TRIAL_INFO] = lookName
        };
        
        FB.LogAppEvent(eventName, null, parameters);
        _trial = true;
    }
    
    /// <summary>
    /// Logs stage "Next Step" under the same event id as start and end. It does not check the flag,
    /// so steps are sent even outside a started trial.
    /// </summary>
    public static void TrialProgress(string stepInfo)
    {
        const string eventName = AnalyticStringData.EVENT_ID_TRIAL_PROGRESS;
        
        var parameters = new Dictionary<string, object> {
            [AnalyticStringData.PARAM_ID_TRIAL_STAGE] = "Next Step",
            [AnalyticStringData.PARAM_ID_TRIAL_INFO] = stepInfo
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }
    
    public static void TrailEnded(string cause)
    {
        // Logs stage "Ended" only while a trial is open, and the flag is cleared either way.
        // Example: TrialStarted followed by TrailEnded twice logs one end event, and TrailEnded
        // with no prior start logs nothing.
        if (_trial)
        {
            const string eventName = AnalyticStringData.EVENT_ID_TRIAL_PROGRESS;
            
            var parameters = new Dictionary<string, object> {
                [AnalyticStringData.PARAM_ID_TRIAL_STAGE] = "Ended",
                [AnalyticStringData.PARAM_ID_TRIAL_INFO] = cause
            };
            
            FB.LogAppEvent(eventName, null, parameters);
        }

        _trial = false;
    }
    
    /// <summary>
    /// UIName uses the same parameter key as TutorialTick, so both events carry the screen name
    /// under one key.
    /// </summary>
    public static void ButtonClicked(string buttonID, string UIName)
    {
        const string eventName = AnalyticStringData.EVENT_ID_BUTTON_PRESSED;

        var parameters = new Dictionary<string, object> {
            [AnalyticStringData.PARAM_BUTTON_ID] = buttonID,
            [AnalyticStringData.PARAM_UI_NAME] = UIName
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }
    
    /// <summary>
    /// The style uses the same key as StyleSelectedEvent, and the stage name and step info are
    /// passed through unchanged.
    /// </summary>
    public static void MakeupTutorialStepComplete(string style, string stageName, string stepInfo)
    {
        const string eventName = AnalyticStringData.EVENT_ID_MAKEUP_TUTORIAL_UPDATE;

        var parameters = new Dictionary<string, object> {
            [AnalyticStringData.PARAM_ID_STYLE_NAME] = style,
            [AnalyticStringData.PARAM_ID_STAGE_NAME] = stageName,
            [AnalyticStringData.PARAM_MAKEUP_STEP_INFO] = stepInfo
        };
        
        FB.LogAppEvent(eventName, null, parameters);
    }
}
