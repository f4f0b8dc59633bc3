/*
 * Arranges and toggles the mannequin-creation UI. Init sets the starting state. The OnFeature
 * methods swap the preview between a colour swatch, a cropped texture and a morph sprite.
 * UpdatePositions moves bars, morph buttons, blobs and the rotate image for the chosen feature
 * group and sets the camera state to match. SwitchCamera flips between the full mannequin view and
 * the full face view and swaps the switch icon. OnMannequinComplete hides the editing bars and
 * leaves the rotate image and switch button lined up near the bottom.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMannequinCreationHelper : MonoBehaviour
{
    [Header("Buttons")]
    public Button BtnNextMorph;
    public Button BtnPrevMorph;
    public Button BtnPreviousFeature;
    
    public Button BtnSwitch;

    [Header("Advanced UI Elements")]
    public NavBlobs Blobs;
    public Slider MannequinSlider;
    public RectTransform MiddleBar;
    public RectTransform BottomBar;
    public RectTransform Swatch;

    [Header("Images")]
    public Image ImgFeatureOverlay;
    
    public Image ImgRotate;
    public Image ImgColourSwatch;
    public Image ImgSwitchCam;
    public Image ImgMask;
    
    [Header("Misc")]
    public RectTransform FeatureOverlay2;
    public Sprite SwitchToMannequin;
    public Sprite SwitchToCamera;

    public void Init()
    {
        ImgSwitchCam.sprite = SwitchToCamera;
        BtnSwitch.gameObject.SetActive(false);
        MannequinSlider.gameObject.SetActive(false);
        RectTransform rt = gameObject.GetComponent<RectTransform>();
        // Makes the second overlay as tall as this panel's rect. The rect must already have its
        // final size when Init runs.
        FeatureOverlay2.GetComponent<LayoutElement>().preferredHeight = rt.rect.height;
    }
	public void OnFeatureColour(ColourSwatch swatch)
    {
        ImgColourSwatch.sprite= swatch.Image;
        ImgColourSwatch.color = swatch.Colour;
        ImgColourSwatch.gameObject.SetActive(true);
        // A chosen colour replaces any morph overlay, so the overlay image is hidden.
        ImgFeatureOverlay.gameObject.SetActive(false);
    }
	
	public void OnFeatureMorph(Sprite s)
    {
        ImgFeatureOverlay.sprite = s;
        ImgFeatureOverlay.gameObject.SetActive(true);
    }

    public void OnFeatureTexture(Texture2D texture)
    {
        ImgColourSwatch.color = Color.white;

        // Crops 128 pixels off every edge. For example, a 512×512 texture gives a 256×256 rect
        // starting at (128,128). Width and height must both exceed 256 for the crop to have a
        // positive size.
        Rect cropRect = new Rect(128, 128, texture.width - 256, texture.height - 256);
        // Each call creates a new sprite with its pivot at the bottom-left corner and 100 pixels
        // per unit.
        ImgColourSwatch.sprite = Sprite.Create(texture, cropRect, new Vector2(0.0f, 0.0f), 100);
        ImgColourSwatch.gameObject.SetActive(true);
        ImgMask.enabled = true;
        ImgFeatureOverlay.gameObject.SetActive(false);
    }

    public void OnFeatureSlider()
    {
        // Slider features replace the previous and next morph buttons with the mannequin slider.
        BtnNextMorph.gameObject.SetActive(false);
        BtnPrevMorph.gameObject.SetActive(false);
        MannequinSlider.gameObject.SetActive(true);
    }
    
    public void OnMannequinComplete()
    {
        MiddleBar.gameObject.SetActive(false);
        BottomBar.gameObject.SetActive(false);
        MannequinSlider.gameObject.SetActive(false);
        ImgRotate.gameObject.SetActive(true);
        var vrot = ImgRotate.transform.localPosition;
        // Half the panel height, negated, plus 515. For example, a panel 1920 high gives y = -960
        // + 515 = -445.
        vrot.y =(gameObject.GetComponent<RectTransform>().rect.height/-2)+ 515;
        ImgRotate.transform.localPosition = vrot;
        Vector3 switchPos = BtnSwitch.transform.localPosition;
        // The switch button is moved to the same height as the rotate image.
        switchPos.y = vrot.y;
        BtnSwitch.transform.localPosition = switchPos;

       
        
    }
    public void SwitchCamera()
    {
        CameraController cam = CameraController.Instance;
        // Any state other than MannequinFull, including Split, switches to MannequinFull.
        if (cam.State == CameraController.CameraState.MannequinFull)
        {
            cam.SetState(CameraController.CameraState.VisageFull);
            ImgSwitchCam.sprite = SwitchToMannequin;
        }
        else
        {
            cam.SetState(CameraController.CameraState.MannequinFull);
            ImgSwitchCam.sprite = SwitchToCamera;
        }
       

    }
    public void UpdatePositions(RectTransform rt, string grpName)
    {
        MiddleBar.gameObject.SetActive(true);
        FeatureOverlay2.gameObject.SetActive(true);
        ImgRotate.gameObject.SetActive(true);

        // The swatch sits a quarter of rt's height above its origin. For example, a height of 800
        // gives y = 200.
        var height = rt.rect.height / 4;
        Swatch.localPosition = new Vector2(0, height);
        
        Vector3 blobpos = Blobs.transform.localPosition;
        Vector3 nextmorph = BtnNextMorph.transform.localPosition;
        Vector3 premorph = BtnPrevMorph.transform.localPosition;
        Vector3 imgrot = ImgRotate.transform.localPosition;

        // This is the blob height for groups other than face; the face branch overrides it.
        blobpos.y = 86;
        // For the face group, the middle bar goes 88 below the top of this panel and the face mesh
        // is hidden. The camera shows the full face, and the overlay and rotate image are turned
        // off. Blobs sit 176 above rt's bottom; for example, rt height 1000 gives y = -500 + 176 =
        // -324.
        if (grpName == StringIDs.ID_FEATURE_FACE)
        {
            Vector3 middle = MiddleBar.localPosition;
            middle.y = GetComponent<RectTransform>().rect.height / 2 - 88;
            MiddleBar.localPosition = middle;
            FaceTracker.Instance.DrawMesh(false,false);
            CameraController.Instance.SetState(CameraController.CameraState.VisageFull);
            FeatureOverlay2.gameObject.SetActive(false);
            ImgRotate.gameObject.SetActive(false);
            blobpos.y = (-rt.rect.height/2)+176;
            nextmorph.y = 0;
            premorph.y = 0;
        }
        else
        {
            // For other groups, the morph buttons go a quarter of rt's height up and the rotate
            // image 185 above this panel's bottom. The middle bar is centred and the camera
            // splits.
            nextmorph.y = rt.rect.height / 4;
            premorph.y = rt.rect.height / 4;
            imgrot.y = (gameObject.GetComponent<RectTransform>().rect.height / -2) + 185;
            MiddleBar.localPosition = Vector3.zero;
            CameraController.Instance.SetState(CameraController.CameraState.Split);
        }
        // The copied positions are written back only here, after both branches. Any value a branch
        // left alone, such as imgrot for the face group, is written back unchanged.
        Blobs.transform.localPosition = blobpos;
        BtnNextMorph.transform.localPosition = nextmorph;
        BtnPrevMorph.transform.localPosition = premorph;
        ImgRotate.transform.localPosition = imgrot;
        BottomBar.gameObject.SetActive(true);
        
        
    }
}
