// Replacement for the drone controller asset: DroneController.Physics.DroneMovementScript holds the
// static tuning values that GameHandler writes, and DroneMovement (named without a namespace, as the
// level scripts use it) flies the drone with them while enabled.
using ControlFreak2;
using UnityEngine;

namespace DroneController.Physics
{
    public class DroneMovementScript : MonoBehaviour
    {
        public static float movementForwardSpeed = 350;
        public static float sideMovementAmount = 300;
        public static float forceUpHover = 350;
        public static float forceDownHover = -200;
        public static float rotationAmount = 2;
        public static float slowDownTime = 0.93f;
        public static bool isGamePad_Active;
        public static int gamePadCounter;
    }
}

/// <summary>
/// "Vertical" and "Horizontal" push the drone forward and sideways, the "up" and "down" buttons
/// lift and lower it, "Mouse X" turns it; with no push its speed falls by slowDownTime a frame.
/// </summary>
public class DroneMovement : DroneController.Physics.DroneMovementScript
{
    void Update()
    {
        Rigidbody body = GetComponent<Rigidbody>();
        Vector3 force = new Vector3(CF2Input.GetAxis("Horizontal") * sideMovementAmount, 0,
            CF2Input.GetAxis("Vertical") * movementForwardSpeed);
        if (CF2Input.GetButton("up"))
        {
            force.y += forceUpHover;
        }
        if (CF2Input.GetButton("down"))
        {
            force.y += forceDownHover;
        }
        if (force == Vector3.zero)
        {
            body.velocity = body.velocity * slowDownTime;
        }
        else
        {
            body.AddRelativeForce(force);
        }
        transform.Rotate(0, CF2Input.GetAxis("Mouse X") * rotationAmount, 0);
    }
}
