/// <summary>
/// The four skin tones, in the order of the tone columns and MakeupHandler's skin colours.
/// </summary>
public enum SkinTone
{
    Light,
    White,
    Medium,
    Olive
}
