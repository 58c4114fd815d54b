/*
 * Runs the drone's goals for stages 10, 11 and 12, choosing the stage from the "level" PlayerPrefs
 * value. Start sets up the stage: which object the arrow aims at, whether the drone is unfrozen,
 * and whether the intro camera sequence runs. Update turns Arrow toward Target every frame.
 * OnTriggerEnter ends a stage when the drone touches the objective (stage 10), the case or the
 * delivery point. Each completion path checks and sets iscompleted, so this instance starts
 * GameHandler's LevelComplete coroutine at most once.
 */
using System.Collections;
using UnityEngine;

public class Level4 : MonoBehaviour
{
    /// <summary>
    /// Set right after the first LevelComplete coroutine starts. Every completion path checks it
    /// first, so touching several goal triggers still completes the stage only once.
    /// </summary>
    private bool iscompleted;
    public bool isCompleteObject;
    public GameObject Arrow;
    public GameObject FinalPoint;
    public GameObject Target;
    public GameObject[] cams;

    public GameObject CarryCase;
    public GameObject Case;
    public Animator canvas_Anim;
    public GameObject[] CC_camera;
    public int caseCount;

    private void Start()
    {
        caseCount = 0;
        // Only stage 10 can play the intro. The Level4_Scene key is saved as soon as
        // FirstCameraHandler starts, so any later load of stage 10 goes straight to Information.
        if (PlayerPrefs.GetInt("level") == 10)
        {
            if (!PlayerPrefs.HasKey("Level4_Scene"))
            {
                StartCoroutine(FirstCameraHandler());
                PlayerPrefs.SetInt("Level4_Scene", 1);
            }

            else
            {
                StartCoroutine(GameHandler._gameHandler.Information());
            }
        
            Target = GameObject.Find("Objective_");
            GameHandler.isAdsReady = true;
        }
        else
        if (PlayerPrefs.GetInt("level") == 11)
        {
            StartCoroutine(GameHandler._gameHandler.Information());

            // Stages 11 and 12 skip the intro, so the drone is unfrozen and given control here.
            // The objective's collider is disabled so that flying into it fires no trigger.
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            gameObject.GetComponent<DroneMovement>().enabled = true;
            GameObject tempEnemy = GameObject.Find("Objective_");
            tempEnemy.GetComponent<Collider>().enabled = false;

            Target = GameObject.Find("rocket_case");
        }
        else
        if (PlayerPrefs.GetInt("level") == 12)
        {
            // Stage 12 starts with the case already collected: the pickup is hidden, CarryCase is
            // shown, isCompleteObject is set and the arrow aims at FinalPoint.
            FinalPoint.SetActive(true);
            StartCoroutine(GameHandler._gameHandler.Information());

            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            gameObject.GetComponent<DroneMovement>().enabled = true;
            GameObject tempEnemy = GameObject.Find("Objective_");
            GameObject RocketCase = GameObject.Find("rocket_case");
            RocketCase.SetActive(false);
            tempEnemy.GetComponent<Collider>().enabled = false;

            CarryCase.SetActive(true);
            isCompleteObject = true;

            Target = FinalPoint;
            GameHandler.isAdsReady = true;
        }
    }

    private void Update()
    {
        // Runs every frame and needs Target to be set. For a level outside 10 to 12, Target keeps
        // whatever was assigned in the Inspector.
        Arrow.transform.LookAt(Target.transform);
    }

    private void OnTriggerEnter(Collider info)
    {
        // Collecting the case shows the carried copy, destroys the pickup and stops the drone
        // before completing the stage.
        if (info.gameObject.tag == "virusCase")
        {
            isCompleteObject = true;
            CarryCase.SetActive(true);

            Destroy(info.gameObject);
            GameHandler.isDroneStop = true;
            if (!iscompleted)
            {
                StartCoroutine(GameHandler._gameHandler.LevelComplete());
                iscompleted = true;
            }
        }
        // At the delivery point, input is disabled and every position and rotation axis is frozen,
        // so the drone holds still while completion runs.
        if (info.gameObject.tag == "completePoint")
        {
            GameHandler.isDroneStop = true;
            CarryCase.SetActive(false);
            // Stage 12 delivers the carried case.
            if (PlayerPrefs.GetInt("level") == 12)
            {
                Case.SetActive(true);
            }

            gameObject.GetComponent<DroneMovement>().enabled = false;
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePosition;

            if (!iscompleted)
            {
                StartCoroutine(GameHandler._gameHandler.LevelComplete());
                iscompleted = true;
            }
        }

        // Touching the objective completes the stage only on stage 10.
        if (info.gameObject.name == "Objective_" && PlayerPrefs.GetInt("level") == 10)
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
    /// Freezes the drone, then shows CC_camera 0, 1 and 2 for 5 s each. Each switch happens 0.5 s
    /// after isFadded is set and before it is cleared, so control returns after 16.5 s. Index 2 is
    /// read, so the array needs at least three entries.
    /// </summary>
    IEnumerator FirstCameraHandler()
    {
        GetComponent<DroneMovement>().enabled = false;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePosition;
        CC_camera[0].SetActive(true);
        print("cheeechchchao");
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
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        GetComponent<DroneMovement>().enabled = true;
        CC_camera[2].SetActive(false);
        StartCoroutine(GameHandler._gameHandler.Information());
        canvas_Anim.SetBool("isFadded", false);
    }
    /// <summary>
    /// Sets isFadded for 0.2 s, then clears it.
    /// </summary>
    IEnumerator FaddedHandler()
    {
        canvas_Anim.SetBool("isFadded", true);
        yield return new WaitForSeconds(0.2f);
        canvas_Anim.SetBool("isFadded", false);
    }
}
