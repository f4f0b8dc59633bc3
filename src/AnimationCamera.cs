/// <summary>
/// The mannequin camera positions the tutorial animations use; CamData.PosistionRef names each one.
/// </summary>
public enum AnimationCamera
{
    Default,
    Overview,
    Eyes,
    Lips
}
