/*
 * Runs a drone level in three stages. First comes a camera tour, shown only on the first load.
 * Next is a listening stage: while the drone stays inside a videomaker_two trigger, a slider fills
 * and a conversation camera zooms in on Target. Last, the arrow points at the revealed final
 * point, and entering a completePoint starts level completion. The stage is held in TargetBox and
 * isCompleteObject, which both change when the slider fills. GameHandler's static isDroneStop and
 * isAdsReady flags and its pause button are switched on and off to match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Level13 : MonoBehaviour
{

    /// <summary>
    /// Keeps GameHandler's LevelComplete coroutine from being started more than once when the
    /// completePoint trigger is entered again.
    /// </summary>
    bool iscompleted;
    public GameObject Target;
    public GameObject TargetBox;
    public GameObject slider;
    /// <summary>
    /// Gate for the completePoint trigger: it is set when the listening slider reaches 1.
    /// </summary>
    public bool isCompleteObject;
    public GameObject Arrow;
    public GameObject supportCam;
    public GameObject FinalPoint;

    public GameObject ConversationCamera;
    /// <summary>
    /// FirstCameraHandler uses indices 0, 1 and 2, so this array needs at least three entries.
    /// </summary>
    public GameObject[] CC_camera;
    public Animator canvas_Anim;
    
    
    // Start is called before the first frame update
    void Start()
    {
        FinalPoint.SetActive(false);
        // The PlayerPrefs key persists between runs, so the tour plays on the first load of this
        // level and later loads go straight to GameHandler's Information coroutine.
        if (!PlayerPrefs.HasKey("Level13_Scene")) {
            StartCoroutine(FirstCameraHandler());
            PlayerPrefs.SetInt("Level13_Scene", 1);
        } else {
            StartCoroutine(GameHandler._gameHandler.Information());
        }
        slider.SetActive(false);
        slider.gameObject.GetComponent<Slider>().value = 0;
        // GameObject.Find returns only active objects, so supportCam must be active when the scene
        // loads; it is hidden right after being found.
        supportCam = GameObject.Find("supportCam");
        supportCam.SetActive(false);

        FinalPoint.SetActive(false);
    }
    void Update()
    {
        // The arrow is re-aimed every frame, so it follows TargetBox, which becomes FinalPoint
        // once listening finishes.
        Arrow.transform.LookAt(TargetBox.transform);
    }
    void OnTriggerEnter(Collider Info)
    {
        if(Info.gameObject.tag == "videomaker_two")
        {
            print("listing.....");
            GameHandler.isDroneStop = true;
            ConversationCamera.SetActive(true);
            slider.SetActive(true);
        }
        // Without isCompleteObject, touching the completePoint before the slider fills does
        // nothing here.
        if (Info.gameObject.tag == "completePoint" && isCompleteObject)
        {
            GameHandler.isAdsReady = true;
            if (!iscompleted)
            {
                
                StartCoroutine(GameHandler._gameHandler.LevelComplete());
                iscompleted = true;
            }
        }
    }
     
    void OnTriggerExit(Collider Info)
    {
        // Leaving early resets the zoom to 70 and the slider to 0, so listening starts over on the
        // next entry.
        if(Info.gameObject.tag == "videomaker_two")
        {
            GameHandler.isDroneStop = false;
            GameHandler._gameHandler.Pause_btn.SetActive(true);
            ConversationCamera.GetComponent<Camera>().fieldOfView = 70;
            print("stop listing.....");
            ConversationCamera.SetActive(false);
            slider.SetActive(false);
            slider.gameObject.GetComponent<Slider>().value = 0;
        }

    }
     

    void OnTriggerStay(Collider info)
    {
        if(info.gameObject.tag == "videomaker_two")
        {
            GameHandler._gameHandler.Pause_btn.SetActive(false);
            ConversationCamera.transform.LookAt(Target.transform);
            print("continue listing.....");
            // The field of view narrows by 10 degrees per second: from 70 it reaches the floor of
            // 25 after 4.5 seconds inside the trigger.
            ConversationCamera.GetComponent<Camera>().fieldOfView -= Time.deltaTime*10;
            if(ConversationCamera.GetComponent<Camera>().fieldOfView < 25 )
            {
                ConversationCamera.GetComponent<Camera>().fieldOfView = 25;
            }
            // Adds deltaTime/20 per call, so about 20 seconds inside fill the slider from 0 to 1.
            // Slider clamps its value to its range, which lets the exact test against 1 succeed
            // when the maximum is 1.
            slider.gameObject.GetComponent<Slider>().value += Time.deltaTime/20;
            if(slider.gameObject.GetComponent<Slider>().value==1)
            {
                GetComponent<DroneMovement>().enabled = true;
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                
                FinalPoint.SetActive(true);
                
                TargetBox = FinalPoint;
                isCompleteObject = true;
                // Places the support camera 3 units along -x, 5 up and 15 along -z from the final
                // point, then turns it to face that point.
                supportCam.transform.position = FinalPoint.transform.position+new Vector3(-3,5,-15);
                supportCam.transform.LookAt(FinalPoint.transform);
                ConversationCamera.GetComponent<Camera>().fieldOfView = 70;
                print("stop listing.....");
                ConversationCamera.SetActive(false);
                slider.SetActive(false);
                GameHandler.isDroneStop = false;
                GameHandler._gameHandler.Pause_btn.SetActive(true);
                // Destroying the trigger object ends further Stay calls for it, so this finishing
                // block runs only once.
                Destroy(info.gameObject);
            }
        }
    }
    
    /// <summary>
    /// Freezes the drone and shows three cameras for 5 seconds each, with a 0.5 second fade after
    /// each (about 16.5 seconds in all). It then restores movement and starts GameHandler's
    /// Information coroutine.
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
    /// Sets isFadded for 0.2 seconds, then clears it.
    /// </summary>
    IEnumerator FaddedHandler() {
        canvas_Anim.SetBool("isFadded", true);
        yield return new WaitForSeconds(0.2f);
        canvas_Anim.SetBool("isFadded", false);

    }
    
}
