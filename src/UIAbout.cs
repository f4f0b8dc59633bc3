/*
 * About screen whose button handlers open the website, a pre-addressed mail draft and the privacy
 * page. Each handler logs the click to analytics under this screen's name.
 */
using UnityEngine;
using System;

public class UIAbout : UIBase 
{
    private const string URL_EMAIL = "contact@lookguide.example";
    private const string URL_INFORMATION = "www.lookguide.example";
    private const string URL_PRIVACY = "www.lookguide.example?open=terms-and-conditions";

    public override string GetScreenName() {
        return AnalyticStringData.SCREEN_ABOUT;
    }

    public void OnMoreInformation()
    {
		Application.OpenURL("http://www.lookguide.example");
        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_MORE_INFO, GetScreenName());
    }

    public void OnContact()
    {
        // EscapeURL encodes spaces as '+', which a mailto link would keep literally, so they are
        // swapped for %20 before the link is built.
        string _escaped = WWW.EscapeURL(URL_EMAIL).Replace("+", "%20");
        Application.OpenURL("mailto:" + _escaped + "?subject=&body=");
        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_CONTACT, GetScreenName());
    }

    public void OnPrivacy() {
		Application.OpenURL("http://www.lookguide.example?open=terms-and-conditions");
        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_PRIVACY, GetScreenName());
    }
}
