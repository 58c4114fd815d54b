/*
 * Runs stages 21 and 22 of a drone level. Stage 21 targets the laptop and stage 22 targets the
 * water cooler with enemies active. While the drone stays inside a tagged task object, a work
 * slider fills over about five seconds, and leaving the trigger resets it. Finishing the laptop
 * completes the stage at once. Finishing the water cooler freezes the drone, shows an enemy scene,
 * and completes the stage after 14 s. The first load of stage 21 plays a three-camera intro first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Level9 : MonoBehaviour {
    bool iscompleted;
    public GameObject Arrow;
    public GameObject FinalPoint;
    public bool isCompleteObject;
    public GameObject Target;
    Animator anim;
    public GameObject work_Button;
    public GameObject supportCam;
    public GameObject[] findCameras;
    public GameObject enemies;
    /// <summary>
    /// Set to true when the laptop task finishes.
    /// </summary>
    bool isSecondObjectActive;
    public GameObject computer;
    public GameObject watercooler;
    public GameObject DieEnemy;
    public GameObject DieEnemyCamera;

    public GameObject[] CC_camera;
    public Animator canvas_Anim;
    public GameObject WorkSlider;

    void Start() {
        isSecondObjectActive = false;
        anim = GetComponent<Animator>();
        // This is only an initial target; both stage branches replace it by name.
        Target = GameObject.FindGameObjectWithTag("computer");
        FinalPoint.SetActive(false);
        // Collects only the "vision"-tagged objects that are active when the scene starts.
        findCameras = GameObject.FindGameObjectsWithTag("vision");
        computer = GameObject.FindGameObjectWithTag("computer");
        watercooler = GameObject.FindGameObjectWithTag("watercooler_two");
        // Starting at 0 keeps work progress from carrying over.
        WorkSlider.gameObject.GetComponent<Slider>().value = 0;
        if (PlayerPrefs.GetInt("level") == 21) {
            if (!PlayerPrefs.HasKey("Level9_Scene")) {
                StartCoroutine(FirstCameraHandler());
                PlayerPrefs.SetInt("Level9_Scene", 1);
            } else {
                StartCoroutine(GameHandler._gameHandler.Information());
            }
            GameObject map2 = GameObject.Find("Water_Cooler");
            // Disabling the cooler's collider leaves the laptop as the only task that stage 21 can
            // trigger.
            map2.GetComponent<Collider>().enabled = false;
            Target = GameObject.Find("Computer_Laptop");
        } else if (PlayerPrefs.GetInt("level") == 22) {
            StartCoroutine(GameHandler._gameHandler.Information());
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            GetComponent<DroneMovement>().enabled = true;
            GameObject map1 = GameObject.Find("Computer_Laptop");
            // Stage 22 does the reverse and disables the laptop's collider, leaving only the
            // cooler.
            map1.GetComponent<Collider>().enabled = false;
            isCompleteObject = false;
            enemies.SetActive(true);
            GameHandler.isAdsReady = true;
            FinalPoint.SetActive(true);
            Target = GameObject.Find("Water_Cooler");
        }
    }

    void Update() {
        Arrow.transform.LookAt(Target.transform);
    }

    private void OnTriggerStay(Collider info) {
        if (info.gameObject.tag == "computer" || info.gameObject.tag == "watercooler_two") {
            // Set again on every frame the drone stays inside the task.
            GameHandler.isDroneStop = true;
            WorkSlider.SetActive(true);
            // For example, at 60 fps each frame adds about 0.0033, so about 300 frames, or 5 s,
            // reach 1.
            WorkSlider.gameObject.GetComponent<Slider>().value += Time.deltaTime / 5;

            if (WorkSlider.gameObject.GetComponent<Slider>().value == 1) {
                WorkSlider.SetActive(false);
                if (info.gameObject.tag == "computer") {
                    // Retagging stops this object from matching later stay and exit calls, so its
                    // task runs only once.
                    info.gameObject.tag = "Untagged";
                    MonoBehaviour.print("How many timer its run !!.....");
                    WorkSlider.gameObject.GetComponent<Slider>().value = 0;
                    isSecondObjectActive = true;
                    // The computer reference comes from a tag lookup at Start; here its box
                    // collider is switched off.
                    computer.GetComponent<BoxCollider>().enabled = false;
                    if (!iscompleted) {
                        StartCoroutine(GameHandler._gameHandler.LevelComplete());
                        iscompleted = true;
                    }
                } else if (info.gameObject.tag == "watercooler_two") {
                    // The cooler path does not reset the slider, and it hands off to FinalPos.
                    GetComponent<DroneMovement>().enabled = false;
                    info.gameObject.tag = "Untagged";
                    MonoBehaviour.print("How many timer its run !!.....");
                    StartCoroutine(FinalPos());
                }
            }
        }
    }

    private void OnTriggerExit(Collider info) {
        if (info.gameObject.tag == "computer" || info.gameObject.tag == "watercooler_two") {
            // Leaving early discards partial progress, so the drone must stay inside the whole
            // time.
            WorkSlider.gameObject.GetComponent<Slider>().value = 0;
            WorkSlider.SetActive(false);
        }
    }

    /// <summary>
    /// Swaps the support camera for the enemy scene and its camera, then waits 14 s. The
    /// iscompleted guard keeps LevelComplete to a single start.
    /// </summary>
    IEnumerator FinalPos() {
        GetComponent<DroneMovement>().enabled = false;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        supportCam.SetActive(false);
        DieEnemy.SetActive(true);
        DieEnemyCamera.SetActive(true);
        yield return new WaitForSeconds(14f);
        if (!iscompleted) {
            StartCoroutine(GameHandler._gameHandler.LevelComplete());
            iscompleted = true;
        }
    }

    /// <summary>
    /// Three cameras at 5 s each, with 0.5 s fades, make about 16.5 s with controls locked.
    /// </summary>
    IEnumerator FirstCameraHandler() {
        GetComponent<DroneMovement>().enabled = false;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        CC_camera[0].SetActive(true);
        MonoBehaviour.print("cheeechchchao");
        yield return new WaitForSeconds(5f);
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
        CC_camera[2].SetActive(false);
        canvas_Anim.SetBool("isFadded", false);

        // Information starts in the same frame that movement and physics are restored.
        StartCoroutine(GameHandler._gameHandler.Information());
        GetComponent<DroneMovement>().enabled = true;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
    }

    IEnumerator FaddedHandler() {
        canvas_Anim.SetBool("isFadded", true);
        yield return new WaitForSeconds(0.2f);
        canvas_Anim.SetBool("isFadded", false);
    }
}
