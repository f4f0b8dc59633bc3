/*
 * Rotates the object from one-finger drags made in a screen band, then snaps its yaw and roll back
 * inside fixed angle ranges. Each touch phase is also logged.
 */
using UnityEngine;

public class UserRotateTouch : MonoBehaviour {

    //Rate of rotation
    float rotationRate = 10f;
    
	
	// Update is called once per frame
	void Update () {

        foreach (Touch touch in Input.touches)
        {
            Debug.Log("Touching at: " + touch.position);
            if (touch.phase == TouchPhase.Began)
            {
                //initial position of the touch
                Debug.Log("Touch phase began at: " + touch.position);
            }
            else if (touch.phase == TouchPhase.Moved)
            {

                // Only drags with x between 600 and 1200 pixels rotate the object.
                if  ( (touch.position.x > 600f) && (touch.position.x < 1200) )
                {


                    Debug.Log("Touch phase Moved");
                    // A vertical drag turns the object about world X, and a horizontal drag turns
                    // it about world Y in the opposite direction. With a drag of 5 px, rate 10 and
                    // a frame of 0.02 s, that is -1 degree.
                    transform.Rotate(  ((touch.deltaPosition.y) * rotationRate) * Time.deltaTime,    (-touch.deltaPosition.x * rotationRate) * Time.deltaTime             ,0, Space.World);
                }

            }

            else if (touch.phase == TouchPhase.Ended)
            {
                Debug.Log("Touch phase Ended");
            }

        }

        // Yaw is kept between 41 and 149 degrees by snapping it just inside the limit.
        if (transform.eulerAngles.y < 40)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, 41, transform.eulerAngles.z);
        }
        if (transform.eulerAngles.y > 150)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, 149, transform.eulerAngles.z);
        }
        // Euler angles run from 0 to 360, so roll values from 40 to 300 are snapped to 39 or 299.
        // Roll can only stay within about 60 degrees either side of zero.
        if (transform.eulerAngles.z > 150 && transform.eulerAngles.z < 300)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y,   299);
        }


        if (transform.eulerAngles.z > 40  && transform.eulerAngles.z < 150)
        {
            print("over");
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 39);
        }

    }
}
