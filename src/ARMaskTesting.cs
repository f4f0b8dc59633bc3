using UnityEngine;
using UnityEngine.UI;

public class ARMaskTesting : MonoBehaviour
{
    public FaceTracker TrackerRef;

    // Start is called before the first frame update
    void Start()
    {
        // Tracking begins in Start, once per enable of the scene object.
        TrackerRef.StartTracking();
    }

}
