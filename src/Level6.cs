/*
 * Runs the drone's goals for stages 16, 17 and 18, read from the "level" PlayerPrefs value. In
 * stage 16 the drone reaches the objective. In stage 17 it hovers on each object tagged "pipe"
 * until SliderHandler fills, which swaps the pipe for a Handle instance. After the second pipe,
 * Final_view plays a three-camera ending and completes the stage. Stage 18 starts at that end
 * state with the lighting objects hidden and FinalPoint active. Update re-aims the arrow at a
 * remaining pipe whenever Target is gone, and iscompleted keeps LevelComplete to a single start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Level6 : MonoBehaviour
{
    private bool iscompleted;
    public GameObject _mainCam;
    public GameObject Arrow;
    public GameObject FinalPoint;
    public bool isCompleteObject;
    public GameObject Target;
    public GameObject Handle;
    public GameObject[] FinalCameres;
    public GameObject Ac;
    public GameObject DyingEnemy;
    public GameObject Enemy;
    public GameObject SliderHandler;
    public Animator canvas_Anim;

    /// <summary>
    /// Number of pipes finished. Reaching exactly 2 starts the ending, and it only counts up, so
    /// the ending starts once.
    /// </summary>
    int counter;
    public GameObject[] CC_camera;

    private void Start()
    {
        // Defaults the arrow to a pipe; stages 16, 17 and 18 each replace this below. FinalPoint
        // stays hidden until the pipes are done or stage 18 begins.
        Target = GameObject.FindGameObjectWithTag("pipe");
        SliderHandler.GetComponent<Slider>().value = 0;
        FinalPoint.SetActive(false);
        if (PlayerPrefs.GetInt("level") == 16)
        {
            // Stage 16 plays the intro only until the Level6_Scene key exists.
            if (!PlayerPrefs.HasKey("Level6_Scene"))
            {
                StartCoroutine(FirstCameraHandler());
                PlayerPrefs.SetInt("Level6_Scene", 1);
            }

            else
            {
                StartCoroutine(GameHandler._gameHandler.Information());
            }

            Target = GameObject.Find("Objective_");
            GameHandler.isAdsReady = true;

        }
        else
        if (PlayerPrefs.GetInt("level") == 17)
        {
            StartCoroutine(GameHandler._gameHandler.Information());

			// Stage 17 unfreezes the drone, disables the objective's collider and aims at the
			// object named handle_one_.
			gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			gameObject.GetComponent<DroneMovement>().enabled = true;
			GameObject tempEnemy = GameObject.Find("Objective_");
			tempEnemy.GetComponent<Collider>().enabled = false;
			Target = GameObject.Find("handle_one_");
		}
        else
        if (PlayerPrefs.GetInt("level") == 18)
        {
            StartCoroutine(GameHandler._gameHandler.Information());

			gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			gameObject.GetComponent<DroneMovement>().enabled = true;
			GameObject tempEnemy = GameObject.Find("Objective_");
			tempEnemy.GetComponent<Collider>().enabled = false;

			// Stage 18 hides both lighting objects and sets isCompleteObject, so the final point
			// is the only goal.
			GameObject tempEnemy1 = GameObject.Find("lighting");
			GameObject tempEnemy2 = GameObject.Find("lighting (1)");
			tempEnemy1.SetActive(false);
			tempEnemy2.SetActive(false);

			isCompleteObject = true;
			FinalPoint.SetActive(true);
			Target = FinalPoint;
			GameHandler.isAdsReady = true;

		}
	
    }

    private void Update()
    {
        // A destroyed object compares as false in Unity, so once a finished pipe is gone, the next
        // object tagged "pipe" becomes Target. Destroy only takes effect at the end of the frame,
        // so this check is what moves the arrow on.
        if (!Target)
        {
            Target = GameObject.FindGameObjectWithTag("pipe");
        }
        else
        {
            Arrow.transform.LookAt(Target.transform);
        }
    }

    private void OnTriggerStay(Collider info)
    {
        if (info.gameObject.tag == "pipe")
        {
            SliderHandler.SetActive(true);

            // Adds deltaTime/5 per physics step while the drone stays on the pipe, so an empty bar
            // fills in 5 s.
            SliderHandler.GetComponent<Slider>().value += Time.deltaTime / 5f;
            if (SliderHandler.GetComponent<Slider>().value == 1)
            {
                // Replaces the pipe with a Handle at the same position and rotation, then resets
                // and hides the bar for the next pipe.
                Instantiate(Handle, info.transform.position, info.transform.rotation);
                Target = GameObject.FindGameObjectWithTag("pipe");
                SliderHandler.GetComponent<Slider>().value = 0;
                Destroy(info.gameObject);
                SliderHandler.SetActive(false);

                counter++;

                if (counter == 2)
                {
                    // After the second pipe, the drone is stopped and frozen, FinalPoint is shown,
                    // the enemy is hidden and the ending cutscene begins.
                    GameHandler.isDroneStop = true;
                    FinalPoint.SetActive(true);
                    isCompleteObject = true;
                    gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePosition;
                    Enemy.SetActive(false);

                    StartCoroutine(Final_view());
                }
            }
        }
        // The final point only counts after isCompleteObject is set, either by finishing two pipes
        // or at the start of stage 18.
        if (info.gameObject.tag == "completePoint" && isCompleteObject)
        {
            gameObject.GetComponent<DroneMovement>().enabled = false;
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePosition;

            if (!iscompleted)
            {
                StartCoroutine(GameHandler._gameHandler.LevelComplete());
                iscompleted = true;
            }
        }

        // The objective completes the stage only on stage 16.
        if (info.gameObject.name == "Objective_")
        {
            print("Ojkay");
            if (PlayerPrefs.GetInt("level") == 16 && !iscompleted)
            {
                StartCoroutine(GameHandler._gameHandler.LevelComplete());
                iscompleted = true;
            }
        }
    }
    /// <summary>
    /// Leaving a pipe hides the bar and resets it, so partial progress is lost.
    /// </summary>
    private void OnTriggerExit(Collider info)
    {
        if (info.gameObject.tag == "pipe")
        {
            SliderHandler.SetActive(false);
            SliderHandler.GetComponent<Slider>().value = 0;
        }
    }

    /// <summary>
    /// Turns off the main camera and input, then shows FinalCameres 0, 1 and 2 for 3 s, 4 s and 5
    /// s. DyingEnemy appears with the third camera, and the stage completes 12 s after the sequence
    /// begins.
    /// </summary>
    IEnumerator Final_view()
    {
        gameObject.GetComponent<DroneMovement>().enabled = false;
        _mainCam.SetActive(false);
        Ac.SetActive(true);
        FinalCameres[0].SetActive(true);
        yield return new WaitForSeconds(3);
        FinalCameres[1].SetActive(true);
        FinalCameres[0].SetActive(false);
        yield return new WaitForSeconds(4f);
        FinalCameres[2].SetActive(true);
        FinalCameres[1].SetActive(false);
        DyingEnemy.SetActive(true);
        yield return new WaitForSeconds(5);
        if (!iscompleted)
        {
            StartCoroutine(GameHandler._gameHandler.LevelComplete());
            iscompleted = true;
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
