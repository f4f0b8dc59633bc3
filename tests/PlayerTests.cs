/*
 * Checks the typed command runner: a command for a hidden or non-interactable button is refused
 * with a message and changes nothing, while an indexed command such as OverviewAnswer#1 taps that
 * answer and returns null.
 */
using Xunit;

/// <summary>The player's typed taps: the N-th of a screen's components, and the buttons that can't be tapped.</summary>
public class PlayerTests
{
    [Fact]
    public void TypedRunLookOnAnUnpaidStyleIsRefused()
    {
        App.StartReturningUser();
        UIManager.Instance.ShowBrowseLooks(false, false, DataManager.Instance.Styles.GetStyle(StringIDs.ID_STYLE_NATURAL));
        App.Run(0.5f);
        // Natural is not paid for, so its Run Look button is refused and no look is saved.
        Assert.Equal("refused: UIBrowseLooks.RunLook: its button BtnRunLook is hidden or not interactable", Commands.Run("UIBrowseLooks.RunLook"));
        App.Run();
        Assert.Equal("Browse Looks", App.Screen);
        Assert.Empty(UserData.Current.Data.Looks);
    }

    [Fact]
    public void TypedNumberTapsThatOverviewAnswer()
    {
        App.RunLook();
        Assert.Null(Commands.Run("OverviewAnswer#1.OnSelect"));
        Assert.Equal("Would you like to bronze or contour your face?", UIManager.Instance.StageOverview.QuestionText.text);
    }
}
