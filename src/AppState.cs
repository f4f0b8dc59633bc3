/// <summary>
/// The top level states of the app. Init is not the default value, so AppController's first
/// SetState(Init) runs.
/// </summary>
public enum AppState
{
    None,
    Init,
    NewUser,
    ExsistingUser,
    InTutorials,
    MainMenu
}
