/*
 * Runs a bomb-carrying level. The arrow first points at a bomb_three pickup. Collecting it turns
 * on the carried bomb, moves the support camera and retargets the arrow at the bomb_dummy_three
 * spot. Staying there for about five seconds fills a slider that swaps the bomb models and reveals
 * FinalPoint. Entering a completePoint afterwards freezes the drone and starts level completion.
 * Target, isCompleteObject and the support camera's pose carry the stage from one trigger handler
 * to the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Level15 : MonoBehaviour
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
    /// <summary>
    /// Pose copied onto the support camera once the bomb pickup is collected.
    /// </summary>
    public Transform supportCampos_two;
    public GameObject[] CC_camera;
    public Animator canvas_Anim;
    // Start is called before the first frame update
    void Start()
    {
        // The intro tour is gated by a persistent PlayerPrefs key, so it plays only on the first
        // load.
        if (!PlayerPrefs.HasKey("Level15_Scene")) {
            StartCoroutine(FirstCameraHandler());
            PlayerPrefs.SetInt("Level15_Scene", 1);
        } else {
            StartCoroutine(GameHandler._gameHandler.Information());
        }
       
        // GameObject.Find only returns active objects, so supportCam must start active; it is
        // hidden right after.
        supportCam = GameObject.Find("supportCam");
        supportCam.SetActive(false);
        // The arrow's first target is whichever object carries the bomb_three tag.
        Target = GameObject.FindGameObjectWithTag("bomb_three");
        FinalPoint.SetActive(false);
    }
    void Update()
    {
        // Before completion the arrow follows Target, which moves from the pickup to the dummy
        // spot; afterwards it points at FinalPoint.
        if (!isCompleteObject){
            Arrow.transform.LookAt(Target.transform);
        }
        else{
             Arrow.transform.LookAt(FinalPoint.transform);
        }
    }
    public void OnTriggerEnter(Collider info)
    {
        if(info.gameObject.tag == "bomb_three"){
            bomb.SetActive(true);
            // Destroy takes effect at the end of the frame, so the tag checks later in this call
            // still read the pickup.
            Destroy(info.gameObject);
            Target = GameObject.FindGameObjectWithTag("bomb_dummy_three");
            supportCam.transform.position = supportCampos_two.transform.position;
            supportCam.transform.rotation = supportCampos_two.transform.rotation;
        }
        if(info.gameObject.tag == "bomb_dummy_three"){
            slider.SetActive(true);
        }
        // Completion hides the support camera and freezes the drone on every qualifying entry;
        // iscompleted limits LevelComplete to one start.
        if (info.gameObject.tag == "completePoint" && isCompleteObject)
        {
            supportCam.SetActive(false);
            GetComponent<DroneMovement>().enabled = false;
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            GameHandler.isAdsReady = true;
            if (!iscompleted)
            {
                StartCoroutine(GameHandler._gameHandler.LevelComplete());
                iscompleted = true;
            }
        }
    }
     
    
    public void OnTriggerExit(Collider info)
    {
        // Leaving the dummy spot hides the slider and clears its progress, so the 5-second hold
        // starts over.
        if(info.gameObject.tag == "bomb_dummy_three"){
            slider.SetActive(false);
            slider.gameObject.GetComponent<Slider>().value=0;
        }
    }
    
    public void OnTriggerStay(Collider info)
    {
        if(info.gameObject.tag == "bomb_dummy_three")
        {
            // Adds deltaTime/5 per call, so about 5 seconds inside fill the slider to 1, where
            // Slider's clamping lets the exact equality hold.
            slider.gameObject.GetComponent<Slider>().value +=  Time.deltaTime/5;
            if(slider.gameObject.GetComponent<Slider>().value==1)
            {
                FinalPoint.SetActive(true);
                // Removing the dummy trigger stops further Stay calls, so this swap runs once.
                Destroy(info.gameObject);
                isCompleteObject = true;
                supportCam.transform.position = FinalPoint.transform.position+new Vector3(-3,5,-15);
                supportCam.transform.LookAt(FinalPoint.transform);
                // Hides the dummy and the carried bomb and shows CarryBomb.
                DummyBomb.SetActive(false);
                CarryBomb.SetActive(true);
                bomb.SetActive(false);
                slider.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Freezes the drone and shows three intro cameras for 5 seconds each, with 0.5 second fades
    /// (about 16.5 seconds). It then frees the drone and starts Information.
    /// </summary>
    IEnumerator FirstCameraHandler() {
        GetComponent<DroneMovement>().enabled = false;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        CC_camera[0].SetActive(true);
        print("cheeechchchao");
        yield return new WaitForSeconds(5);
        canvas_Anim.SetBool("isFadded", true);
        yield return new WaitForSeconds(0.5f);
        CC_camera[1].SetActive(true);
        CC_camera[0].SetActive(false);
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
    IEnumerator FaddedHandler() {
        canvas_Anim.SetBool("isFadded", true);
        yield return new WaitForSeconds(0.2f);
        canvas_Anim.SetBool("isFadded", false);

    }

}
