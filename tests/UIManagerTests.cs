/*
 * Checks UIManager screen navigation (showing, going back and queuing screens) and records each
 * screen type announced through Observer.UIChange.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UIManagerTests
{
    [Fact]
    public void ShowsPushesBackAndQueuesScreens()
    {
        Scene.Build();
        var ui = UIManager.Instance;
        var shown = new List<Type>();
        Action<Type> listen = t => shown.Add(t);
        // Observer.UIChange is reached through the type, so the handler is removed in finally to
        // keep it from outliving this test.
        Observer.UIChange += listen;
        try
        {
            ui.ShowMainMenu(false, false);
            ui.ShowAbout(false, true);
            Assert.Equal("About", ui.GetCurrentUI());
            Assert.False(ui.MainMenu.gameObject.activeSelf);

            ui.ShowPrevious();
            Assert.Equal("Main Menu", ui.GetCurrentUI());
            Assert.False(ui.About.gameObject.activeSelf);
            // With no earlier screen left, going back again keeps Main Menu current.
            ui.ShowPrevious();
            Assert.Equal("Main Menu", ui.GetCurrentUI());

            // As asserted, this call leaves Main Menu current until ShowNext brings About up.
            ui.ShowAbout(true, false);
            Assert.Equal("Main Menu", ui.GetCurrentUI());
            ui.ShowNext();
            Assert.Equal("About", ui.GetCurrentUI());
            ui.ShowPrevious();
            Assert.Equal("About", ui.GetCurrentUI());
            // The two ShowPrevious calls that kept the same screen add no entry.
            Assert.Equal(new[] { typeof(UIMainMenu), typeof(UIAbout), typeof(UIMainMenu), typeof(UIAbout) }, shown);
        }
        finally { Observer.UIChange -= listen; }
    }
}
