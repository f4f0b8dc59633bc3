using UnityEngine;

/// <summary>
/// App state in tutorials.
/// </summary>
public class AppStateInTutorials : AppStateBase {

    protected override void _runState()
    {
        base._runState();
        // Clears the UI stack when tutorials start.
        MonoSingletonPersistent<UIManager>.Instance.CleanStack();
    }
}
