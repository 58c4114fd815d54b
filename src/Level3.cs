/*
 * Serves three levels in one scene, chosen by the saved "level" PlayerPrefs value. On 7 the drone
 * carries the bomb to the object named Objective_. On 8 it hovers in a bomb zone until a slider
 * fills, which places the bomb and completes the level. On 9 the bomb is already placed and the
 * drone must reach a completePoint. Start sets each branch's arrow Target and model visibility.
 * The trigger handlers share isCompleteObject and iscompleted to decide when LevelComplete may
 * start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Level3 : MonoBehaviour
{
    bool iscompleted;
    public GameObject Arrow;
    public GameObject FinalPoint;
    public bool isCompleteObject;
    public GameObject Target;
    public GameObject[] cams;
    public GameObject Bomb;
    public GameObject DummyBomb;
    public GameObject CarryBomb;
    public GameObject slider;
    public Animator canvas_Anim;

    // Start is called before the first frame update
    void Start()
    {
        FinalPoint.SetActive(false);
        slider.SetActive(false);
        slider.gameObject.GetComponent<Slider>().value = 0;
        // Level 7 keeps the bomb carried and aims at Objective_; the intro tour plays only until
        // its PlayerPrefs key exists.
        if (PlayerPrefs.GetInt("level") == 7)
        {
            print("Level 7 selected");
            Target = GameObject.Find("Objective_");
            CarryBomb.SetActive(true);
            if (!PlayerPrefs.HasKey("Level3_Scene")) {
                StartCoroutine(FirstCameraHandler());
                PlayerPrefs.SetInt("Level3_Scene", 1);
            } else if (PlayerPrefs.HasKey("Level3_Scene")) {
                StartCoroutine(GameHandler._gameHandler.Information());
            }
        }
        else if (PlayerPrefs.GetInt("level") == 8)
        {
            StartCoroutine(GameHandler._gameHandler.Information());
            // Levels 8 and 9 skip the intro, so they free the drone here directly.
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            GetComponent<DroneMovement>().enabled = true;
            CarryBomb.SetActive(true);
            GameObject gg = GameObject.Find("Objective_");
            // Objective_ no longer raises trigger events, so the level 7 goal cannot fire here.
            gg.GetComponent<Collider>().enabled = false;
            Target = GameObject.Find("BombDumy");
            GameHandler.isAdsReady = true;
        }
        else if (PlayerPrefs.GetInt("level") == 9)
        {
            StartCoroutine(GameHandler._gameHandler.Information());
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            GetComponent<DroneMovement>().enabled = true;
            CarryBomb.SetActive(false);
            GameObject gg = GameObject.Find("Objective_");
            gg.GetComponent<Collider>().enabled = false;
            // Level 9 begins with the bomb already placed: the dummy is hidden, the real bomb
            // shown and isCompleteObject set.
            DummyBomb.SetActive(false);
            Bomb.SetActive(true);
            isCompleteObject = true;
            FinalPoint.SetActive(true);
            Target = FinalPoint;
        }
    }

    // Update is called once per frame
    void Update()
    {
        Arrow.transform.LookAt(Target.transform);
    }
    public void OnTriggerEnter(Collider info)
    {
        // Entering the bomb zone raises GameHandler's drone-stop flag and shows the slider that
        // OnTriggerStay fills.
        if (info.gameObject.tag == "bomb")
        {

            GameHandler.isDroneStop = true;
            slider.SetActive(true);
        }
        if (info.gameObject.tag == "completePoint")
        {

            // The drone-stop flag is raised on any completePoint entry, but the drone is frozen
            // and completion started only when isCompleteObject is true.
            GameHandler.isDroneStop = true;
            if (isCompleteObject)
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

        // Level 7's goal is matched by object name and completes the level on first contact.
        if (PlayerPrefs.GetInt("level") == 7 && info.gameObject.name == "Objective_")
        {

            GameHandler.isDroneStop = true;
            if (!iscompleted)
            {
                StartCoroutine(GameHandler._gameHandler.LevelComplete());
                iscompleted = true;
            }
        }
    }
    public void OnTriggerExit(Collider info)
    {
        if (info.gameObject.tag == "bomb")
        {
            // Leaving the bomb zone hides the slider and resets its progress to 0.
            slider.SetActive(false);
            slider.gameObject.GetComponent<Slider>().value = 0;
        }
    }

    public void OnTriggerStay(Collider info)
    {
        if (info.gameObject.tag == "bomb")
        {
            // Adds deltaTime/5 per call, so about 5 seconds inside fill the slider. Slider clamps
            // its value at the maximum, which makes the equality true.
            slider.gameObject.GetComponent<Slider>().value += Time.deltaTime / 5;
            if (slider.gameObject.GetComponent<Slider>().value == 1)
            {
                FinalPoint.SetActive(true);

                Target = FinalPoint;
                isCompleteObject = true;
                DummyBomb.SetActive(false);
                Bomb.SetActive(true);
                CarryBomb.SetActive(false);
                slider.SetActive(false);
           
                // The bomb trigger is not removed, so while the drone stays the clamped value
                // remains 1 and this block repeats; iscompleted limits LevelComplete to a single
                // start.
                if (!iscompleted)
                {
                   
                    StartCoroutine(GameHandler._gameHandler.LevelComplete());
                    iscompleted = true;
                }
            }


        }
    }
    
    /// <summary>
    /// Freezes the drone and shows the three cams for 5 seconds each, with 0.5 second fades, then
    /// frees the drone and starts Information.
    /// </summary>
    IEnumerator FirstCameraHandler() {
        GetComponent<DroneMovement>().enabled = false;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        cams[0].SetActive(true);
        print("cheeechchchao");
        yield return new WaitForSeconds(5);
        canvas_Anim.SetBool("isFadded", true);
        yield return new WaitForSeconds(0.5f);
        cams[0].SetActive(false);
        cams[1].SetActive(true);
        canvas_Anim.SetBool("isFadded", false);
        yield return new WaitForSeconds(5);
        canvas_Anim.SetBool("isFadded", true);
        yield return new WaitForSeconds(0.5f);
        cams[1].SetActive(false);
        cams[2].SetActive(true);
        canvas_Anim.SetBool("isFadded", false);
        yield return new WaitForSeconds(5);
        canvas_Anim.SetBool("isFadded", true);
        yield return new WaitForSeconds(0.5f);
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        GetComponent<DroneMovement>().enabled = true;
        cams[2].SetActive(false);
        StartCoroutine(GameHandler._gameHandler.Information());
        canvas_Anim.SetBool("isFadded", false);
    }
}
