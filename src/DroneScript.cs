/*
 * Flies the drone from ControlFreak2 input each frame. It pushes the Rigidbody with relative
 * force, yaws the drone from "Mouse X", moves it straight up or down on the up and down buttons,
 * spins the fan objects and feeds the per-frame movement values to the animator.
 */
using UnityEngine;
using ControlFreak2;
using UnityEngine.SceneManagement;

public class DroneScript : MonoBehaviour
{
    private float move_x;
    private float move_z;
    public float speed;
    private float y_rotate_sensitivity;
    public GameObject[] Fans;
    public Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        // Fans are collected once, so fan-tagged objects created after Start do not spin.
        Fans = GameObject.FindGameObjectsWithTag("fan");
    }
    // Update is called once per frame
    void Update()
    {
        // Speed is applied here and again in AddRelativeForce. With speed 10, axis 1 and deltaTime
        // 0.02, move_x is 0.2 and the force is 2.
        move_x = CF2Input.GetAxis("Horizontal") * Time.deltaTime * speed;
        move_z = CF2Input.GetAxis("Vertical") * Time.deltaTime * speed;
        y_rotate_sensitivity = CF2Input.GetAxis("Mouse X");
        print(CF2Input.GetAxis("Vertical"));
        Vector3 movement = new Vector3(move_x, 0, move_z);

        // The yaw is in degrees per frame, not scaled by deltaTime.
        Vector3 Rotate = new Vector3(0, y_rotate_sensitivity, 0);

        GetComponent<Rigidbody>().AddRelativeForce(movement * speed);

        gameObject.transform.Rotate(Rotate, Space.Self);

        for (int i = 0; i < Fans.Length; i++)
        {
            Fans[i].gameObject.transform.Rotate(new Vector3(0, 0, 50f));
        }


        // These values depend on frame time, not just on input.
        anim.SetFloat("Movement",move_x);
        anim.SetFloat("Forback",move_z);
       

        if (CF2Input.GetButton("up"))
        {
           OnUpDrone();
        }


        if (CF2Input.GetButton("down"))
        {
            OnDownDrone();
            print("okay ho gya");
        }

        if(CF2Input.GetButtonDown("Axis")){
            Debug.Log("okay its press");

        }
    }

    public void OnUpDrone()
    {
        gameObject.transform.Translate(Vector3.up * speed * Time.deltaTime);
    }


    public void OnDownDrone()
    {

        gameObject.transform.Translate(Vector3.down * speed * Time.deltaTime);
    }
}
