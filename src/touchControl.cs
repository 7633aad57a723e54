/*
 * Swivels this object, a parent of the follow camera, with one-finger swipes. While any finger is
 * down it disables the child RCCCarCamera. Only touches in the middle half of the screen width and
 * more than 200 pixels above the bottom turn it. Each Moved event turns it one degree about x or y
 * in the swipe's direction, measured from where the touch began, and roll is kept at zero.
 */
using UnityEngine;

public class touchControl : MonoBehaviour {

    /// <summary>
    /// Pixel distance from the touch start that a vertical swipe must pass before pitch changes;
    /// minSwipeDistX does the same for yaw.
    /// </summary>
    public float minSwipeDistY;
    public float minSwipeDistX;
    public bool touchUI = true;
    Vector2 startPos;

	// Update is called once per frame
	void Update () {

        // Roll is zeroed every frame, whether or not a finger is down.
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0);
        if (Input.touchCount > 0) {

            //This first “if” checks whether there is at least one touch on the system.
            gameObject.GetComponentInChildren<RCCCarCamera>().enabled = false;
            // Save the info of the first touch to a variable
            Touch inputTouch = Input.touches[0];


            // set the x bounds to have our cam controlled by our touches.

            if ( inputTouch.position.x > Screen.width * 0.25f) {
                // On a 1920-pixel-wide screen, only x between 480 and 1440 counts.
                if (inputTouch.position.x < Screen.width * 0.75f) {
                    if (inputTouch.position.y > 200) {
                        Debug.Log(inputTouch.position.y);

                        switch (inputTouch.phase) {
                            case TouchPhase.Began:
                                // The start is kept for the whole swipe, so once past the
                                // threshold each later Moved event keeps turning, even while the
                                // finger slides back toward the start.
                                startPos = inputTouch.position;
                                break;


                            case TouchPhase.Moved:
                                // GetComponentInChildren includes this object itself, so this
                                // zeroes roll on this transform.
                                GetComponentInChildren<Transform>().localEulerAngles = new Vector3(GetComponentInChildren<Transform>().localEulerAngles.x, GetComponentInChildren<Transform>().localEulerAngles.y, 0);
                                // upper and down angle control

                                float swipeDistVertical = (new Vector3(0, inputTouch.position.y, 0) - new Vector3(0, startPos.y, 0)).magnitude;
                                if (swipeDistVertical > minSwipeDistY) {
                                    // Mathf.Sign gives 1 or -1, so each event turns exactly one
                                    // degree.
                                    float swipeValue = Mathf.Sign(inputTouch.position.y - startPos.y);
                                    if (swipeValue > 0) {
                                        transform.Rotate(-swipeValue, 0f, 0f);
                                        // Pitch is kept at or below 20 or at or above 345 degrees,
                                        // that is between -15 and 20; an upward swipe that lands
                                        // on 344 snaps to 345.
                                        if (transform.localEulerAngles.x < 345) {
                                            if (transform.localEulerAngles.x > 20) {
                                                transform.localEulerAngles = new Vector3(345, transform.localEulerAngles.y, 0);
                                            }
                                        }
                                    }


                                    else if (swipeValue < 0) {
                                        transform.Rotate(-swipeValue, 0f, 0f);
                                        if (transform.localEulerAngles.x > 20) {
                                            // Angles between those, reached by tilting down, snap
                                            // back to 20.
                                            if (transform.localEulerAngles.x < 345) {
                                                transform.localEulerAngles = new Vector3(20, transform.localEulerAngles.y, 0);
                                            }
                                        }
                                    }
                                }

                                // left right angle control
                                float swipeDistHorizontal = (new Vector3(inputTouch.position.x, 0, 0) - new Vector3(startPos.x, 0, 0)).magnitude;
                                if (swipeDistHorizontal > minSwipeDistX) {
                                    float swipeValue = Mathf.Sign(inputTouch.position.x - startPos.x);
                                    if (swipeValue > 0) {
                                            // Yaw has no bound: each event adds or subtracts one
                                            // degree, so repeated moves keep turning past a full
                                            // circle.
                                            transform.Rotate(0f, swipeValue, 0);
                                    }

                                    else if (swipeValue < 0) {
                                            transform.Rotate(0, swipeValue, 0);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
