using UnityEngine;

public class swipTesting : MonoBehaviour {

    private Vector3 fp;   //First finger position
    private Vector3 lp;   //Last finger position
    private float dragDistance;  //minimum distance for a swipe to be registered

    void Start()
    {
        // Integer math: on a 1920 px screen, 1920 × 15 / 100 gives 288 px.
        dragDistance = Screen.height * 15 / 100; //dragDistance is 15% height of the screen
    }

    void Update()
    {
        // Multi-touch is ignored entirely, so a second finger leaves fp and lp unchanged.
        if (Input.touchCount == 1) // user is touching the screen with a single touch
        {
            Touch touch = Input.GetTouch(0); // get the touch
            if (touch.phase == TouchPhase.Began) //check for the first touch
            {
                fp = touch.position;
                lp = touch.position;
            }
            else if (touch.phase == TouchPhase.Moved) // update the last position based on where they moved
            {
                lp = touch.position;
            }
            else if (touch.phase == TouchPhase.Ended) //check if the finger is removed from the screen
            {
                lp = touch.position;  //last touch position

                //Check if drag distance is greater than 15% of the screen height
                if (Mathf.Abs(lp.x - fp.x) > dragDistance || Mathf.Abs(lp.y - fp.y) > dragDistance)
                {//It's a drag
                    //check if the drag is vertical or horizontal
                    if (Mathf.Abs(lp.x - fp.x) > Mathf.Abs(lp.y - fp.y))
                    {   //If the horizontal movement is greater than the vertical movement...
                        // A right swipe moves to the previous drone and a left swipe to the next.
                        // The bounds keep the counter within 0..3 even while the shop is closed.
                        if ((lp.x > fp.x))  //If the movement was to the right)
                        {   //Right swipe
                            Debug.Log("Right Swipe");
                            if (MenuHandler._droneCounter > 0)
                                MenuHandler._droneCounter--;
                        }
                        else
                        {   //Left swipe
                            Debug.Log("Left Swipe");
                            if (MenuHandler._droneCounter < 3)
							    MenuHandler._droneCounter ++;
                        }
                    }
                    else
                    {   //the vertical movement is greater than the horizontal movement
                        if (lp.y > fp.y)  //If the movement was up
                        {   //Up swipe
                            Debug.Log("Up Swipe");
                        }
                        else
                        {   //Down swipe
                            Debug.Log("Down Swipe");
                        }
                    }
                }
                else
                {   //It's a tap as the drag distance is less than 15% of the screen height
                    Debug.Log("Tap");
                }
            }
        }
    }
}
