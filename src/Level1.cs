/*
 * Drives the drone's objectives for stored "level" values 1 to 3, chosen in Start, and turns Arrow
 * toward the current Target every frame. Entering a "listen" trigger freezes the drone and
 * switches to a conversation camera. Staying inside zooms that camera in and fills a progress
 * slider. Leaving restores the normal view and empties the slider. A full slider, touching
 * "Objective_" or the stage-3 complete point starts GameHandler's LevelComplete, and iscompleted
 * lets only the first of these start it. The first-load intro cutscene and the short fade pulses
 * both drive canvas_Anim's "isFadded" flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Level1 : MonoBehaviour
{
    [Header("Set Target")]
    [Space(3)]

    public GameObject Target;
  
    [Header("SFX handler")]
    [Space(3)]
    public AudioSource ConversationSFX;
    public GameObject ConversationCamera;
    public GameObject slider;
    /// <summary>
    /// Set by whichever completion path runs first, so LevelComplete is never started twice by this
    /// component.
    /// </summary>
    bool iscompleted;
    /// <summary>
    /// Lets the "completePoint" branch finish the level; set in stage 3 and when the conversation
    /// slider fills.
    /// </summary>
    public bool isCompleteObject;
    public GameObject Arrow;
    public GameObject supportCam;
    public GameObject FinalPoint;
    public Animator canvas_Anim;
    /// <summary>
    /// Intro cutscene cameras; FirstCameraHandler indexes 0 to 2, so at least three entries are
    /// needed.
    /// </summary>
    public GameObject[] CC_camera;
    public Canvas Canvas_handler;
    public Camera MainCamera;
    /// <summary>
    /// A separate field from FinalPoint; this one is revealed when the conversation slider fills.
    /// </summary>
    public GameObject Finalpoint;
    private void Start()
    {
        Finalpoint.SetActive(false);
        // A blend of 1 makes the conversation audio fully 3D, fading with distance, until the
        // listen zone switches it to 2D (0).
        ConversationSFX.spatialBlend = 1;
        slider.SetActive(false);
        slider.gameObject.GetComponent<Slider>().value = 0;
        // PlayerPrefs.GetInt returns 0 for a missing key, so with no stored level no stage matches
        // and Target keeps its Inspector value.
        if (PlayerPrefs.GetInt("level") == 1)
        {
         
                // Find only returns active objects, so "Objective_" must be active here or Target
                // stays null.
                Target =GameObject.Find("Objective_");
            // The key records that the intro has played, so the cutscene runs on the first load of
            // stage 1 only; later loads go straight to Information.
            if (!PlayerPrefs.HasKey("Level1_Scene"))
            {
                StartCoroutine(FirstCameraHandler());
                PlayerPrefs.SetInt("Level1_Scene", 1);
            }
            else
            {
                StartCoroutine(GameHandler._gameHandler.Information());
            }
            
          
        }
         if(PlayerPrefs.GetInt("level") == 2)
        {
             GameObject objective = GameObject.Find("Objective_");
            // With its collider off, the objective can no longer fire the name check in
            // OnTriggerEnter, so stage 2 does not end there.
            objective.GetComponent<Collider>().enabled = false;

            StartCoroutine(GameHandler._gameHandler.Information());
            // Stage 2 skips the intro, so the drone is released here rather than at the end of
            // FirstCameraHandler.
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            GetComponent<DroneMovement>().enabled = true;
            Target=GameObject.Find("Target (1)");


            GameHandler.isAdsReady = true;
        }
        if (PlayerPrefs.GetInt("level") == 3)
        {
            FinalPoint.SetActive(true);
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            GetComponent<DroneMovement>().enabled = true;


            StartCoroutine(GameHandler._gameHandler.Information());
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            GetComponent<DroneMovement>().enabled = true;
            GameObject objective = GameObject.Find("Objective_");
            objective.GetComponent<Collider>().enabled = false;

            // Both earlier goals lose their colliders, so neither fires a trigger in stage 3.
            GameObject TargetBox = GameObject.Find("TargetBox");
            TargetBox.GetComponent<Collider>().enabled = false;
            ConversationCamera.SetActive(false);



            // Makes the complete point able to finish the level at once and points Arrow at
            // FinalPoint.
            isCompleteObject = true;
            Target = FinalPoint;
        }
    }
    private void Update()
    {
        // No null check, so Target must be found or assigned before the first Update.
        Arrow.transform.LookAt(Target.transform);

    }


    private void OnTriggerEnter(Collider Info)
    {
        if (Info.gameObject.tag == "listen")
        {
            // As a 2D sound, the conversation plays without distance falloff while inside the
            // zone.
            ConversationSFX.spatialBlend = 0;
            print("listing.....");

            ConversationCamera.SetActive(true);
            slider.SetActive(true);
            // Screen-space camera canvases render through this camera, so the UI follows the
            // active view; OnTriggerExit hands it back to MainCamera.
            Canvas_handler.worldCamera = ConversationCamera.GetComponent<Camera>();
            GetComponent<DroneMovement>().enabled = false;
            GetComponent<Rigidbody>().constraints =  RigidbodyConstraints.FreezeAll;


        }
        // Only stage 3 reacts to the complete point; isDroneStop is set even when isCompleteObject
        // is still false.
        if (PlayerPrefs.GetInt("level") == 3)
        {
            if (Info.gameObject.tag == "completePoint")
            {
                GameHandler.isDroneStop = true;
                print("LevelComplete :D");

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
       // Matched by name, not tag; stage 1 finishes here because its objective collider stays
       // enabled.
       if(Info.gameObject.name == "Objective_")
        {
            GameHandler.isDroneStop = true;
            if (!iscompleted)
            {
                StartCoroutine(GameHandler._gameHandler.LevelComplete());
                iscompleted = true;
            }
        }
        
        
        

     


    }
    private void OnTriggerExit(Collider Info)
    {
        
        if (Info.gameObject.tag == "listen")
        {
             // Undoes the entry setup: 3D audio, a 70 degree field of view, the main camera for
             // the canvas and a free drone.
             ConversationSFX.spatialBlend = 1;
            ConversationCamera.GetComponent<Camera>().fieldOfView = 70;
            print("stop listing.....");

            ConversationCamera.SetActive(false);
            slider.SetActive(false);
            // Progress is not kept: re-entering starts the slider again from 0.
            slider.gameObject.GetComponent<Slider>().value = 0;
            Canvas_handler.worldCamera = MainCamera;
            GetComponent<DroneMovement>().enabled = true;
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

        }

        }
   /// <summary>
   /// Runs on each physics step while inside, where Time.deltaTime is the fixed timestep, so the
   /// rates below are per second of simulated time.
   /// </summary>
   private void OnTriggerStay(Collider info)
    {
        
        if (info.gameObject.tag == "listen")
        {
            GameHandler._gameHandler.Pause_btn.SetActive(false);
            ConversationSFX.spatialBlend = 0;
            ConversationCamera.gameObject.transform.LookAt(Target.transform);
            print("continue listing.....");
            GameHandler.isDroneStop = true;
            // Zooms in at 10 degrees per second; starting from 70 it reaches the 25 floor after
            // 4.5 seconds.
            ConversationCamera.GetComponent<Camera>().fieldOfView -= Time.deltaTime*10 ;
            if(ConversationCamera.GetComponent<Camera>().fieldOfView < 25)
            {
                ConversationCamera.GetComponent<Camera>().fieldOfView = 25;
            }
            
            // Adds 1/20 per second, so 20 seconds of stay fill it from 0 to 1.
            slider.gameObject.GetComponent<Slider>().value += Time.deltaTime / 20;
            // Exact equality holds once the Slider clamps the value at a maximum of 1.
            if(slider.gameObject.GetComponent<Slider>().value ==1)
            {
                Finalpoint.SetActive(true);
                GetComponent<DroneMovement>().enabled = true;
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                    Canvas_handler.worldCamera = MainCamera;
                StartCoroutine(FaddedHandler());
                isCompleteObject = true;
                ConversationSFX.spatialBlend = 1;
                ConversationCamera.GetComponent<Camera>().fieldOfView = 70;
                print("stop listing.....");

                ConversationCamera.SetActive(false);
                slider.SetActive(false);
                slider.gameObject.GetComponent<Slider>().value = 0;
                // Removing the trigger ends further stay calls, so this block runs once.
                Destroy(info.gameObject);
                // isCompleteObject was set just above, so this branch always runs: the drone is
                // frozen again and LevelComplete starts unless it already has.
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
    }
    /// <summary>
    /// Shows CC_camera 0, 1 and 2 for 5 seconds each, with 0.5 second fades between them, about
    /// 16.5 seconds in all; it then releases the drone and starts Information.
    /// </summary>
    IEnumerator FirstCameraHandler()
    {
        CC_camera[0].SetActive(true);
        print("cheeechchchao");
        yield return new WaitForSeconds(5);
        // The camera swap happens during the half-second wait while the fade is on, then the fade
        // clears.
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
        StartCoroutine(GameHandler._gameHandler.Information());
        CC_camera[2].SetActive(false);


        canvas_Anim.SetBool("isFadded", false);
    }
   

    /// <summary>
    /// Pulses the fade flag for 0.2 seconds; started when the conversation slider fills.
    /// </summary>
    IEnumerator FaddedHandler()
    {
        canvas_Anim.SetBool("isFadded", true);
        yield return new WaitForSeconds(0.2f);
         
        canvas_Anim.SetBool("isFadded", false);
    }





}
