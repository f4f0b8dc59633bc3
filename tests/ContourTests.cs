using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The contouring session: bought before it runs (only a test's own receipt pays), then run from the
/// consultation, the look book and the stage overview.</summary>
public class ContourTests
{
    static PurchasePanel _purchasePanel()
    {
        Assert.True(UIManager.Instance.StylePurchase.gameObject.activeSelf);
        return Assert.IsType<ContourPurchasePanel>(UIManager.Instance.StylePurchase.Content.GetComponentsInChildren<PurchasePanel>().Single());
    }

    /// <summary>On to the tutorial and through its two steps.</summary>
    static void _throughTheTutorial()
    {
        App.ToTutorial();
        App.Run(1f);
        UIManager.Instance.Tutorials.NextStep();
        App.Run(1f);
        UIManager.Instance.Tutorials.NextStep();
    }

    [Fact]
    public void ContourAnswerIsBoughtFirstThenRunsTheSessionToTheLookBook()
    {
        App.StartReturningUser();
        var ui = UIManager.Instance;
        var handler = ui.Questions.QHandler;
        ui.StartMenu.StartNewLook();
        App.Run(4f);
        // Unpaid: the contouring purchase, whose buy attempt fails; the question stays.
        handler.OnButtonClicked(3);
        App.Run(0.5f);
        _purchasePanel().Buy();
        App.Run(0.5f);
        Assert.StartsWith("Purchase Failed", ui.QuestionPopup.Question.text);
        ui.QuestionPopup.OnNo();
        Assert.False(ui.StylePurchase.gameObject.activeSelf);
        Assert.Equal("Questions Screen", App.Screen);

        UnityPurchasing.SetReceiptForTest(IAPManager.PurchaseID_Contouring, "test receipt");
        try
        {
            handler.OnButtonClicked(3);
            App.Run(4f);
            Assert.Equal("Contouring", ui.StageOverview.StageText.text);
            Assert.Equal(new[] { "VIEW STAGE" }, App.Answers());
            ui.StageOverview.Answers[0].OnSelect();
            App.Run(1.5f);
            // The first contouring since the purchase screen explains itself.
            Assert.True(ui.InstructionsPopup.Instructions[(int)InstructionsPopup.InstructionType.Contour].activeInHierarchy);
            ui.InstructionsPopup.Hide();

            // Both steps guide on the live face, with masks for the mannequin's face (oval) and nose (thin).
            var mask = FaceTracker.Instance.ARMask;
            var targets = new[] { _SetMask._QuadMask.TopRight, _SetMask._QuadMask.BottomLeft };
            _throughTheTutorial();
            Assert.Equal(CameraController.CameraState.VisageFull, CameraController.Instance.State);
            Assert.Equal(targets, mask._ContourLookData._ArStageData.Select(s => s._Mask._SetMask._MaskTarget));
            Assert.Equal(targets, mask._ContourHighLowLookData._ArStageData.Select(s => s._Mask._SetMask._MaskTarget));
            Assert.Equal("Look Book", App.Screen);
            Assert.Empty(UserData.Current.Data.Looks);
            Assert.Empty(PlayerLoop.Exceptions);

            ui.LookBook.OnContourMe();
            Assert.Equal("Contouring", ui.StageOverview.StageText.text);
            Assert.Equal("SOFT SCULPT", ui.StageOverview.LookText.text);
        }
        finally { UnityPurchasing.ClearReceiptsForTest(); }

        // The look book's new look asks the style, then browses its looks.
        ui.ShowLookBook(false, false, new UserLookDataItem[0]);
        ui.LookBook.OnNewLook();
        App.Run(4f);
        handler.OnButtonClicked(0);
        App.Run(4f);
        Assert.Equal("Browse Looks", App.Screen);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void TheOverviewsContourOptionAndViewAskForThePurchaseFirst()
    {
        App.ResumeLook("ID_Stage_Bronzer", "ID_Stage_Foundation");
        var ui = UIManager.Instance;
        var overview = ui.StageOverview;
        overview.Answers[1].OnSelect();
        _purchasePanel();
        Assert.Equal(new[] { "BRONZER", "CONTOUR" }, App.Answers());
        ui.StylePurchase.Back();

        try
        {
            UnityPurchasing.SetReceiptForTest(IAPManager.PurchaseID_Contouring, "test receipt");
            overview.Answers[1].OnSelect();
            Assert.Equal("Contouring", overview.StageText.text);
            Assert.Equal(new[] { "VIEW STAGE", "SKIP TO EYEBROW FILLING" }, App.Answers());
            // Without the receipt (refunded) viewing asks again.
            UnityPurchasing.SetReceiptForTest(IAPManager.PurchaseID_Contouring, null);
            overview.Answers[0].OnSelect();
            _purchasePanel();
            Assert.Equal("Makeup Stage Overview", App.Screen);

            // Bought, the stage runs in the look's own session and the look goes on to the eyebrows.
            UnityPurchasing.SetReceiptForTest(IAPManager.PurchaseID_Contouring, "test receipt");
            overview.Answers[0].OnSelect();
            App.Run(1.5f);
            _throughTheTutorial();
            Assert.Equal("Eyebrow Filling", overview.StageText.text);
            Assert.Equal(new[] { "ID_Stage_Foundation", "ID_Stage_Contouring" }, UserData.Current.Data.Looks.Single().CompletedStages);
            Assert.Empty(PlayerLoop.Exceptions);
        }
        finally { UnityPurchasing.ClearReceiptsForTest(); }
    }
}
