/*
 * Collapsible list of tips, gathered at init from every stage of one style and kept only where a
 * step matches the active mannequin's features. Each tip becomes an active copy of TipTemplate
 * under Container. ManageOpenItem closes the previously open item when a different one is toggled.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITipsAndTricks : UIBase
{
    public GameObject TipTemplate;
    public RectTransform Container;

    private List<TutorialTip> _tips;
    private List<GameObject> _tipObjects = new List<GameObject>();

    private StackItem _lastOpen;
    private StackItem _currentOpen;

    public override string GetScreenName()
    {
        return AnalyticStringData.SCREEN_TIPS_AND_TRICKS;
    }

    public void OnBack()
    {
        MonoSingletonPersistent<UIManager>.Instance.ShowPrevious();
        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_PREVIOUS, GetScreenName());
    }

    #region UIBase Methods
    protected override void _onShow()
    {
        base._onShow();
    }

    protected override void _init()
    {
        base._init();
        _tips = new List<TutorialTip>();
        _loadTips();
    }
    #endregion

    #region Private Methods
    private void _loadTips()
    {
        _clean();
        // Tips always come from the second entry of Styles.
        StyleDataItem style = MonoSingletonPersistent<DataManager>.Instance.Styles.Styles[1];
        MannequinDataItem mannequin = UserData.Current.Data.GetActiveMannequin();
        FeatureDataItem[] features = mannequin.GetAllFeatures();
        List<StageFlowNode> stageNodes = style.StageFlowData.GetAsList();
        TutorialTipDataItem tipData;
        List<TutorialStepDataGroup> steps;

        for (int n = 0; n < stageNodes.Count; n++)
        {
            // Every option of every node is read, so tips from all branches are included.
            foreach (StageFlowDataItem item in stageNodes[n].GetOptions())
            {
                steps = style.GetSteps(item.Stage.StageID);
                for (int i = 0; i < steps.Count; i++)
                {
                    // Steps whose matching feature data has no tips are skipped.
                    tipData = steps[i].MatchingFeatures(features).StepTips;
                    if (tipData != null)
                    {
                        _tips.AddRange(tipData.Tips);
                    }
                }
            }
        }

        for (int i = 0; i < _tips.Count; i++)
        {
            TutorialTip tip = _tips[i];
            GameObject tipGO = Instantiate(TipTemplate);
            tipGO.SetActive(true);
            tipGO.transform.SetParent(Container);
            // The scale is set after reparenting so each copy keeps unit scale inside Container.
            tipGO.transform.localScale = Vector3.one;
            _tipObjects.Add(tipGO);

            StackItem item = tipGO.GetComponent<StackItem>();
            item.SetData(tip.Title, tip.Body);
            item.ToggleCallback = ManageOpenItem;
        }
    }

    /// <summary>
    /// Opening A with nothing open logs the toggle and records A. Opening B then sets last to A,
    /// and since A is not B, A is closed. Toggling B again finds last equal to B, so nothing is
    /// closed and the toggle is logged.
    /// </summary>
    public void ManageOpenItem(StackItem item)
    {
        if (_currentOpen != null)
        {
            _lastOpen = _currentOpen;
        }
        if (_lastOpen != null && _lastOpen != item)
        {
            _lastOpen.ToggleItem(false);
        }
        else
        {
            FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_TOGGLE_TIP, GetScreenName());
        }
        _currentOpen = item;
    }

    /// <summary>
    /// Destroys the tip objects from an earlier load so _loadTips does not duplicate them.
    /// </summary>
    private void _clean()
    {
        foreach (GameObject item in _tipObjects)
        {
            Destroy(item);
        }
        _tipObjects.Clear();
    }
    #endregion
}
