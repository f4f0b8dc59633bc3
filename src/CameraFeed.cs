/*
 * On the first physics step, opens the second entry in the camera device list at a requested 10×10
 * at 10 fps and shows it on this object's RawImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraFeed : MonoBehaviour
{
    private WebCamTexture _texture;

    // Use this for initialization
    void Start () {
    
    }
    
    void FixedUpdate () {
        // Once _texture is set, later steps return at once, so the camera is opened only once.
        if (_texture != null)
            return;

        string device = WebCamTexture.devices[1].name;
        WebCamTexture texture = new WebCamTexture(device, 10, 10, 10);
        texture.Play();
        _texture = texture;
        GetComponent<RawImage>().material.mainTexture = texture;
    }
}
