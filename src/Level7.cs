/*
 * Runs the drone's goals for stages 19 and 20, read from the "level" PlayerPrefs value. In stage
 * 19 the drone eavesdrops: while it stays inside a trigger tagged "listen_two", the conversation
 * audio switches from 3D to 2D, ConversationCamera zooms in on Target, and the slider fills over
 * 20 s. A full slider hides targetBox, destroys that trigger and completes the stage, while
 * leaving early resets everything. A trigger tagged "portelButton" shows WorkButton only while the
 * drone is inside it. Stage 20 starts with TargetBox hidden and ends at FinalPoint.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Level7 : MonoBehaviour
{
    private bool iscompleted;
    public AudioSource ConversationSFX;
    public bool isCompleteObject;
    public GameObject ConversationCamera;
    public GameObject Arrow;
    public GameObject FinalPoint;
    public GameObject Target;
    public GameObject slider;
    public Animator anim;
    public GameObject WorkButton;
    public GameObject targetBox;
    public GameObject[] CC_camera;
    public Animator canvas_Anim;

    private void Start()
    {
        // A spatialBlend of 1 makes the conversation fully 3D, so it fades with distance until the
        // drone is in the listening zone. There the blend is set to 0, which plays it at full
        // level.
        ConversationSFX.spatialBlend = 1;
        // Default arrow target; stage 19 replaces it with the object named "Target", and stage 20
        // with FinalPoint.
        Target = GameObject.FindGameObjectWithTag("target");
        slider.SetActive(false);
        slider.gameObject.GetComponent<Slider>().value = 0;
        FinalPoint.SetActive(false);
        if (PlayerPrefs.GetInt("level") == 19)
        {
            // Stage 19 plays the intro only until the Level7_Scene key exists. The key is written
            // as soon as the coroutine starts.
            if (!PlayerPrefs.HasKey("Level7_Scene"))
            {
                StartCoroutine(FirstCameraHandler());
                PlayerPrefs.SetInt("Level7_Scene", 1);
            }

            else
            {
                StartCoroutine(GameHandler._gameHandler.Information());
            }

            Target = GameObject.Find("Target");
            
        }
        else
         if (PlayerPrefs.GetInt("level") == 20)
        {
            StartCoroutine(GameHandler._gameHandler.Information());

            // Stage 20 skips the intro, so the drone is unfrozen here. TargetBox is hidden to
            // match the end of stage 19.
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            gameObject.GetComponent<DroneMovement>().enabled = true;

            GameObject tempEnemy = GameObject.Find("TargetBox");
            tempEnemy.SetActive(false);



            isCompleteObject = true;
            GameHandler.isAdsReady = true;
            FinalPoint.SetActive(true);
            Target = FinalPoint;

        }
    }

    private void Update()
    {
        Arrow.transform.LookAt(Target.transform);
    }
    void OnTriggerEnter(Collider Info)
    {
         
        // Entering the listening zone shows the zoom camera and the progress slider. OnTriggerStay
        // then drives both.
        if (Info.gameObject.tag == "listen_two")
        {
            ConversationSFX.spatialBlend = 0;
            print("listing.....");
            ConversationCamera.SetActive(true);
            slider.SetActive(true);
            
        }
        if(Info.gameObject.tag == "portelButton")
        {
            WorkButton.SetActive(true);

        }
        // The final point counts only after isCompleteObject is set, which happens only in stage
        // 20.
        if (Info.gameObject.tag == "completePoint" && isCompleteObject)
        {
            gameObject.GetComponent<DroneMovement>().enabled = false;
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePosition;

            if (!iscompleted)
            {
                StartCoroutine(GameHandler._gameHandler.LevelComplete());
                iscompleted = true;
            }
        }
    }

    void OnTriggerExit(Collider Info)
    {
        

        // Leaving early restores 3D audio and the 70° field of view and empties the slider, so the
        // next visit starts from scratch.
        if (Info.gameObject.tag == "listen_two")
        {
            ConversationSFX.spatialBlend = 1;
            ConversationCamera.GetComponent<Camera>().fieldOfView = 70;
            print("stop listing.....");
            ConversationCamera.SetActive(false);
            slider.SetActive(false);
            slider.gameObject.GetComponent<Slider>().value = 0;


        }
        if (Info.gameObject.tag == "portelButton")
        {
            WorkButton.SetActive(false);

        }
    }

    private void OnTriggerStay(Collider info)
    {
        // Each physics step narrows the field of view by 10° per second, down to a floor of 25°;
        // from 70° that takes 4.5 s. The slider gains deltaTime/20, so it needs 20 s of continuous
        // stay to go from 0 to 1.
        if(info.gameObject.tag == "listen_two")
        {
            ConversationSFX.spatialBlend = 0;
            ConversationCamera.gameObject.transform.LookAt(Target.transform);
            print("continue listing.....");
            ConversationCamera.GetComponent<Camera>().fieldOfView -= Time.deltaTime * 10;
            if (ConversationCamera.GetComponent<Camera>().fieldOfView < 25)
            {
                ConversationCamera.GetComponent<Camera>().fieldOfView = 25;
            }
            slider.gameObject.GetComponent<Slider>().value += Time.deltaTime /20f;
            // Slider clamps to its maximum, so with a maximum of 1 this exact test passes once the
            // bar is full.
            if (slider.gameObject.GetComponent<Slider>().value == 1)
            {
                targetBox.SetActive(false);
                ConversationSFX.spatialBlend = 1;
                ConversationCamera.GetComponent<Camera>().fieldOfView = 70;
                print("stop listing.....");
                ConversationCamera.SetActive(false);
                slider.SetActive(false);
                slider.gameObject.GetComponent<Slider>().value = 0;
                // Destroying the listening trigger ends the stay calls. The drone is then frozen
                // and the stage completes once through iscompleted.
                Destroy(info.gameObject);

                gameObject.GetComponent<DroneMovement>().enabled = false;
                gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePosition;

                if (!iscompleted)
                {
                    StartCoroutine(GameHandler._gameHandler.LevelComplete());
                    iscompleted = true;
                }
            }
        }
        
    }



    /// <summary>
    /// Same intro as the other levels: three cameras for 5 s each with 0.5 s fades, then control
    /// and Information return.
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
