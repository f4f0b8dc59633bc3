/// <summary>
/// What AudioManager.Play clears before queueing: nothing, the clips of its layer, or every clip.
/// </summary>
public enum AudioClear
{
    none,
    layer,
    all
}
