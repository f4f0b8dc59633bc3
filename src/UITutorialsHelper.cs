/*
 * Lays out the tutorial overlay for each camera state. UpdatePosition picks a layout, and each
 * layout shows or hides the top bar, sets the height of the tips icon and play button, and
 * reparents the stage title and menu button onto a bar. Full mannequin and split views keep the
 * title on the bottom bar and the menu button on the middle bar, with the divider background
 * shown. Full camera view moves both onto the top bar and hides the divider background.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITutorialsHelper : MonoBehaviour
{
    [Header("Bars")]
    public RectTransform TopBar;
    public RectTransform MiddleBar;
    public RectTransform BottomBar;

    [Header("Buttons")]
    public Button BtnMenu;
    public Button BtnPlay;

    [Header("Images")]
    public Image ImgTips;

    [Header("Text")]
    public Text TxtStage;

    [Header("Advanced Elements")]
    public ScreenDivider Divider;
    public GameObject FaceDots;

    Image _switchImage;
      
    public void UpdatePosition(CameraController.CameraState state)
    {
        RectTransform rt = gameObject.GetComponent<RectTransform>();
        // Any other state leaves the layout as it was.
        switch(state)
        {
            case CameraController.CameraState.MannequinFull:
                _fullMannequin(rt);
                break;
            case CameraController.CameraState.Split:
                _split(rt);
                break;
            case CameraController.CameraState.VisageFull:
                _fullCamera(rt);
                break;
        }
    }

    private void _fullMannequin(RectTransform rt)
    {
        TopBar.gameObject.SetActive(false);
        _fullScreen(rt);

        _setText(BottomBar, BottomBar.rect.height / 2);

        _setButtons(MiddleBar);
        Divider.Background.gameObject.SetActive(true);

        BottomBar.gameObject.SetActive(true);
    }

    private void _split(RectTransform rt)
    {
        TopBar.gameObject.SetActive(false);

        Vector3 tipsPos = ImgTips.transform.localPosition;
        // Split view uses a fixed height of -110 instead of one derived from the panel height.
        tipsPos.y = -110;
        ImgTips.transform.localPosition = tipsPos;

        Vector3 playPos = BtnPlay.transform.localPosition;
        playPos.y = -110;
        BtnPlay.transform.localPosition = playPos;

        _setText(BottomBar, BottomBar.rect.height / 2);
        _setButtons(MiddleBar);
        Divider.Background.gameObject.SetActive(true);
    }

    private void _fullCamera(RectTransform rt)
    {
        TopBar.gameObject.SetActive(true);
        _fullScreen(rt);

        _setText(TopBar, 0);
        _setButtons(TopBar);

        Divider.Background.gameObject.SetActive(false);
    }

    private void _fullScreen(RectTransform rt)
    {
        Vector3 tipsPos = ImgTips.transform.localPosition;
        // Places both items 190 units below the panel's top edge. For a 1920-high panel, y = 960 -
        // 190 = 770.
        tipsPos.y = rt.rect.height / 2 - 190;
        ImgTips.transform.localPosition = tipsPos;

        Vector3 playPos = BtnPlay.transform.localPosition;
        playPos.y = rt.rect.height / 2 - 190;
        BtnPlay.transform.localPosition = playPos;
    }

    private void _setText(RectTransform parent, float yPos)
    {
        Vector3 pos = TxtStage.transform.localPosition;
        pos.y = yPos;
        // SetParent keeps the world position by default, so the old local position is reapplied
        // afterwards with y replaced by yPos.
        TxtStage.transform.SetParent(parent.transform);
        TxtStage.transform.localPosition = pos;
    }

    private void _setButtons(RectTransform parent)
    {
        Vector3 pos = BtnMenu.transform.localPosition;
        BtnMenu.transform.SetParent(parent.transform);
        // Reapplied so the button keeps its previous local position under the new parent.
        BtnMenu.transform.localPosition = pos;
    }
}
