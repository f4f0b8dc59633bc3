// The start: does the Unity player's part for the app's scripts (see README). Builds the scene, runs the
// frame loop and takes typed commands `Type.Method [args]` on standard input.
public static class Program
{
    public static void Main(string[] args)
    {
        Scene.Build();
        UnityEngine.PlayerLoop.Run(1f);
    }
}
