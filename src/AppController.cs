using UnityEngine;

/// <summary>
/// App controller.
/// 
/// this class focuses on the top level state of the app
/// when we start up the app, first time or not, what do we do?
/// </summary>
public class AppController : MonoSingletonPersistent<AppController>
{
    public AppState State { get; private set; }

    AppStateBase _state;

    void Awake()
    {
        _awake();
    }

    void Start()
    {
        SetState(AppState.Init);
    }


    /// <summary>
    /// Setting the current state again does nothing. Init is the enum's default value, so the first
    /// SetState(Init) from Start is skipped unless that default differs.
    /// </summary>
    public void SetState(AppState state)
    {
        if (state != State)
        {
            switch (state)
            {
                case AppState.Init:
                    _setState(new AppStateInit());
                    break;
                case AppState.NewUser:
                    _setState(new AppStateNewUser());
                    break;
                case AppState.ExsistingUser:
                    _setState(new AppStateExsistingUser());
                    break;
                case AppState.InTutorials:
                    _setState(new AppStateInTutorials());
                    break;
                case AppState.MainMenu:
                    _setState(new AppStateMainMenu());
                    break;
                default:
                    _setState(new AppStateBase());
                    break;
            }
			// State is assigned after OnStateSet and before RunState, so code running inside
			// RunState already sees the new value.
			State = state;
            _state.RunState();
        }
    }
		
	/// <summary>
	/// Ends the old state before the new one is set up, so teardown never overlaps.
	/// </summary>
	private void _setState(AppStateBase newState)
	{
		if (_state != null)
		{
			_state.OnStateEnd();
		}
		_state = newState;
		_state.OnStateSet();
	}
}
