/*
 * Runs a briefcase pickup mission for stored "level" values 23 and 24. Stage 23 points Arrow at
 * the "brifcase" object. Stage 24 starts with the case already held and FinalPoint as the goal.
 * Touching the "brifcase_two" pickup shows the carried case, activates FinalPoint, aims supportCam
 * at it and starts GameHandler's LevelComplete. The "completePoint" freezes the drone once
 * isCompleteObject is set. The iscompleted flag lets only the first of these paths start
 * LevelComplete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class level10 : MonoBehaviour
{
    /// <summary>
    /// Guards both completion paths so LevelComplete starts at most once.
    /// </summary>
    bool iscompleted;
    public GameObject brifCase;
    public GameObject Arrow;
    public GameObject supportCam;
    public GameObject FinalPoint;
    public bool isCompleteObject;
    public GameObject Target;
    public GameObject[] CC_camera;
    public Animator canvas_Anim;


    // Start is called before the first frame update
    void Start()
    {
        // Default target; each stage branch below replaces it, and with neither stage it stays on
        // the "brifcase_two" pickup.
        Target = GameObject.FindGameObjectWithTag("brifcase_two");
        FinalPoint.SetActive(false);
        if (PlayerPrefs.GetInt("level") == 23)
        {
            // The intro plays on the first load only, remembered by the "Level10_Scene" key.
            if (!PlayerPrefs.HasKey("Level10_Scene"))
            {
                StartCoroutine(FirstCameraHandler());
                PlayerPrefs.SetInt("Level10_Scene", 1);
            }
            else
            {
                StartCoroutine(GameHandler._gameHandler.Information());
            }
            FinalPoint.SetActive(false);
            Target = GameObject.Find("brifcase");
         
          
        }
       else  if (PlayerPrefs.GetInt("level") == 24)
        {
            StartCoroutine(GameHandler._gameHandler.Information());
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            GetComponent<DroneMovement>().enabled = true;
            FinalPoint.SetActive(true);
            // Found before it is hidden, because Find only returns active objects.
            GameObject pickup = GameObject.Find("brifcase");
            brifCase.SetActive(true);
            pickup.SetActive(false);
            FinalPoint.SetActive(true);
            GameHandler.isAdsReady = true;
            FinalPoint.SetActive(true);
            Target = FinalPoint;
            isCompleteObject = true;
        }
        
    }
    private void Update()
    {
        // Needs a non-null Target every frame.
        Arrow.transform.LookAt(Target.transform);

    }


    public void OnTriggerEnter(Collider info)
    {

        // The pickup completes the level at once and claims iscompleted, so a later complete-point
        // entry does not start LevelComplete again.
        if (info.gameObject.tag == "brifcase_two")
        {
            brifCase.SetActive(true);
            Destroy(info.gameObject);
            isCompleteObject = true;
            // The support camera sits 3 units left, 5 up and 15 back of FinalPoint in world axes,
            // facing it.
            supportCam.transform.position = FinalPoint.transform.position + new Vector3(-3, 5, -15);
            supportCam.transform.LookAt(FinalPoint.transform);
            FinalPoint.SetActive(true);
            Target = FinalPoint;
            if (!iscompleted)
            {
                StartCoroutine(GameHandler._gameHandler.LevelComplete());
                iscompleted = true;
            }

        }
        // Reachable after the pickup or in stage 24, both of which set isCompleteObject.
        if (info.gameObject.tag == "completePoint" && isCompleteObject == true)
        {
            supportCam.SetActive(false);

            isCompleteObject = true;
            GetComponent<DroneMovement>().enabled = false;
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            if (!iscompleted)
            {
                StartCoroutine(GameHandler._gameHandler.LevelComplete());
                iscompleted = true;
            }
        }
    }
    /// <summary>
    /// Freezes the drone for the three-camera intro of about 16.5 seconds, then releases it and
    /// starts Information.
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
    IEnumerator FaddedHandler()
    {
        canvas_Anim.SetBool("isFadded", true);
        yield return new WaitForSeconds(0.2f);

        canvas_Anim.SetBool("isFadded", false);
    }
}
