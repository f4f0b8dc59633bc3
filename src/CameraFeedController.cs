using UnityEngine;
using UnityEngine.UI;

public class CameraFeedController : MonoBehaviour
{
    public RawImage MainPlane;

    private string deviceName;

    // Start is called before the first frame update
    void Start()
    {
        try
        {
            // Uses the second device, so a device with only one camera throws here and the error
            // is only logged.
            deviceName = WebCamTexture.devices[1].name;
            // Requests 1080x720 at 30 fps; the device may give a different size.
            WebCamTexture CamFeed = new WebCamTexture(deviceName, 1080,720,30);                    //create a new camera feed
            CamFeed.Play();                                                                              //start the camera
            MainPlane.material.mainTexture = CamFeed;                                                    //assign this camera to the camera plane.                                                 
        }
        catch(System.Exception e)
        {
            Debug.Log(e.Message);
        }
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
