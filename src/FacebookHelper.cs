/*
 * Initializes the Facebook SDK and reports app activation once initialization completes; the hide
 * callback does nothing.
 */
using Facebook.Unity;
using UnityEngine;

public class FacebookHelper
{
    public void Init()
    {
        FB.Init(this.OnInitComplete, this.OnHideUnity);
        Debug.Log("Init");

    }

    private void OnInitComplete()
    {
        FB.ActivateApp();
    }

    private void OnHideUnity(bool isGameShown)
    {
    }
}
