/*
 * Startup state: running it shows the loading screen, loads data, initialises the Facebook helper
 * and starts purchasing setup with _onLoaded as callback, where user data loads and the loading
 * screen hides.
 */
using UnityEngine;

/// <summary>
/// App state init.
/// </summary>
public class AppStateInit : AppStateBase {
    protected override void _onStateSet()
    {
        base._onStateSet();
        Debug.Log("AppStateInit");
    }

    protected override void _runState()
    {
        base._runState();
        MonoSingletonPersistent<UIManager>.Instance.ToggleLoadingScreen(true);
        MonoSingletonPersistent<DataManager>.Instance.LoadData();
		var facebookHelper = new FacebookHelper();
		facebookHelper.Init();
        IAPManager.Instance.InitializePurchasing(_onLoaded);
    }

    void _onLoaded() {
        UserData.Current.LoadData();
        MonoSingletonPersistent<UIManager>.Instance.ToggleLoadingScreen(false);

    }

}
