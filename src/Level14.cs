/*
 * Runs a drone level that works like a listen-then-deliver sequence. A one-time camera tour plays
 * first. The drone then stays inside a videomaker_three trigger until a slider fills over about 20
 * seconds, which reveals FinalPoint and retargets the arrow. Entering a completePoint afterwards
 * freezes the drone and starts GameHandler's LevelComplete. Unlike the zoom variant, staying in
 * the trigger only fills the slider and hides the pause button, and the ads flag is raised when
 * listening finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Level14 : MonoBehaviour
{
    /// <summary>
    /// Keeps LevelComplete from being started twice by repeated completePoint entries.
    /// </summary>
    public bool iscompleted;
    public GameObject Target;
    public GameObject TargetBox;
    public GameObject slider;
    public bool isCompleteObject;
    public GameObject Arrow;
    public GameObject supportCam;
    public GameObject FinalPoint;

    public GameObject ConversationCamera;
    public GameObject[] CC_camera;
    public Animator canvas_Anim;
    
    // Start is called before the first frame update
    void Start()
    {
        FinalPoint.SetActive(false);
        // The PlayerPrefs key persists, so the intro tour plays only on the first load of this
        // level; later loads start GameHandler's Information coroutine instead.
        if (!PlayerPrefs.HasKey("Level14_Scene")) {
            StartCoroutine(FirstCameraHandler());
            PlayerPrefs.SetInt("Level14_Scene", 1);
        } else {
            StartCoroutine(GameHandler._gameHandler.Information());
        }
        slider.SetActive(false);
        slider.gameObject.GetComponent<Slider>().value = 0;
        // GameObject.Find only sees active objects, so supportCam must be active at scene load
        // before it is hidden here.
        supportCam = GameObject.Find("supportCam");
        supportCam.SetActive(false);

        FinalPoint.SetActive(false);
    }
    void Update()
    {
        // The arrow is re-aimed every frame and follows TargetBox when it is switched to
        // FinalPoint.
        Arrow.transform.LookAt(TargetBox.transform);
    }
    void OnTriggerEnter(Collider Info)
    {
        // Entering sets no drone-stop flag; only the conversation camera and the slider are shown.
        if(Info.gameObject.tag == "videomaker_three")
        {
            
            print("listing.....");
            ConversationCamera.SetActive(true);
            slider.SetActive(true);
        }
        if (Info.gameObject.tag == "completePoint" && isCompleteObject)
        {
            // The drone is disabled and frozen on every qualifying entry, but the iscompleted
            // check below starts the completion coroutine only on the first.
            GetComponent<DroneMovement>().enabled = false;
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            if (!iscompleted)
            {
                StartCoroutine(GameHandler._gameHandler.LevelComplete());
                iscompleted = true;
            }
        }
    }
     
    void OnTriggerExit(Collider Info)
    {
        if(Info.gameObject.tag == "videomaker_three")
        {
            // Leaving before the slider fills restores the field of view to 70 and clears
            // progress, so listening restarts from 0.
            ConversationCamera.GetComponent<Camera>().fieldOfView = 70;
            print("stop listing.....");
            ConversationCamera.SetActive(false);
            slider.SetActive(false);
            slider.gameObject.GetComponent<Slider>().value = 0;
            GameHandler._gameHandler.Pause_btn.SetActive(true);
        }

    }
     

    void OnTriggerStay(Collider info)
    {
        if(info.gameObject.tag == "videomaker_three")
        {
            print("continue listing.....");
            // The pause button stays hidden while the drone is in the trigger, and returns on exit
            // or when listening finishes.
            GameHandler._gameHandler.Pause_btn.SetActive(false);
            // deltaTime/20 per call means about 20 seconds inside to go from 0 to 1. Slider clamps
            // its value, so the equality test is met at a maximum of 1.
            slider.gameObject.GetComponent<Slider>().value += Time.deltaTime/20;
            if(slider.gameObject.GetComponent<Slider>().value==1)
            {
                GetComponent<DroneMovement>().enabled = true;
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                
                FinalPoint.SetActive(true);
                
                TargetBox = FinalPoint;
                isCompleteObject = true;
                // Puts the support camera at world offset (-3, 5, -15) from the final point, aimed
                // at it.
                supportCam.transform.position = FinalPoint.transform.position+new Vector3(-3,5,-15);
                supportCam.transform.LookAt(FinalPoint.transform);
                ConversationCamera.GetComponent<Camera>().fieldOfView = 70;
                print("stop listing.....");
                ConversationCamera.SetActive(false);
                slider.SetActive(false);
                // Here the ads flag is raised at the end of listening rather than at the
                // completePoint.
                GameHandler.isAdsReady = true;
                GameHandler._gameHandler.Pause_btn.SetActive(true);
                // Destroying the trigger ends Stay calls, and OnTriggerExit may not fire for it, so
                // this block runs only once and shows the pause button itself.
                Destroy(info.gameObject);
            }
        }
    }
    
    /// <summary>
    /// Freezes the drone and cycles three cameras at 5 seconds each, with 0.5 second fades (about
    /// 16.5 seconds). It then frees the drone and starts Information.
    /// </summary>
    IEnumerator FirstCameraHandler() {
        GetComponent<DroneMovement>().enabled = false;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        CC_camera[0].SetActive(true);
        print("cheeechchchao");
        yield return new WaitForSeconds(5);
        canvas_Anim.SetBool("isFadded", true);
        yield return new WaitForSeconds(0.5f);
        CC_camera[0].SetActive(false);
        CC_camera[1].SetActive(true);
        canvas_Anim.SetBool("isFadded", false);
        yield return new WaitForSeconds(5);
        canvas_Anim.SetBool("isFadded", true);
        yield return new WaitForSeconds(0.5f);
        CC_camera[1].SetActive(false);
        CC_camera[2].SetActive(true);
        canvas_Anim.SetBool("isFadded", false);
        yield return new WaitForSeconds(5);
        canvas_Anim.SetBool("isFadded", true);
        yield return new WaitForSeconds(0.5f);
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        GetComponent<DroneMovement>().enabled = true;
        CC_camera[2].SetActive(false);
        canvas_Anim.SetBool("isFadded", false);
        StartCoroutine(GameHandler._gameHandler.Information());
    }
    /// <summary>
    /// Pulses the isFadded animator flag on for 0.2 seconds.
    /// </summary>
    IEnumerator FaddedHandler() {
        canvas_Anim.SetBool("isFadded", true);
        yield return new WaitForSeconds(0.2f);
        canvas_Anim.SetBool("isFadded", false);

    }
    
    
}
