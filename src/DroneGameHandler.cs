/*
 * Runs the drone's health and its fail path when it is seen by a guard, and zooms a secondary
 * camera onto whoever spotted it. Start resets the shared health to 100 and sets the static handle
 * to this instance. Laser hits (through OnLaster) and any collision lower that health and update
 * the percentage text. A "vision" or "guard" trigger freezes the player drone, turns on the guard
 * camera and starts GameHandler's LevelFaild coroutine. Update then narrows that camera's field of
 * view and keeps a spawned gun on the hand found by ShootingHandler.
 */
using UnityEngine;
using ControlFreak2;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DroneGameHandler : MonoBehaviour
{
    public GameObject Angry_face;
    AudioSource soundEffect;
    public GameObject _MainCamera;
    public Material visionMat;
    public GameObject cam;
    public bool islookGuard;
    public Animator anim;
    public GameObject BodyGuard;
    public GameObject testingCube;
    /// <summary>
    /// Static, so every instance shares one value, and each Start puts it back to 100.
    /// </summary>
    public static float health_counter = 0;
    public Text damage_text_per_;
    public static bool ishealth;
    /// <summary>
    /// Points at whichever instance ran Start most recently.
    /// </summary>
    public static DroneGameHandler _dronegameHandler;
    Collider inff;
    public GameObject Gun;
    public bool isGunActive;
    public GameObject FindGun;
    public GameObject Hand;
    public Vector3 Gun_pos;
    public Quaternion Gun_rotation;

    // Start is called before the first frame update
    void Start()
    {
        GameHandler.isDroneStop = false;
        health_counter = 100;
        soundEffect = GetComponent<AudioSource>();
        _dronegameHandler = this;
    }

    // Update is called once per frame
    void Update()
    {

        // isGunActive is set only by ShootingHandler, which also sets Hand. The gun is searched
        // for by name every frame, so a clone spawned later is still picked up.
        if (isGunActive)
        {
            FindGun = GameObject.Find("Gun(Clone)");
            if (FindGun != null)
            {
                FindGun.transform.position = Hand.transform.position + Gun_pos;
            }
        }

        if (islookGuard)
        {
            // The zoom runs at 50 degrees per scaled second. From 60 it takes 0.8 s to reach the
            // 20 degree floor, or longer after the guard branch sets timeScale to 0.7.
            cam.GetComponent<Camera>().fieldOfView -= Time.deltaTime * 50;
            if (cam.GetComponent<Camera>().fieldOfView < 20)
            {
                cam.GetComponent<Camera>().fieldOfView = 20;
                islookGuard = false;
            }
        }
    }

    public void OnLaster()
    {
        if (!GameHandler.isDroneStop)
        {
            if (Laser.isLaserActive)
            {
                // Health drains 30 per second while the laser is active, so after one second 100
                // becomes 70 and the text shows "70%".
                health_counter -= Time.deltaTime * 30;
                damage_text_per_.text = health_counter.ToString("00") + "%";
                if (health_counter < 1)
                {
                    damage_text_per_.text = "00%";
                    StartCoroutine(GameHandler._gameHandler.LevelFaild());
                }
            }
            else
            {
                Laser.isLaserActive = false;
            }
        }
    }

    public void OnCollisionStay(Collision info)
    {

        if (!GameHandler.isDroneStop)
        {
            if (this.gameObject.tag == "Player")
            {
                // Any collision lowers health while this object is tagged "Player", at 5 per
                // second. The "00" format rounds, so 95.4 shows as "95%".
                health_counter -= Time.deltaTime * 5;
                damage_text_per_.text = health_counter.ToString("00") + "%";
                print("taker");
                if (health_counter < 1)
                {
                    damage_text_per_.text = "00%";
                    StartCoroutine(GameHandler._gameHandler.LevelFaild());
                }
            }
        }
    }

    private void OnTriggerStay(Collider info)
    {
        if (!GameHandler.isDroneStop)
        {
            if (info.gameObject.tag == "vision")
            {
                islookGuard = true;
                cam.SetActive(true);
                cam.transform.LookAt(info.transform);


                // Turning the vision trigger off stops it firing again on later physics steps.
                info.gameObject.SetActive(false);
                anim = info.GetComponentInParent<Animator>();
                BodyGuard = info.GetComponentInParent<Animator>().gameObject;
                // With unscaled time the guard's animation keeps normal speed whatever
                // Time.timeScale is.
                anim.updateMode = AnimatorUpdateMode.UnscaledTime;
                anim.SetBool("islook", true);
                _MainCamera.SetActive(false);
                soundEffect.Play();

                print("Guard Name "+BodyGuard.name);

                // Using the guard's own height makes LookAt turn the guard only around the
                // vertical axis toward the drone.
                Vector3 BodyPos = new Vector3(transform.position.x,BodyGuard.gameObject.transform.position.y,transform.position.z);

                BodyGuard.transform.LookAt(BodyPos);
                var temo = Instantiate(Angry_face, info.transform.position + new Vector3(0,1,0), info.transform.rotation);
                temo.transform.LookAt(gameObject.transform);

                // Only a "Player" drone loses its DroneMovement control and has its Rigidbody
                // frozen in place.
                if (this.gameObject.tag == "Player")
                {
                    GetComponent<DroneMovement>().enabled = false;
                    this.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

                }

                StartCoroutine(GameHandler._gameHandler.LevelFaild());



            }

            if (info.gameObject.tag == "guard")
            {
                // Unlike the vision case, this branch slows the game and neither turns off the
                // trigger nor rotates the guard.
                Time.timeScale = 0.7f;
                islookGuard = true;
                cam.SetActive(true);
                cam.transform.LookAt(info.transform);

                anim = info.GetComponentInParent<Animator>();
                BodyGuard = info.GetComponentInParent<Animator>().gameObject;
                anim.updateMode = AnimatorUpdateMode.UnscaledTime;
                anim.SetBool("islook", true);
                _MainCamera.SetActive(false);
                soundEffect.Play();
                var temo = Instantiate(Angry_face, info.transform.position + new Vector3(0, 1,0), info.transform.rotation);
                temo.transform.LookAt(gameObject.transform);

                if (this.gameObject.tag == "Player")
                {
                    GetComponent<DroneMovement>().enabled = false;
                    this.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;


                }
                StartCoroutine(GameHandler._gameHandler.LevelFaild());
            }


            // Laser contact only shows the face and camera; damage comes from OnLaster. The face is
            // made once, while the guard camera is still off.
            if (info.gameObject.tag == "laser")
            {
                if (!cam.activeSelf)
                {
                    var temo = Instantiate(Angry_face, info.transform.position + new Vector3(0,1,0), info.transform.rotation);
                    temo.transform.LookAt(gameObject.transform);
                }

                islookGuard = true;
                cam.SetActive(true);
                cam.transform.LookAt(info.transform);
            }
        }

    }

    void ShootingHandler(GameObject obj)
    {
        // This covers obj itself and its active descendants.
        var bods = obj.GetComponentsInChildren<Transform>();

        for (int i = 0; i < bods.Length; i++)
        {
            // If several transforms are named "RightHand", the last one in the array wins.
            if(bods[i].name == "RightHand")
            {
                isGunActive = true;
                Hand = bods[i].gameObject;
            }
        }
    }
}
