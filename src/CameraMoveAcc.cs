using UnityEngine;

public class CameraMoveAcc : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // Yaw changes by the sideways tilt value each frame, with no frame-time scaling, so speed
        // follows frame rate.
        transform.Rotate(0, Input.acceleration.x, 0);
	}
}
