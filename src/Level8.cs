/*
 * Places the saved drone at a spawn point and sets up stage 19 or 20 from the saved "level" value.
 * It turns an arrow toward the current target every frame. Stage 20 ends when the drone enters a
 * "completePoint" trigger. On the first load of stage 19, an intro plays across three cameras with
 * fades; it freezes the drone until the intro ends. The PlayerPrefs keys "drone", "level" and
 * "Level8_Scene" carry state between loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level8 : MonoBehaviour {
    /// <summary>
    /// Becomes true once the completion coroutine has started, and is never reset here.
    /// </summary>
    bool iscompleted;
    public GameObject Target;
    public bool isCompleteObject;
    public GameObject Arrow, FinalPoint;

    public Transform[] Position;
    public GameObject[] Drones;
    public int Drone_int;
    public GameObject[] CC_camera;
    public Animator canvas_Anim;

    void Start() {
        // GameObject.Find returns only active objects, so FinalPos must be found before it is
        // hidden; stage 20 later shows it again through this stored reference.
        FinalPoint = GameObject.Find("FinalPos");
        FinalPoint.SetActive(false);
        // The saved index picks the drone to move. For example, 2 moves Drones[2] onto
        // Position[1]; a missing key gives 0.
        Drone_int = PlayerPrefs.GetInt("drone");
        Drones[Drone_int].transform.position = Position[1].transform.position;
        Drones[Drone_int].transform.rotation = Position[1].transform.rotation;

        if (PlayerPrefs.GetInt("level") == 19) {
            if (!PlayerPrefs.HasKey("Level8_Scene")) {
                StartCoroutine(FirstCameraHandler());
                // Writing the flag after starting the intro means the intro plays only on the
                // first load of stage 19.
                PlayerPrefs.SetInt("Level8_Scene", 1);
            } else {
                StartCoroutine(GameHandler._gameHandler.Information());
            }
            Target = GameObject.Find("Target");
        } else if (PlayerPrefs.GetInt("level") == 20) {
            StartCoroutine(GameHandler._gameHandler.Information());
            // Stage 20 skips the intro, so it unfreezes the body and enables movement itself.
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            GetComponent<DroneMovement>().enabled = true;
            GameObject targetbox = GameObject.Find("TargetBox");
            targetbox.GetComponent<Collider>().enabled = false;
            isCompleteObject = true;
            Target = GameObject.Find("FinalPos");
            GameHandler.isAdsReady = true;
            FinalPoint.SetActive(true);
        }
    }

    void Update() {
        // Runs every frame, so the arrow keeps facing Target while the drone moves.
        Arrow.transform.LookAt(Target.transform);
    }

    private void OnTriggerEnter(Collider info) {
        // Only completes on stage 20, the exit stage, and the iscompleted flag keeps LevelComplete
        // from starting twice.
        if (info.gameObject.tag == "completePoint" && PlayerPrefs.GetInt("level") == 20) {
            if (!iscompleted) {
                StartCoroutine(GameHandler._gameHandler.LevelComplete());
                iscompleted = true;
            }
            // Freezing runs on every qualifying entry and holds the drone at the completion point.
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        }
    }

    /// <summary>
    /// Shows three cameras for 5 s each, with a 0.5 s fade after each one, about 16.5 s in all.
    /// Movement stays disabled and the body stays frozen until the last fade.
    /// </summary>
    IEnumerator FirstCameraHandler() {
        GetComponent<DroneMovement>().enabled = false;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        CC_camera[0].SetActive(true);
        MonoBehaviour.print("cheeechchchao");
        yield return new WaitForSeconds(5f);
        // The 0.5 s fade-in covers the camera swap, so the cut is hidden.
        canvas_Anim.SetBool("isFadded", true);
        yield return new WaitForSeconds(0.5f);
        CC_camera[0].SetActive(false);
        CC_camera[1].SetActive(true);
        canvas_Anim.SetBool("isFadded", false);
        yield return new WaitForSeconds(5f);
        canvas_Anim.SetBool("isFadded", true);
        yield return new WaitForSeconds(0.5f);
        CC_camera[1].SetActive(false);
        CC_camera[2].SetActive(true);
        canvas_Anim.SetBool("isFadded", false);
        yield return new WaitForSeconds(5f);
        canvas_Anim.SetBool("isFadded", true);
        yield return new WaitForSeconds(0.5f);
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        GetComponent<DroneMovement>().enabled = true;
        CC_camera[2].SetActive(false);
        canvas_Anim.SetBool("isFadded", false);
        StartCoroutine(GameHandler._gameHandler.Information());
    }

    /// <summary>
    /// Sets the fade flag, waits 0.2 s, then clears it.
    /// </summary>
    IEnumerator FaddedHandler() {
        canvas_Anim.SetBool("isFadded", true);
        yield return new WaitForSeconds(0.2f);
        canvas_Anim.SetBool("isFadded", false);
    }
}
