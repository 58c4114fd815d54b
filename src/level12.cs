/*
 * Runs a filming mission: Arrow points at TargetBox until isCompleteObject is set, then at
 * FinalPoint. Inside a "videoMake" trigger the drone is frozen, and the conversation camera looks
 * at Target and zooms in while a slider fills over about 20 seconds. A full slider frees the
 * drone, reveals FinalPoint and removes the trigger. Reaching "completePoint" afterwards freezes
 * the drone and starts GameHandler's LevelComplete once. A one-time intro cutscene, remembered
 * through PlayerPrefs, plays on the first load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class level12 : MonoBehaviour
{
    /// <summary>
    /// Set on the first completion so LevelComplete starts only once.
    /// </summary>
    bool iscompleted;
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
        // Unlike the other level scripts there is no stage check; the intro plays on the first
        // load only.
        if (!PlayerPrefs.HasKey("Level12_Scene"))
        {
            StartCoroutine(FirstCameraHandler());
            PlayerPrefs.SetInt("Level12_Scene", 1);
        }
        else
        {
            StartCoroutine(GameHandler._gameHandler.Information());
        }

        slider.SetActive(false);
        slider.gameObject.GetComponent<Slider>().value = 0;
        // Found by name, so supportCam must be active when Start runs; it is then hidden.
        supportCam = GameObject.Find("supportCam");
        supportCam.SetActive(false);
        FinalPoint.SetActive(false);
    }
    private void Update()
    {
        // Target is used only by the conversation camera; Arrow follows TargetBox, then
        // FinalPoint.
        if (isCompleteObject == false)
        {
            Arrow.transform.LookAt(TargetBox.transform);
        }
        else
        {
            Arrow.transform.LookAt(FinalPoint.transform);
        }
    }


    private void OnTriggerEnter(Collider Info)
    {
        // The drone stays frozen until the slider fills in OnTriggerStay, which releases it.
        if (Info.gameObject.tag == "videoMake")
        {


            print("listing.....");

            ConversationCamera.SetActive(true);
            slider.SetActive(true);
            GetComponent<DroneMovement>().enabled = false;
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;


        }
        // Finishes only after filming has set isCompleteObject; earlier entries do nothing.
        if (Info.gameObject.tag == "completePoint")
        {
            if (isCompleteObject == true)
            {

                GetComponent<DroneMovement>().enabled = false;
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                if (!iscompleted)
                {
                    StartCoroutine(GameHandler._gameHandler.LevelComplete());
                    iscompleted = true;
                }
            }
        }
    }
    private void OnTriggerExit(Collider Info)
    {

        if (Info.gameObject.tag == "videoMake")
        {
            // Restores the stop flag, the 70 degree field of view and the pause button, and
            // empties the slider.
            GameHandler.isDroneStop = false;
            ConversationCamera.GetComponent<Camera>().fieldOfView = 70;
            print("stop listing.....");

            ConversationCamera.SetActive(false);
            slider.SetActive(false);
            slider.gameObject.GetComponent<Slider>().value = 0;
            GameHandler._gameHandler.Pause_btn.SetActive(true);
        }

    }
    private void OnTriggerStay(Collider info)
    {


        if (info.gameObject.tag == "videoMake")
        {
            // Each physics step keeps the pause button hidden and the drone flagged as stopped.
            GameHandler._gameHandler.Pause_btn.SetActive(false);
            GameHandler.isDroneStop = true;
            ConversationCamera.gameObject.transform.LookAt(Target.transform);
            print("continue listing.....");


            // Zooms in at 10 degrees per second; from 70 it reaches the 25 floor in 4.5 seconds.
            ConversationCamera.GetComponent<Camera>().fieldOfView -= Time.deltaTime * 10;
            if (ConversationCamera.GetComponent<Camera>().fieldOfView < 25)
            {
                ConversationCamera.GetComponent<Camera>().fieldOfView = 25;
            }

            // Adds 1/20 per second, about 20 seconds from empty; the equality test relies on the
            // Slider clamping at a maximum of 1.
            slider.gameObject.GetComponent<Slider>().value += Time.deltaTime / 20;
            if (slider.gameObject.GetComponent<Slider>().value == 1)
            {
                // Reveals FinalPoint and frees the drone; isCompleteObject turns Arrow toward
                // FinalPoint and arms the complete point.
                FinalPoint.SetActive(true);
                GetComponent<DroneMovement>().enabled = true;
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                isCompleteObject = true;
                ConversationCamera.GetComponent<Camera>().fieldOfView = 70;
                print("stop listing.....");

                ConversationCamera.SetActive(false);
                slider.SetActive(false);
                GameHandler.isDroneStop = false;
                GameHandler._gameHandler.Pause_btn.SetActive(true);
                // Destroyed last, once every cleanup step has run, so this block runs only once; no
                // exit follows a destroyed trigger, so the stop flag and pause button are reset here.
                Destroy(info.gameObject);
            }
        }
    }
    /// <summary>
    /// Freezes the drone for the three-camera intro of about 16.5 seconds with half-second fades,
    /// then releases it and starts Information.
    /// </summary>
    IEnumerator FirstCameraHandler()
    {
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
    /// Pulses the fade flag for 0.2 seconds.
    /// </summary>
    IEnumerator FaddedHandler()
    {
        canvas_Anim.SetBool("isFadded", true);
        yield return new WaitForSeconds(0.2f);

        canvas_Anim.SetBool("isFadded", false);
    }
}
