using UnityEngine;

/// <summary>
/// App state main menu.
/// 
/// this class focuses on the state of the app in the main menu, simple click and go.
/// </summary>
public class AppStateMainMenu : AppStateBase {
    protected override void _onStateSet()
    {
        base._onStateSet();
        Debug.Log("AppStateMainMenu");
        
    }

    protected override void _runState()
    {
        base._runState();
    }
}
