/*
 * Main menu whose buttons each open a screen through UIManager and log the click against this
 * screen's name. Editing the mannequin during a tutorial first asks for confirmation. On Yes it
 * opens the mannequin creator, clears the screen stack and sets the app state to MainMenu. The
 * lifecycle overrides only call base.
 */
using UnityEngine;

public class UIMainMenu : UIBase
{
    public override string GetScreenName()
    {
        return AnalyticStringData.SCREEN_MAIN_MENU;
    }

    public void ShowMenu()
    {
        UIManager.Instance.ShowMainMenu(false, true);
    }

    public void Back()
    {
        UIManager.Instance.ShowPrevious();

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_PREVIOUS, GetScreenName());
    }

    public void ShowHowtoUse()
    {
        // How To Use is opened first, then ShowMainMenu is called with its first flag true.
        UIManager.Instance.ShowHowToUse(false, true);
        UIManager.Instance.ShowMainMenu(true, false);

        FacebookAnalytics.ButtonClicked(AnalyticStringData.SCREEN_HOW_TO_USE, GetScreenName());
    }

    public void ShowLookBook()
    {
        // Passes the looks held at the moment of the click.
        UIManager.Instance.ShowLookBook(false, true, UserData.Current.Data.Looks.ToArray());

        FacebookAnalytics.ButtonClicked(AnalyticStringData.SCREEN_LOOK_BOOK, GetScreenName());
    }

    public void ShowEditMannequin()
    {
        if(AppController.Instance.State == AppState.InTutorials)
        {
            // Runs only if the user answers Yes. The creator is opened, then the stack is cleaned,
            // then the state moves to MainMenu, which ends the active tutorial.
            System.Action completeAction = () =>
            {
                UIManager.Instance.ShowMannequinCreator(false, false, UserData.Current.Data.GetActiveMannequin()); 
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

        // Logged in both branches, before any answer to the popup.
        FacebookAnalytics.ButtonClicked(AnalyticStringData.SCREEN_MANNEQUIN, GetScreenName());

    }

    public void ShowPersonalSettings()
    {
        UIManager.Instance.ShowUserSettings(false, true);

        FacebookAnalytics.ButtonClicked(AnalyticStringData.SCRREN_PERSONAL_SETTINGS, GetScreenName());
    }

    public void ShowWishlist()
    {
        UIManager.Instance.ShowWishList(false, true);

        FacebookAnalytics.ButtonClicked(AnalyticStringData.SCREEN_WISHLIST, GetScreenName());
    }

    public void ShowTipsAndTricks()
    {
        UIManager.Instance.ShowTipsAndTricks(false, true);

        FacebookAnalytics.ButtonClicked(AnalyticStringData.SCREEN_TIPS_AND_TRICKS, GetScreenName());
    }

    public void ShowGlossary()
    {
        UIManager.Instance.ShowGlossary(false,true); 

        FacebookAnalytics.ButtonClicked(AnalyticStringData.SCREEN_GLOSSARY, GetScreenName());
    }

    public void ShowAbout()
    {
        UIManager.Instance.ShowAbout(false, false);

        FacebookAnalytics.ButtonClicked(AnalyticStringData.SCREEN_ABOUT, GetScreenName());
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
