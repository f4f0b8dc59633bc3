using UnityEngine;

/// <summary>
/// App state base.
/// </summary>
public class AppStateBase{

    /// <summary>
    /// Sets up the state. Fired in the first frame a state is loaded
    /// </summary>
    public void OnStateSet()
    {
        _onStateSet();
    }
    /// <summary>
    /// Runs the state. Fired in the second frame a state is loaded effectivly running the state
    /// </summary>
    public void RunState()
    {
        _runState();
    }

    /// <summary>
    /// Ends the state. Explictly fire when a state is being changed (in the AppController)
    /// </summary>
    public void OnStateEnd()
    {
        _onStateEnd();
    }

    protected virtual void _onStateSet() { }
    protected virtual void _runState() { }
    protected virtual void _onStateEnd() { }
    
}
