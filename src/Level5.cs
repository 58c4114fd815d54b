/*
 * Runs the drone's goals for stages 13, 14 and 15, read from the "level" PlayerPrefs value. In
 * stage 13 the drone reaches the objective. In stage 14 it must stay inside the cooler's trigger
 * until poisonSlider fills, which starts an 18 s cutscene and then completion. Stage 15 starts as
 * if the cooler were done and ends at FinalPoint. Start picks the arrow's Target and enables the
 * cooler only in stage 14. The trigger callbacks drive progress, and iscompleted keeps
 * LevelComplete to a single start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Level5 : MonoBehaviour
{
    private bool iscompleted;
    public bool isCompleteObject;
    public GameObject Arrow;
    public GameObject FinalPoint;
    public GameObject Target;
    public Animator canvas_Anim;

    public GameObject Target_enemy;
    public GameObject target_Cam;
    public GameObject[] CC_camera;
    /// <summary>
    /// Progress bar for the cooler task. Start resets it to 0, and leaving the cooler trigger hides
    /// it and resets it.
    /// </summary>
    public GameObject poisonSlider;

    public GameObject drone_canvas;
    private bool iscomplete;

    private void Start()
    {
        poisonSlider.GetComponent<Slider>().value = 0;

        // Stage 13 plays the intro only until the Level5_Scene key exists. The key is written as
        // soon as the coroutine starts.
        if (PlayerPrefs.GetInt("level") == 13)
        {
            if (!PlayerPrefs.HasKey("Level5_Scene"))
            {
                StartCoroutine(FirstCameraHandler());
                PlayerPrefs.SetInt("Level5_Scene", 1);
            }

            else
            {
                StartCoroutine(GameHandler._gameHandler.Information());
            }
     
            Target = GameObject.Find("Objective_");
            // The cooler is stage 14's task, so its trigger is off until then.
            GameObject.Find("Water_Cooler").GetComponent<BoxCollider>().enabled = false;
        }
        else
        if (PlayerPrefs.GetInt("level") == 14)
        {
            StartCoroutine(GameHandler._gameHandler.Information());

            // Stages 14 and 15 skip the intro, so the drone is unfrozen here. The objective's
            // collider is turned off so it no longer triggers.
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            gameObject.GetComponent<DroneMovement>().enabled = true;
            GameObject tempEnemy = GameObject.Find("Objective_");
            tempEnemy.GetComponent<Collider>().enabled = false;

            Target = GameObject.Find("Water_Cooler");
            GameHandler.isAdsReady = true;
        }
        else
        if (PlayerPrefs.GetInt("level") == 15)
        {
            StartCoroutine(GameHandler._gameHandler.Information());

            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            gameObject.GetComponent<DroneMovement>().enabled = true;
            GameObject tempEnemy = GameObject.Find("Objective_");
            tempEnemy.GetComponent<Collider>().enabled = false;

            // Stage 15 disables the cooler's trigger and sets isCompleteObject, so only the final
            // point remains as a goal.
            GameObject WaterCooler = GameObject.Find("Water_Cooler");
            WaterCooler.GetComponent<BoxCollider>().enabled = false;

            isCompleteObject = true;
            FinalPoint.SetActive(true);
            Target = FinalPoint;
        }

    }

    private void Update()
    {
        Arrow.transform.LookAt(Target.transform);
    }

    /// <summary>
    /// Leaving the cooler hides the bar and drops it to 0, so progress does not carry over between
    /// visits.
    /// </summary>
    private void OnTriggerExit(Collider info)
    {
        if(info.gameObject.tag == "watercooler")
        {
            poisonSlider.SetActive(false);
            poisonSlider.GetComponent<Slider>().value = 0;
        }
    }
    private void OnTriggerStay(Collider info)
    {
        
        // On contact the drone is stopped, input and the pause button are hidden, and the body is
        // fully frozen. The bar then gains deltaTime/5 per physics step. For example, at 0.02 s
        // per step it adds 0.004 each call and goes from 0 to 1 in 5 s.
        if (info.gameObject.tag == "watercooler")
        {
            GameHandler.isDroneStop = true;
            poisonSlider.SetActive(true);
            gameObject.GetComponent<DroneMovement>().enabled = false;
            GameHandler._gameHandler.Pause_btn.SetActive(false);
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePosition;
            poisonSlider.gameObject.GetComponent<Slider>().value += Time.deltaTime / 5f;
            // Slider clamps its value to its maximum, so with a maximum of 1 this exact comparison
            // succeeds once the bar is full.
            if (poisonSlider.gameObject.GetComponent<Slider>().value == 1)
            {
                gameObject.GetComponent<DroneMovement>().enabled = false;
                // Retagging the cooler stops this branch from running again on later stay calls,
                // so AfterComplete starts only once.
                info.gameObject.tag = "Untagged";
                print("How many timer its run !!.....");
                StartCoroutine(AfterComplete());
            }
        }
        // Stage 15 ends at the final point.
        if (info.gameObject.tag == "completePoint" && isCompleteObject && !iscompleted)
        {
            StartCoroutine(GameHandler._gameHandler.LevelComplete());
            iscompleted = true;
        }
        // Touching the objective stops the drone on any stage, but completes the stage only on 13.
        if (info.gameObject.name == "Objective_")
        {
            print("Ojkay");
            GameHandler.isDroneStop = true;
            if (PlayerPrefs.GetInt("level") == 13 && !iscompleted)
            {
                StartCoroutine(GameHandler._gameHandler.LevelComplete());
                iscompleted = true;
            }
        }

    }

    /// <summary>
    /// Hides the drone's canvas and shows the target camera and enemy for 18 s. It then restores
    /// the canvas, hides the bar, keeps the drone frozen and completes the stage.
    /// </summary>
    IEnumerator AfterComplete()
    {
        print("level complete");
        drone_canvas.SetActive(false);
        target_Cam.SetActive(true);
        Target_enemy.SetActive(true);
        yield return new WaitForSeconds(18f);
        drone_canvas.SetActive(true);

        poisonSlider.SetActive(false);

        gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePosition;
        if (!iscompleted)
        {
            StartCoroutine(GameHandler._gameHandler.LevelComplete());
            iscompleted = true;
        }
    }

    /// <summary>
    /// Same intro as the other levels: three cameras for 5 s each with 0.5 s fades, 16.5 s in all.
    /// Information starts only after the fade flag is cleared.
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
        
        canvas_Anim.SetBool("isFadded", false);
        StartCoroutine(GameHandler._gameHandler.Information());
    }
}
