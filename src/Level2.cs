/*
 * Serves three levels in one scene, chosen by the saved "level" PlayerPrefs value. On 4 the drone
 * only has to reach the object named Objective_. On 5 it must pick up the briefcase. On 6 it
 * starts with the case and must reach a completePoint. Start sets up each branch's arrow Target,
 * colliders and flags. Update keeps the arrow aimed, and OnTriggerEnter ends the level through
 * GameHandler's LevelComplete coroutine, guarded by iscompleted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Level2 : MonoBehaviour
{
    bool iscompleted;
    public GameObject brifCase;
    public GameObject Arrow;
    public GameObject FinalPoint;
    public bool isCompleteObject;
    public GameObject Target;

    public GameObject[] CC_camera;
    public Animator canvas_Anim;

    public GameObject caseaa;
    public GameObject Finalpoint;


    // Start is called before the first frame update
    void Start()
    {
        // Default arrow target, replaced in each of the level 4, 5 and 6 branches.
        Target = GameObject.FindGameObjectWithTag("brifcase");
        if (PlayerPrefs.GetInt("level") == 4)
        {
            // Only the level 4 branch plays the intro tour, and only until its PlayerPrefs key
            // exists.
            if (!PlayerPrefs.HasKey("Level2_Scene")) {
                StartCoroutine(FirstCameraHandler());
                PlayerPrefs.SetInt("Level2_Scene", 1);
            } else {
                StartCoroutine(GameHandler._gameHandler.Information());
            }

            Target = GameObject.Find("Objective_");
            GameHandler.isAdsReady = true;
        }
        else if (PlayerPrefs.GetInt("level") == 5)
        {
            StartCoroutine(GameHandler._gameHandler.Information());
            // No intro runs in this branch, so movement is enabled and Rigidbody constraints are
            // cleared here.
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            GetComponent<DroneMovement>().enabled = true;
            GameObject gg = GameObject.Find("Objective_");
            // Objective_ stops raising trigger events, so the level 4 goal cannot fire in level 5.
            gg.GetComponent<Collider>().enabled = false;
            Target = GameObject.Find("brifcase");
        }
        else if (PlayerPrefs.GetInt("level") == 6)
        {
            StartCoroutine(GameHandler._gameHandler.Information());
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            GetComponent<DroneMovement>().enabled = true;
            // The briefcase pickup is hidden and the carried case shown, so level 6 starts at the
            // delivery stage with isCompleteObject already true.
            GameObject gg = GameObject.FindGameObjectWithTag("brifcase");
            gg.SetActive(false);
            GameObject hh = GameObject.Find("Objective_");
            hh.GetComponent<Collider>().enabled = false;
            caseaa.SetActive(true);
            brifCase.SetActive(true);
            isCompleteObject = true;
            FinalPoint.SetActive(true);
            Target = FinalPoint;

            GameHandler.isAdsReady = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        Arrow.transform.LookAt(Target.transform);
    }
    public void OnTriggerEnter(Collider info)
    {
        // Touching the briefcase stops the drone and completes the level at once. It also reveals
        // Finalpoint and points the arrow at it.
        if (info.gameObject.tag == "brifcase") {
         
            GameHandler.isDroneStop = true;
            Finalpoint.SetActive(true);
            Target = Finalpoint;
            brifCase.SetActive(true);
            isCompleteObject = true;
            print("case");
            if (!iscompleted)
            {
                StartCoroutine(GameHandler._gameHandler.LevelComplete());
                iscompleted = true;
            }
            // Hiding the pickup keeps it from triggering again.
            info.gameObject.SetActive(false);
        }

        // A completePoint counts only with the case carried, as set up by level 6 or by a pickup;
        // the drone is then frozen in place.
        if (info.gameObject.tag == "completePoint" && isCompleteObject)
        {
            GameHandler.isDroneStop = true;
            GetComponent<DroneMovement>().enabled = false;
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            print("complete");
            if (!iscompleted)
            {
                StartCoroutine(GameHandler._gameHandler.LevelComplete());
                iscompleted = true;
            }
        }

        // Level 4's goal is matched by object name, not tag.
        if (PlayerPrefs.GetInt("level") == 4 && info.gameObject.name == "Objective_")
        {
            GameHandler.isDroneStop = true;
            if (!iscompleted)
            {
                StartCoroutine(GameHandler._gameHandler.LevelComplete());
                iscompleted = true;
            }
        }
    }
    
    /// <summary>
    /// Freezes the drone, then shows three cameras for 5 seconds each, with 0.5 second fades
    /// between them, before freeing the drone.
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

        StartCoroutine(GameHandler._gameHandler.Information());

        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        GetComponent<DroneMovement>().enabled = true;
        CC_camera[2].SetActive(false);
        StartCoroutine(GameHandler._gameHandler.Information());
        canvas_Anim.SetBool("isFadded", false);
    }
}
