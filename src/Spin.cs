using UnityEngine;

/// <summary>
/// Turns its object about the vertical axis while enabled; the menu enables it on the drone shown
/// in the shop.
/// </summary>
public class Spin : MonoBehaviour
{
    // Degrees per second.
    public float speed = 30f;

    void Update()
    {
        transform.Rotate(0, speed * Time.deltaTime, 0);
    }
}
