/*
 * Lists the user's saved looks and lets them resume one, start a new one, or begin contouring.
 * UILookBook receives the looks through _setData and hands them to LookScroller on show.
 * LookScroller clears its content and instantiates one LookBookElement per look, and each element
 * calls _onLookSelected when clicked. Selecting a look rebuilds its makeup for the active
 * mannequin and reopens the stage overview at the look's current stage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LookBookElement : MonoBehaviour
{
    public Text Description;
    public Text Date;
    public Image[] Colours;

    private UserLookDataItem _look;
    private System.Action<UserLookDataItem> _callback;

    public void SetLook(UserLookDataItem look, System.Action<UserLookDataItem> callback)
    {
        _look = look;

        _callback = callback;

        // Reads as "LOOK NAME - STYLE NAME" in upper case.
        Description.text = _look.Look.LookName.ToUpper() + " - " + look.Style.StyleName.ToUpper();

        // ToShortDateString formats the date by the current culture.
        Date.text = look.CreationDate.ToShortDateString();

        SkinTone tone = UserData.Current.Data.GetActiveMannequin().SkinColour.Tone;

        var lookColours = look.Look.LookColours.GetColours(tone);
        // As in the browse screen, Colours must have at least as many images as the look has
        // colours.
        for (int i = 0; i < lookColours.Length; ++i)
        {
            Colours[i].color = lookColours[i];
        }
    }

    public void OnClick()
    {
        // Uses the look and callback stored by SetLook, so SetLook must run before a click.
        _callback(_look);
    }

}

public class LookScroller : MonoBehaviour
{
    public LookBookElement LookBookPrefab;
    public RectTransform Content;

    public void SetData(UserLookDataItem[] looks, System.Action<UserLookDataItem> callback)
    {
        _clean();

        // A null looks array would throw here; an empty one simply leaves the list cleared.
        for (int i = 0; i < looks.Length; ++i)
        {
            _populateScroller(looks[i], callback);
        }
    }

    private void _populateScroller(UserLookDataItem look, System.Action<UserLookDataItem> callback)
    {
        GameObject go = Instantiate(LookBookPrefab.gameObject);

        go.transform.SetParent(Content.transform);

        go.transform.localScale = Vector3.one;

        go.gameObject.SetActive(true);

        LookBookElement element = go.GetComponent<LookBookElement>();

        element.SetLook(look, callback);
    }

    /// <summary>
    /// Only active children are collected, so inactive children of Content survive repopulation.
    /// The children are gathered into a list first and destroyed afterwards.
    /// </summary>
    private void _clean()
    {
        List<GameObject> children = new List<GameObject>();

        foreach (Transform child in Content.transform)
        {
            if (child.gameObject.activeInHierarchy)
            {
                children.Add(child.gameObject);
            }
        }

        children.ForEach(child => Destroy(child));
    }
}

public class UILookBook : UIBase
{
    public LookScroller Scroller;

    private UserLookDataItem[] _looks;

    public override string GetScreenName()
    {
        return AnalyticStringData.SCREEN_LOOK_BOOK;
    }

    public void OnBack()
    {
        UIManager.Instance.ShowPrevious();
    }

    public void OnNewLook()
    {
        UIManager.Instance.ShowQuestions(false, false, new QuestionDataItem[] { new QuestionDataItem(DataManager.Instance.Questions.MakeoverStyle, QuestionDataItem.QuestionType.Look) });

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_NEW_LOOK, GetScreenName());
    }

    public void OnContourMe()
    {
        // If contouring is already purchased it starts at once; otherwise the purchase screen gets
        // _onContourPurchase as its callback.
        if (IAPManager.Instance.HasPurchased(IAPManager.PurchaseID_Contouring))
        {
            _onContourPurchase();
        }
        else
        {
            UIManager.Instance.ShowStylePurchase(IAPManager.PurchaseID_Contouring, _onContourPurchase);
        }

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_CONTOUR_ME, GetScreenName());
    }

    protected override void _onShow()
    {
        base._onShow();

        Scroller.SetData(_looks, _onLookSelected);
    }

    protected override void _setData(params object[] args)
    {
        base._setData(args);

        // Expects a UserLookDataItem[]; the as cast yields null otherwise, and
        // LookScroller.SetData would then fail on show.
        _looks = args[0] as UserLookDataItem[];
    }

    private void _onLookSelected(UserLookDataItem look)
    {
        MannequinDataItem mannequin = UserData.Current.Data.GetActiveMannequin();

        // Rebuilds the look for the active mannequin, so the tracker's colours match the current
        // skin tone rather than the skin tone used when the look was saved.
        LookBuilder lookBuilder = new LookBuilder(MannequinController.Instance.MakeupEffects, mannequin);
        lookBuilder.BuildLook(look.Style, look.Look);

        // The Load session resumes at the saved current stage and carries the completed stages.
        UIManager.Instance.ShowStageOverview(false, true, new TutorialTracker(
            look.Style, 
            look.Look, 
            look.CurrentStage.StageID, 
            look.CompletedStages, 
            TutorialTracker.SessionType.Load,
            lookBuilder.Colours));

        FacebookAnalytics.LookSelectedEvent(look.Look.LookName);

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_CONTINUE_LOOk, GetScreenName());
    }

    private void _onContourPurchase()
    {
        // Contouring always uses the first style and its first look, with the contouring stage ID;
        // Gracie animations are disabled before the overview opens.
        StyleDataItem contourStyle = DataManager.Instance.Styles.Styles[0];

        LookBuilder contourBuilder = new LookBuilder(MannequinController.Instance.MakeupEffects, UserData.Current.Data.GetActiveMannequin());
        contourBuilder.BuildLook(contourStyle, contourStyle.Looks[0]);

        GracieAnimationController.Instance.DisableAnimations();

        UIManager.Instance.ShowStageOverview(false, false, 
            new TutorialTracker(
            contourStyle, 
            contourStyle.Looks[0], 
            StringIDs.ID_STAGE_CONTOURING,
            TutorialTracker.SessionType.Contouring,
            contourBuilder.Colours));
    }
}
