/*
 * Drives the browse-looks screen and the in-app purchase managers end to end through the App and
 * PlayerLoop test harness, checking screen names, widget state, logged debug lines and collected
 * exceptions. Most tests open the screen through _browse, which starts the app for a new or
 * returning user, shows one style and checks that the screen took. Purchases go through whichever
 * IAPManager singleton is current: the release store, which answers PurchasingUnavailable unless
 * UnityPurchasing holds a test receipt, or the development store, created when the debug-build
 * flag is set before the cached instance is cleared. Tests that set receipts or the debug flag
 * undo them in finally blocks, so later tests start from the unpaid release store.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class BrowseTests
{
    /// <summary>A new user past the intro (whose queued questions would replace the screen), or a returning
    /// user, on the browse screen of the style.</summary>
    static UIBrowseLooks _browse(string styleId, bool newUser = true)
    {
        if (newUser) App.Start(seconds: 9f);
        else App.StartReturningUser();
        // Clearing the exceptions gathered during start-up means each test's Assert.Empty covers
        // only what happened from the browse screen on.
        PlayerLoop.Exceptions.Clear();
        UIManager.Instance.ShowBrowseLooks(false, false, DataManager.Instance.Styles.GetStyle(styleId));
        App.Run();
        // Checking the screen name here makes a caller fail at setup rather than at a later, less
        // clear assertion.
        Assert.Equal("Browse Looks", App.Screen);
        return UIManager.Instance.BrowseLooks;
    }

    [Fact]
    public void BrowsingWrapsThroughTheLooksAndBuildsEachOnTheMask()
    {
        var browse = _browse(StringIDs.ID_STYLE_BRIDAL, newUser: false);
        var style = DataManager.Instance.Styles.GetStyle(StringIDs.ID_STYLE_BRIDAL);
        // The expected colours depend on the mannequin's skin tone, so they are read for the same
        // tone the screen used.
        var tone = UserData.Current.Data.GetActiveMannequin().SkinColour.Tone;
        // The lipstick material on the face tracker shows whether the look was actually built on
        // the AR mask, not only listed in the panel.
        var lipstick = FaceTracker.Instance.Lipstick.GetComponent<MeshRenderer>().sharedMaterial;
        // Checks that look i is on show: its upper-cased name, its swatch colours for the tone in
        // order, its lipstick colour on the mask, and the toggle still offering the switch to AR.
        System.Action<int> shows = i =>
        {
            Assert.Equal(style.Looks[i].LookName.ToUpper(), browse.LookName.text);
            Assert.Equal(style.Looks[i].LookColours.GetColours(tone), browse.Colours.Select(c => c.color));
            Assert.Equal(style.Looks[i].LookColours.GetColour(tone, MakeupColourGroup.ColourProperty.Lipstick), lipstick.color);
            Assert.Same(browse.SwitchToAR, browse.ARToggle.sprite);
        };
        // Bridal is unpaid here, so the screen offers buy and trial but not run.
        Assert.True(browse.BtnBuyLook.gameObject.activeSelf && browse.BtnTrialLook.gameObject.activeSelf);
        Assert.False(browse.BtnRunLook.gameObject.activeSelf);
        shows(0);
        browse.NextLook();
        shows(1);
        // Guards against both looks sharing colours, which would let shows(1) pass without the
        // look changing.
        Assert.NotEqual(style.Looks[0].LookColours.GetColours(tone), browse.Colours.Select(c => c.color));
        // Next from look 1 gives look 0 and previous from look 0 gives look 1, so the looks wrap
        // in both directions: the trace is 0, 1, 0, 1.
        browse.NextLook();
        shows(0);
        browse.PreviousLook();
        shows(1);
        // Toggling swaps the sprite to the camera option; the run that follows checks the switch
        // raises nothing in later frames.
        browse.ToggleMask();
        Assert.Same(browse.SwitchToCam, browse.ARToggle.sprite);
        App.Run();
        Assert.Empty(PlayerLoop.Exceptions);

        // Trial from the look last shown opens the stage overview at the Blusher stage for that
        // look.
        browse.TrialLook();
        App.Run();
        Assert.Equal("Makeup Stage Overview", App.Screen);
        Assert.Equal("Blusher", UIManager.Instance.StageOverview.StageText.text);
        Assert.Equal("ROMANTIC ROSE", UIManager.Instance.StageOverview.LookText.text);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void BuyingOnTheUnpaidStoreOffersTryAgainThenLeavesTheStyleLocked()
    {
        // A new user on Natural: the instructions popup is still up, and BuyLook opens the
        // purchase screen beneath it.
        var browse = _browse(StringIDs.ID_STYLE_NATURAL);
        var ui = UIManager.Instance;
        Assert.True(ui.InstructionsPopup.gameObject.activeSelf);
        browse.BuyLook();
        // Single() fails if the purchase screen built other than one panel for the one product.
        var panel = ui.StylePurchase.Content.GetComponentsInChildren<PurchasePanel>().Single();
        Assert.IsType<LookPurchasePanel>(panel);
        Assert.Equal(IAPManager.PurchaseID_NaturalStyle, panel.Title.text);
        Assert.Equal("£2.99", panel.Price.text);
        Assert.Same(ui.StylePurchase.ImgNatural, panel.ProductImage.sprite);

        // Without a receipt the release store answers PurchasingUnavailable; the load screen stays
        // up behind a question popup.
        panel.Buy();
        App.Run();
        Assert.True(ui.LoadScreen.gameObject.activeSelf);
        Assert.StartsWith("Purchase Failed : 'PurchasingUnavailable'", ui.QuestionPopup.Question.text);
        // Yes retries the purchase, seen as a second BUY PRODUCT log line, which fails the same
        // way and asks again.
        ui.QuestionPopup.OnYes();
        App.Run();
        Assert.Equal(2, Debug.Lines.Count(l => l == "BUY PRODUCT : " + IAPManager.PurchaseID_NaturalStyle));
        Assert.True(ui.QuestionPopup.gameObject.activeSelf);
        // No closes both the purchase and load screens and returns to browse with the style still
        // unbought.
        ui.QuestionPopup.OnNo();
        App.Run();
        Assert.False(ui.StylePurchase.gameObject.activeSelf);
        Assert.False(ui.LoadScreen.gameObject.activeSelf);
        Assert.Equal("Browse Looks", App.Screen);
        Assert.False(IAPManager.Instance.HasPurchased(IAPManager.PurchaseID_NaturalStyle));
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void AReceiptSetByTheTestUnlocksTheStyleAndRunStartsTheLook()
    {
        // The receipt is set before the app starts so the store sees Natural as bought from its
        // first query.
        UnityPurchasing.SetReceiptForTest(IAPManager.PurchaseID_NaturalStyle, "test receipt");
        try
        {
            var browse = _browse(StringIDs.ID_STYLE_NATURAL);
            var iap = IAPManager.Instance;
            Assert.True(iap.HasPurchased(IAPManager.PurchaseID_NaturalStyle));
            // Owning Natural ends bundle eligibility and drops Natural from the available list,
            // leaving the other three in their order.
            Assert.False(iap.EligibleForBundle());
            Assert.Equal(new[] { IAPManager.PurchaseID_EveningStyle, IAPManager.PurchaseID_BridalStyle, IAPManager.PurchaseID_Contouring }, iap.GetAvalibleProducts());
            Assert.True(browse.BtnRunLook.gameObject.activeSelf);
            Assert.False(browse.BtnBuyLook.gameObject.activeSelf || browse.BtnTrialLook.gameObject.activeSelf);
            // A new user running a look goes first to the mannequin builder.
            browse.RunLook();
            App.Run();
            Assert.Equal("Mannequin Builder", App.Screen);

            // A returning user goes straight to the overview of the chosen look, here the second
            // one.
            browse = _browse(StringIDs.ID_STYLE_NATURAL, newUser: false);
            browse.NextLook();
            browse.RunLook();
            App.Run();
            Assert.Equal("Makeup Stage Overview", App.Screen);
            Assert.Equal("SUMMER GLOW", UIManager.Instance.StageOverview.LookText.text);
            Assert.Empty(PlayerLoop.Exceptions);

            // A look already in the look book is not started again.
            var style = DataManager.Instance.Styles.GetStyle(StringIDs.ID_STYLE_NATURAL);
            // Adds look 0 to the look book and reshows the screen; the run that follows is refused
            // with a question popup and the screen stays on browse.
            UserData.Current.Data.NewLook(style, style.Looks[0]);
            UIManager.Instance.ShowBrowseLooks(false, false, style);
            browse.RunLook();
            App.Run();
            Assert.Equal("Browse Looks", App.Screen);
            Assert.StartsWith("This look already exists", UIManager.Instance.QuestionPopup.Question.text);
        }
        finally { UnityPurchasing.ClearReceiptsForTest(); }
    }

    [Fact]
    public void TheStoreAnswersUnpaidAndItsFailuresEndInPopups()
    {
        App.Start(seconds: 0.5f);
        // Without the debug flag the singleton is the release store.
        var iap = Assert.IsType<IAPRelease>(IAPManager.Instance);
        var ui = UIManager.Instance;
        var all = new[] { IAPManager.PurchaseID_NaturalStyle, IAPManager.PurchaseID_EveningStyle, IAPManager.PurchaseID_BridalStyle, IAPManager.PurchaseID_Contouring };
        Assert.Equal(all, iap.GetAvalibleProducts());
        // Method group: HasPurchased must be false for each of the four product ids.
        Assert.DoesNotContain(all, iap.HasPurchased);
        Assert.True(iap.EligibleForBundle());

        // The look book's contouring product is found and gets its own panel; the user cancels at the store.
        bool unlocked = false;
        ui.ShowLookBook(false, false, new UserLookDataItem[0]);
        // The look book's contour button opens the contouring product in its own panel type.
        ui.LookBook.OnContourMe();
        var panel = Assert.IsType<ContourPurchasePanel>(ui.StylePurchase.Content.GetComponentsInChildren<PurchasePanel>().Single());
        Assert.Equal(IAPManager.PurchaseID_Contouring, panel.Title.text);
        Assert.Same(ui.StylePurchase.ImgContour, panel.ProductImage.sprite);
        Assert.True(UserData.Current.Session.IsFirstContour);
        panel.Buy();
        // The failure callback is invoked directly with UserCancelled, as the store would call it
        // on a cancel.
        iap.OnPurchaseFailed(iap.GetProduct(IAPManager.PurchaseID_Contouring), PurchaseFailureReason.UserCancelled);
        App.Run(0.1f);
        Assert.Equal("Purchase Cancelled", ui.QuestionPopup.Question.text);
        // A cancel offers only a yes button, unlike the unavailable failure, which offers retry or
        // no.
        Assert.False(ui.QuestionPopup.NoBtn.gameObject.activeSelf);
        ui.QuestionPopup.OnYes();
        Assert.False(ui.StylePurchase.gameObject.activeSelf || ui.LoadScreen.gameObject.activeSelf);
        Assert.Equal("Look Book", App.Screen);

        // Opened straight from the UI manager with an unlock callback; Back must close the screen
        // without calling it.
        ui.ShowStylePurchase(IAPManager.PurchaseID_BridalStyle, () => unlocked = true);
        Assert.Same(ui.StylePurchase.ImgBridal, ui.StylePurchase.Content.GetComponentsInChildren<PurchasePanel>().Single().ProductImage.sprite);
        ui.StylePurchase.Back();
        Assert.False(ui.StylePurchase.gameObject.activeSelf || unlocked);

        // A product the store does not hold fails at once.
        bool failed = false;
        // An id the store does not hold fails synchronously: the failure callback has run before
        // BuyProductID returns, and the unlock callback never runs.
        iap.BuyProductID("unknown", () => unlocked = true, () => failed = true);
        Assert.True(failed && !unlocked);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void TheDevelopmentStoreSellsInMemoryAndThePurchaseRunsTheLook()
    {
        // The manager caches its instance in the private static _instance; clearing it by
        // reflection makes the next IAPManager.Instance choose its type again under the debug
        // flag.
        var instance = typeof(IAPManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
        Debug.SetDebugBuild(true);
        instance.SetValue(null, null);
        try
        {
            var browse = _browse(StringIDs.ID_STYLE_EVENING);
            var iap = Assert.IsType<IAPDevelopment>(IAPManager.Instance);
            // The development store logs its name when it is created.
            Assert.Contains("IAP DEVELOPMENT", Debug.Lines);
            Assert.False(iap.HasPurchased(IAPManager.PurchaseID_EveningStyle));
            Assert.True(iap.EligibleForBundle());

            browse.BuyLook();
            UIManager.Instance.StylePurchase.Content.GetComponentsInChildren<PurchasePanel>().Single().Buy();
            // The development store completes the buy within one run: the style unlocks and the
            // look goes on to the mannequin builder.
            App.Run();
            Assert.Equal("Mannequin Builder", App.Screen);
            Assert.False(UIManager.Instance.StylePurchase.gameObject.activeSelf || UIManager.Instance.LoadScreen.gameObject.activeSelf);
            Assert.True(iap.HasPurchased(IAPManager.PurchaseID_EveningStyle));
            Assert.False(iap.EligibleForBundle());
            Assert.Equal(new[] { IAPManager.PurchaseID_NaturalStyle, IAPManager.PurchaseID_BridalStyle, IAPManager.PurchaseID_Contouring }, iap.GetAvalibleProducts());

            // Restarting on the same folder loses the purchase, since the development store keeps
            // it only in memory.
            App.Start(freshFolder: false);
            Assert.False(IAPManager.Instance.HasPurchased(IAPManager.PurchaseID_EveningStyle));
        }
        finally
        {
            // Both must be undone, or later tests would keep the development store.
            Debug.SetDebugBuild(false);
            instance.SetValue(null, null);
        }
    }
}
