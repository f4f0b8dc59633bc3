/*
 * Pages through the How To Use screens, showing each page's sprite and playing its audio. _onShow
 * sets the index to -1 and calls NextImage, so the first page is 0. Moving past the last page
 * opens the app overview, and moving back before the first page returns to the main menu.
 * Default-layer audio is cleared on every page change and when the screen hides.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable so that the page list can be filled in the inspector: one sprite per page plus its
/// audio clips.
/// </summary>
[Serializable]
public class HowToUseScreenData
{
    public Sprite Screen;
    public AudioClip[] Audio;
}

public class UIHowtoUse : UIBase
{
    public GameObject TopBar;
    public GameObject BottomBar;


    public HowToUseScreenData[] Screens;
    public Image HowToUseImage;
   
    private int _index;
    private IEnumerator _coroutine;

    /// <summary>
    /// Moves to the next page, or leaves for the app overview after the last one.
    /// </summary>
    public void NextImage()
    {
        // Clears audio before the index changes, so the old page's audio also stops when the
        // screen is left.
        AudioManager.Instance.Clear(AudioManager.LAYER_DEFAULT, AudioClear.all);

        _index++;

        if (_index >= Screens.Length)
        {
            UIManager.Instance.ShowAppOverview(false, false);
        }
        else
        {
            HowToUseImage.sprite = Screens[_index].Screen;

            AudioManager.Instance.Play(Screens[_index].Audio, AudioManager.LAYER_DEFAULT, AudioClear.all);
        }
    }

    public void PreviousImage()
    {
        AudioManager.Instance.Clear(AudioManager.LAYER_DEFAULT, AudioClear.all);

        _index--;

        // Stepping back from page 0 gives -1, which leaves for the main menu.
        if (_index < 0)
        {
            OnBack();
        }
        else
        {
            HowToUseImage.sprite = Screens[_index].Screen;

            AudioManager.Instance.Play(Screens[_index].Audio, AudioManager.LAYER_DEFAULT, AudioClear.all);
        }
    }

    public void OnBack()
    {
        UIManager.Instance.ShowMainMenu(false, false);
    }

    protected override void _onShow()
    {
        base._onShow();

        // Starts at -1 so that NextImage lands on 0. If Screens is empty, 0 >= 0 sends the user
        // straight to the app overview.
        _index = -1;

        TopBar.gameObject.SetActive(true);
        BottomBar.gameObject.SetActive(true);
      

        NextImage();     
    }

    protected override void _init()
    {
        base._init();
    }

    protected override void _onHide()
    {
        base._onHide();

        AudioManager.Instance.Clear(AudioManager.LAYER_DEFAULT, AudioClear.all);
    }
}
