using UnityEngine;

public class Config {

    /// <summary>
    /// Global switches read directly by the data loaders.
    /// </summary>
    public static bool IN_APP_PURCHASING = false;
    public static bool LINK_ANIMATIONS = true;
}
