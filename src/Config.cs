using UnityEngine;

public class Config {

    /// <summary>
    /// Global switches read directly by the data loaders.
    /// </summary>
    public static bool IN_APP_PURCHASING = false;
    public static bool LINK_ANIMATIONS = true;

    /// <summary>
    /// The address IAPManager opens to check for an internet connection.
    /// </summary>
    public static string INTERNET_CHECK_URL = "http://www.google.com";
}
