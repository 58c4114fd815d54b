/*
 * Runs a bomb-carrying mission whose stage comes from the stored "level" value 25, 26 or 27, each
 * stage placing the bomb objects and Target differently. Touching the "bomb_two" pickup shows the
 * held bomb and retargets to the "bomb_two_dummy" spot. Staying at that spot fills a slider over
 * about five seconds, after which the carried bomb is shown and FinalPoint becomes the goal. The
 * "completePoint" freezes the drone once isCompleteObject is set. Three paths start GameHandler's
 * LevelComplete, and they share one iscompleted flag, so only the first reached does so.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Level11 : MonoBehaviour
{
    bool iscompleted;
    public GameObject bomb;
    public GameObject Arrow;
    public GameObject supportCam;
    public GameObject FinalPoint;
    public bool isCompleteObject;
    public GameObject Target;


    public GameObject slider;
    public GameObject DummyBomb;

    public GameObject CarryBomb;
    public Transform supportCampos_two;
    public GameObject[] CC_camera;
    public Animator canvas_Anim;


    // Start is called before the first frame update
    void Start()
    {
        FinalPoint.SetActive(false);
        // Stage 25: the intro keyed by "Level11_Scene" plays on first load only, and the
        // "bomb_two" pickup, which must be active to be found, becomes the target.
        if (PlayerPrefs.GetInt("level") == 25)
        {
            if (!PlayerPrefs.HasKey("Level11_Scene"))
            {
                StartCoroutine(FirstCameraHandler());
                PlayerPrefs.SetInt("Level11_Scene", 1);
            }
            else
            {
                StartCoroutine(GameHandler._gameHandler.Information());
            }
            FinalPoint.SetActive(false);
            Target = GameObject.FindGameObjectWithTag("bomb_two");


        }
        else if (PlayerPrefs.GetInt("level") == 26)
        {
            // Stage 26 begins after the pickup: the pickup is hidden, the bomb is shown and Arrow
            // aims at "BombDumy".
            StartCoroutine(GameHandler._gameHandler.Information());
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            GetComponent<DroneMovement>().enabled = true;
            FinalPoint.SetActive(true);
            Target = GameObject.Find("BombDumy");


            GameObject bombTwo = GameObject.FindGameObjectWithTag("bomb_two");
            bombTwo.SetActive(false);

            bomb.SetActive(true);
            CarryBomb.SetActive(false);
            GameHandler.isAdsReady = true;
        }
        else  if (PlayerPrefs.GetInt("level") == 27)
        {
            // Stage 27 begins with the bomb carried: the other bomb objects are hidden, and
            // isCompleteObject lets the complete point finish the level.
            StartCoroutine(GameHandler._gameHandler.Information());
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            GetComponent<DroneMovement>().enabled = true;
            FinalPoint.SetActive(true);
            Target = GameObject.Find("FinalPos");
            isCompleteObject = true;
           
            GameObject bombTwo = GameObject.FindGameObjectWithTag("bomb_two");
            bombTwo.SetActive(false);
            DummyBomb.SetActive(false);
            bombTwo.SetActive(false);
            bomb.SetActive(false);
            CarryBomb.SetActive(true);
            FinalPoint.SetActive(true);




        }

    }
    private void Update()
    {
        // Target must be non-null every frame; with no matching stage it keeps its Inspector
        // value.
        Arrow.transform.LookAt(Target.transform);

    }


    public void OnTriggerEnter(Collider info)
    {

        // Pickup: the held bomb appears, the pickup is destroyed and the support camera jumps to
        // the supportCampos_two pose.
        if (info.gameObject.tag == "bomb_two")
        {
            bomb.SetActive(true);
            Destroy(info.gameObject);
            Target = GameObject.FindGameObjectWithTag("bomb_two_dummy");
            supportCam.transform.position = supportCampos_two.transform.position;
            supportCam.transform.rotation = supportCampos_two.transform.rotation;
            // Claims iscompleted, so later completion paths in the same load do not start
            // LevelComplete again.
            if (!iscompleted)
            {
                StartCoroutine(GameHandler._gameHandler.LevelComplete());
                iscompleted = true;
            }
          
        }
        // Only shows the slider; OnTriggerStay fills it.
        if (info.gameObject.tag == "bomb_two_dummy")
        {
            slider.SetActive(true);


        }
        if (info.gameObject.tag == "completePoint" && isCompleteObject == true)
        {
            supportCam.SetActive(false);
           
            GetComponent<DroneMovement>().enabled = false;
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            if (!iscompleted)
            {
                StartCoroutine(GameHandler._gameHandler.LevelComplete());
                iscompleted = true;
            }
        }
    }
    public void OnTriggerExit(Collider info)
    {

        // Leaving resets progress to 0.
        if (info.gameObject.tag == "bomb_two_dummy")
        {
            slider.SetActive(false);
            slider.gameObject.GetComponent<Slider>().value = 0;
        }
    }
    public void OnTriggerStay(Collider info)
    {

        if (info.gameObject.tag == "bomb_two_dummy")
        {
            // Adds 1/5 per second, about 5 seconds of stay from empty; the equality test relies on
            // the Slider clamping at a maximum of 1.
            slider.gameObject.GetComponent<Slider>().value += Time.deltaTime / 5;
            if (slider.gameObject.GetComponent<Slider>().value == 1)
            {
                FinalPoint.SetActive(true);
                Target = FinalPoint;

                // Destroying the drop spot ends further stay calls, so this block runs once.
                Destroy(info.gameObject);

                isCompleteObject = true;

                // Places the support camera 3 units left, 5 up and 15 back from FinalPoint in
                // world axes, then turns it to face FinalPoint.
                supportCam.transform.position = FinalPoint.transform.position + new Vector3(-3, 5, -15);
                supportCam.transform.LookAt(FinalPoint.transform);
                DummyBomb.SetActive(false);
                CarryBomb.SetActive(true);
                bomb.SetActive(false);
                slider.SetActive(false);
                if (!iscompleted)
                {
                    StartCoroutine(GameHandler._gameHandler.LevelComplete());
                    iscompleted = true;
                }
            }
        }
    }
    /// <summary>
    /// Freezes the drone, runs the three-camera intro (5 seconds per camera with 0.5 second fades,
    /// about 16.5 seconds), then releases the drone and starts Information.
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
