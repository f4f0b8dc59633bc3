/// <summary>
/// How a tutorial animation runs: once, or once on each side (mirrored).
/// </summary>
public enum AnimationType
{
    Once,
    Mirror
}
