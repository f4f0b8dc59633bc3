using UnityEngine;

// This stores the current save data at runtime and sees the state of the save file.
public class SessionData
{
    // - Session Data
    public bool FirstSession = true;
    public bool IsFirstMask = true; // Mask Variable : Shows help tooltips when view the mask mode for the first time in a given session
    public bool IsFirstTip = true;  // Tip Variable : Showss help tooltips when viewiing a tip for the first time in a given session
    public bool IsFirstTutorial = true; // Tutorial Variable : Shows help tooltips when accessing the UITutorial section for the first time in a given session
    public bool IsFirstStageOverview = true;
    public bool IsFirstContour;
    public bool IsFirstOcter = true;
    public bool IsFirstRequiredProducts = true;
    public bool IsFirstMannequinCreation = true;

    /// <summary>
    /// Subscribes to static Observer events that are never unsubscribed here, so Observer keeps
    /// this instance referenced for the rest of the app's life.
    /// </summary>
    public SessionData()
    {
        // Checks if first time on the aprticular screen for the session
        Observer.UIChange += _onUIOpened;
        Observer.TipShow += _onTipChage;
    }

    /// <summary>
    /// Flags only ever change from true to false within a session; a new SessionData on each load
    /// resets them.
    /// </summary>
    private void _onUIOpened(System.Type type)
    {
        // For each UI screen toggle its first-visit flag when opened

        if (type == typeof(UIBrowseLooks))
        {
            // Opening the browse looks screen clears the mask flag.
            IsFirstMask = false;
        }
        else if (type == typeof(UITutorials))
        {
            IsFirstTutorial = false;
        }
        else if (type == typeof(UIStageOverview))
        {
            IsFirstStageOverview = false;
        }
        else if (type == typeof(UIOcter))
        {
            IsFirstOcter = false;
        }
        else if (type == typeof(UIRequiredProducts))
        {
            IsFirstRequiredProducts = false;
        }
        else if (type == typeof(UIMannequinCreation))
        {
            IsFirstMannequinCreation = false;
        }
    }

    private void _onTipChage()
    {
        IsFirstTip = false;
    }
}
