/*
 * Tracks the current screen entry, a back stack of entries kept by pushBack, and a queue waiting
 * for ShowNext. Every screen change runs _leaveCurrent and then _enter. Leaving hides the screen
 * and either stacks it or cleans it. Entering drops its own duplicate from the stack top, runs
 * Init when fresh, and shows the screen with the arguments stored in its entry. Popups sit outside
 * this flow: one coroutine delays the yes/no popup and a new request replaces it, while the
 * loading screen is switched directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one screen at a time. Every Show method takes (queue, pushBack, ...args): queue puts the
/// screen in line for ShowNext instead of showing it now; pushBack keeps the screen being left,
/// with its arguments, on the back stack for ShowPrevious; a screen shown takes its own entry off
/// the top of the back stack. The other arguments go to the screen's _setData.
/// </summary>
public class UIManager : MonoSingletonPersistent<UIManager>
{
    [Header("Screens")]
    public UIStartMenu StartMenu;
    public UIGracie Gracie;
    public UIQuestions Questions;
    public UIMainMenu MainMenu;
    public UIHowtoUse HowToUse;
    public UIUserSettings UserSettings;
    public UITipsAndTricks TipsAndTricks;
    public UIGlossary Glossary;
    public UIAbout About;
    public UIWishList WishList;
    public UIOcterCategory OcterCategory;
    public UIOcter Octer;
    public UIOcterFocus OcterFocus;
    public UILookBook LookBook;
    public UIBrowseLooks BrowseLooks;
    public UIMannequinCreation MannequinCreator;
    public UIStageOverview StageOverview;
    public UIRequiredProducts RequiredProducts;
    public UITutorials Tutorials;
    public UITutorialComplete TutorialComplete;
    public UIAppOverview AppOverview;

    [Header("Popups")]
    public QuestionPopup QuestionPopup;
    public InstructionsPopup InstructionsPopup;
    public StylePurchaseScreen StylePurchase;
    public LoadingScreen LoadScreen;

    private class ScreenEntry
    {
        public UIBase Screen;
        public object[] Args;
        public bool PushBack;
    }

    private ScreenEntry _current;
    private Stack<ScreenEntry> _backStack = new Stack<ScreenEntry>();
    private Queue<ScreenEntry> _queue = new Queue<ScreenEntry>();
    private IEnumerator _popupCoroutine;

    void Awake()
    {
        _awake();

        // All screens and popups start hidden, so only a screen entered through _show, ShowNext or
        // ShowPrevious becomes visible.
        UIBase[] screens = { StartMenu, Gracie, Questions, MainMenu, HowToUse, UserSettings, TipsAndTricks, Glossary, About,
            WishList, OcterCategory, Octer, OcterFocus, LookBook, BrowseLooks, MannequinCreator, StageOverview,
            RequiredProducts, Tutorials, TutorialComplete, AppOverview };
        foreach (UIBase screen in screens)
        {
            screen.gameObject.SetActive(false);
        }
        QuestionPopup.gameObject.SetActive(false);
        InstructionsPopup.gameObject.SetActive(false);
        StylePurchase.gameObject.SetActive(false);
        LoadScreen.Hide();
    }

    #region Screens
    public void ShowStartMenu(bool queue, bool pushBack) { _show(StartMenu, queue, pushBack); }
    public void ShowGracie(bool queue, bool pushBack) { _show(Gracie, queue, pushBack); }
    public void ShowMainMenu(bool queue, bool pushBack) { _show(MainMenu, queue, pushBack); }
    public void ShowHowToUse(bool queue, bool pushBack) { _show(HowToUse, queue, pushBack); }
    public void ShowUserSettings(bool queue, bool pushBack) { _show(UserSettings, queue, pushBack); }
    public void ShowTipsAndTricks(bool queue, bool pushBack) { _show(TipsAndTricks, queue, pushBack); }
    public void ShowGlossary(bool queue, bool pushBack) { _show(Glossary, queue, pushBack); }
    public void ShowAbout(bool queue, bool pushBack) { _show(About, queue, pushBack); }
    public void ShowWishList(bool queue, bool pushBack) { _show(WishList, queue, pushBack); }
    public void ShowAppOverview(bool queue, bool pushBack) { _show(AppOverview, queue, pushBack); }

    /// <summary>
    /// The array is wrapped in an object[] because an array of a reference type converts to
    /// object[] itself; passed bare, its items would arrive as separate arguments instead of one.
    /// </summary>
    public void ShowQuestions(bool queue, bool pushBack, QuestionDataItem[] questions) { _show(Questions, queue, pushBack, new object[] { questions }); }
    public void ShowLookBook(bool queue, bool pushBack, UserLookDataItem[] looks) { _show(LookBook, queue, pushBack, new object[] { looks }); }
    /// <summary>
    /// Tracker is passed even when it is null, so the screen's _setData always receives two
    /// arguments.
    /// </summary>
    public void ShowMannequinCreator(bool queue, bool pushBack, MannequinDataItem mannequin, TutorialTracker tracker = null) { _show(MannequinCreator, queue, pushBack, mannequin, tracker); }
    public void ShowStageOverview(bool queue, bool pushBack, TutorialTracker tracker) { _show(StageOverview, queue, pushBack, tracker); }
    public void ShowRequiredProducts(bool queue, bool pushBack, TutorialTracker tracker) { _show(RequiredProducts, queue, pushBack, tracker); }
    public void ShowTutorials(bool queue, bool pushBack, TutorialTracker tracker, MannequinDataItem mannequin) { _show(Tutorials, queue, pushBack, tracker, mannequin); }
    public void ShowTutorialComplete(bool queue, bool pushBack, TutorialTracker tracker) { _show(TutorialComplete, queue, pushBack, tracker); }
    public void ShowBrowseLooks(bool queue, bool pushBack, StyleDataItem style) { _show(BrowseLooks, queue, pushBack, style); }
    public void ShowOcterCategory(bool queue, bool pushBack, WishListItem item) { _show(OcterCategory, queue, pushBack, item); }
    public void ShowWishListOcter(bool queue, bool pushBack, OcterCatagoryDataItem category) { _show(Octer, queue, pushBack, category); }
    public void ShowOcterFocus(bool queue, bool pushBack, OcterProduct product) { _show(OcterFocus, queue, pushBack, product); }

    /// <summary>
    /// Shows the first queued screen; does nothing when none is queued.
    /// </summary>
    public void ShowNext()
    {
        if (_queue.Count == 0) return;
        ScreenEntry next = _queue.Dequeue();
        // The queued entry's own pushBack, given when it was queued, decides whether the screen
        // left now is kept or cleaned.
        _leaveCurrent(next.PushBack);
        _enter(next, true);
    }

    /// <summary>
    /// Goes back to the last screen kept on the back stack, with its arguments; does nothing when
    /// the stack is empty.
    /// </summary>
    public void ShowPrevious()
    {
        if (_backStack.Count == 0) return;
        ScreenEntry previous = _backStack.Pop();
        // Going back never stacks the screen being left, so it is cleaned; the popped entry is
        // shown without Init, with the arguments it first had.
        _leaveCurrent(false);
        _enter(previous, false);
    }

    /// <summary>
    /// Forgets every screen kept on the back stack.
    /// </summary>
    public void CleanStack()
    {
        while (_backStack.Count > 0)
        {
            ScreenEntry entry = _backStack.Pop();
            // A screen can be both current and deeper in the stack; its stacked entry is dropped
            // without Clean so the data it is showing now is kept.
            if (_current == null || entry.Screen != _current.Screen)
            {
                entry.Screen.Clean();
            }
        }
    }

    public string GetCurrentUI()
    {
        // This is empty before any screen has been shown.
        return _current == null ? string.Empty : _current.Screen.GetScreenName();
    }

    private void _show(UIBase screen, bool queue, bool pushBack, params object[] args)
    {
        // The entry keeps pushBack so that a queued show can apply it later in ShowNext.
        ScreenEntry entry = new ScreenEntry { Screen = screen, Args = args, PushBack = pushBack };
        if (queue)
        {
            _queue.Enqueue(entry);
            return;
        }
        _leaveCurrent(pushBack);
        _enter(entry, true);
    }

    private void _leaveCurrent(bool pushBack)
    {
        // Before the first screen there is nothing to hide, stack or clean.
        if (_current == null) return;
        _current.Screen.Hide();
        if (pushBack)
        {
            _backStack.Push(_current);
        }
        else
        {
            _current.Screen.Clean();
        }
        _current = null;
    }

    private void _enter(ScreenEntry entry, bool fresh)
    {
        // Example: A is shown, then B with pushBack, which leaves A on the stack; showing A again
        // then pops that entry, so A never sits below itself.
        if (_backStack.Count > 0 && _backStack.Peek().Screen == entry.Screen) _backStack.Pop();
        _current = entry;
        if (fresh)
        {
            // Only _show and ShowNext enter fresh; a screen restored by ShowPrevious keeps its
            // state and skips Init.
            entry.Screen.Init();
        }
        entry.Screen.Show(entry.Args);
    }
    #endregion

    #region Popups
    /// <summary>
    /// Shows the yes/no popup after the delay, and plays its audio.
    /// </summary>
    public void ShowYesNoQuestionPopup(QuestionPopupParams data, AudioClip[] audio = null, float delay = 0f)
    {
        // Only one delayed show is pending at a time; a new request cancels the earlier delay, so
        // only the latest popup appears.
        if (_popupCoroutine != null)
        {
            StopCoroutine(_popupCoroutine);
        }
        _popupCoroutine = _showPopup(data, audio, delay);
        StartCoroutine(_popupCoroutine);
    }

    public void HideYesNoQuestionPopup()
    {
        if (_popupCoroutine != null)
        {
            StopCoroutine(_popupCoroutine);
            _popupCoroutine = null;
        }
        // Stopping the coroutine first means a popup still waiting out its delay never appears
        // after being hidden.
        QuestionPopup.Hide();
    }

    private IEnumerator _showPopup(QuestionPopupParams data, AudioClip[] audio, float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        // The handle is cleared once the delay has passed, so a later Hide or Show has no finished
        // coroutine to stop.
        _popupCoroutine = null;
        QuestionPopup.Show(data);
        if (audio != null)
        {
            MonoSingletonPersistent<AudioManager>.Instance.Play(audio, AudioManager.LAYER_DEFAULT, AudioClear.all);
        }
    }

    public void ShowInstructionsPopup(string title, AudioClip[] audio, InstructionsPopup.InstructionType type, Action onHide)
    {
        // This popup shows at once with no delay or cancelling; its Hide runs onHide.
        InstructionsPopup.Show(title, type, onHide);
        if (audio != null)
        {
            MonoSingletonPersistent<AudioManager>.Instance.Play(audio, AudioManager.LAYER_DEFAULT, AudioClear.all);
        }
    }

    public void ShowStylePurchase(string productId, Action onPurchase)
    {
        StylePurchase.Show(productId, onPurchase);
    }

    public void ToggleLoadingScreen(bool show)
    {
        // The overlay is switched directly and is not part of the screen stack, so it is
        // independent of screen changes.
        if (show)
        {
            LoadScreen.Show();
        }
        else
        {
            LoadScreen.Hide();
        }
    }
    #endregion
}
