using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws a beam from this object along its forward axis and notifies the game handler when it
/// strikes a "laserCollider".
/// </summary>
public class Laser : MonoBehaviour
{
    private LineRenderer lr;
    public Transform pos;
    public static bool isLaserActive=true;
    // Start is called before the first frame update
    void Start()
    {
        lr = GetComponent<LineRenderer>();
        pos = GetComponentInParent<Transform>();
        // Turns the renderer's transform 90 degrees about Y once, so the beam direction is set
        // from here on.
        lr.transform.Rotate(0, 90, 0);
        print(isLaserActive + " Laser Bool");
    }

    // Update is called once per frame
    void Update()
    {
        lr.SetPosition(0, pos.transform.position);
        
        RaycastHit hit ;
        if (Physics.Raycast(transform.position, transform.forward, out hit))
        {
            if (hit.collider)
            {
                
                
                isLaserActive = true;
                lr.SetPosition(1,hit.point);
                if (hit.collider.tag =="laserCollider")
                    {
                    // Runs on every frame the beam rests on the collider, not only on first
                    // contact.
                    DroneGameHandler._dronegameHandler.OnLaster();
                    
                    }
            }
        }
        else
        {
            // With nothing hit, the beam ends 5000 units ahead of this object.
            lr.SetPosition(1, transform.position + transform.forward * 5000);
        }

    }
}
