/*
 * Flips the Animator bool "ispress" on each MiniCam call, using isPress to remember the current
 * state.
 */
using UnityEngine;

public class miniCamScript : MonoBehaviour
{

    bool isPress;
    Animator anim;
    private void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void MiniCam()
    {
        if (!isPress)
        {
            anim.SetBool("ispress", true);
            isPress = true;
        }

        else if (isPress)
        {
            anim.SetBool("ispress", false);
            isPress = false;
        }
    }
}
