using UnityEngine;

public class UIMainMenu : UIBase
{
    public override string GetScreenName()
    {
        return "Main Menu";
    }

    public void ShowMenu()
    {
        UIManager.Instance.ShowMainMenu(false, true);
    }

    public void Back()
    {
        UIManager.Instance.ShowPrevious();

        FacebookAnalytics.ButtonClicked("Previous", GetScreenName());
    }

    public void ShowHowtoUse()
    {
        UIManager.Instance.ShowHowToUse(false, true);
        // Opens the guide, then shows the main menu with the first argument true, unlike the other
        // calls here.
        UIManager.Instance.ShowMainMenu(true, false);

        FacebookAnalytics.ButtonClicked("How to Use", GetScreenName());
    }

    public void ShowLookBook()
    {
        UIManager.Instance.ShowLookBook(false, true, UserData.Current.Data.Looks.ToArray());

        FacebookAnalytics.ButtonClicked("Look Book", GetScreenName());
    }

    public void ShowEditMannequin()
    {
        // Editing the mannequin during a tutorial ends that tutorial, so the user is asked first.
        if(AppController.Instance.State == AppState.InTutorials)
        {
            System.Action completeAction = () =>
            {
                UIManager.Instance.ShowMannequinCreator(false, false, UserData.Current.Data.GetActiveMannequin()); 
                // The stack is cleaned after the creator opens so the stopped tutorial cannot be
                // reached with Back.
                UIManager.Instance.CleanStack();
                AppController.Instance.SetState(AppState.MainMenu);
            };        

            QuestionPopupParams q = new QuestionPopupParams("This action will stop your currently active tutorial. Do you wish to continue?", 
                new QuestionPopupData("Yes", completeAction),
                new QuestionPopupData("No"));

            q.PopupPos = QuestionPopup.PopupPosition.Mid; 

            UIManager.Instance.ShowYesNoQuestionPopup(q);
        }
        else
        {
            UIManager.Instance.ShowMannequinCreator(false, false, UserData.Current.Data.GetActiveMannequin());            
        }

        FacebookAnalytics.ButtonClicked("Mannequin Builder", GetScreenName());

    }

    public void ShowPersonalSettings()
    {
        UIManager.Instance.ShowUserSettings(false, true);

        FacebookAnalytics.ButtonClicked("Personal Settings", GetScreenName());
    }

    public void ShowWishlist()
    {
        UIManager.Instance.ShowWishList(false, true);

        FacebookAnalytics.ButtonClicked("Wishlist", GetScreenName());
    }

    public void ShowTipsAndTricks()
    {
        UIManager.Instance.ShowTipsAndTricks(false, true);

        FacebookAnalytics.ButtonClicked("Tips & Ticks", GetScreenName());
    }

    public void ShowGlossary()
    {
        UIManager.Instance.ShowGlossary(false,true); 

        FacebookAnalytics.ButtonClicked("Glossary", GetScreenName());
    }

    public void ShowAbout()
    {
        UIManager.Instance.ShowAbout(false, false);

        FacebookAnalytics.ButtonClicked("About", GetScreenName());
    }

    protected override void _onShow()
    {
        base._onShow();
    }

    protected override void _init()
    {
        base._init();
    }

    protected override void _setData(params object[] args)
    {
        base._setData(args);
    }
}
