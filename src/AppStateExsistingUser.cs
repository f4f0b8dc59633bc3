/*
 * State for returning users: setting it logs its name, and running it marks the session as not the
 * first and shows the start menu.
 */
using UnityEngine;

/// <summary>
/// App state exsisting user.
/// </summary>
public class AppStateExsistingUser : AppStateBase {

    protected override void _onStateSet()
    {
        base._onStateSet();
        Debug.Log("AppStateExsistingUser");
    }

    protected override void _runState()
    {
        base._runState();
        UserData.Current.Session.FirstSession = false;
        MonoSingletonPersistent<UIManager>.Instance.ShowStartMenu(false, true);
    }
}
