/*
 * Scales the object uniformly by 0.2 per second. While a collider stays in its trigger it shrinks
 * down to 0.1; otherwise it grows back up to 1. Going from 1 to 0.1 takes 4.5 seconds.
 */
using UnityEngine;

public class peramidScale : MonoBehaviour {

    public bool isActive;
    MeshCollider _collider;
	// Use this for initialization
	void Start () {
        _collider = GetComponent<MeshCollider>();
	}
	
	// Update is called once per frame
	void Update () {
		if(isActive)
        {
            gameObject.transform.localScale -= new Vector3(0.2f * Time.deltaTime, 0.2f * Time.deltaTime, 0.2f * Time.deltaTime);
            // Only z is checked, which holds while all three axes stay equal.
            if (gameObject.transform.localScale.z < 0.1f)
            {
                gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            }
        } else
        {
            gameObject.transform.localScale += new Vector3(0.2f * Time.deltaTime, 0.2f * Time.deltaTime,0.2f * Time.deltaTime);
            if (gameObject.transform.localScale.z > 1f)
            {
                gameObject.transform.localScale = new Vector3(1f,1f, 1f);
            }
        }
	}

    private void OnTriggerStay(Collider info)
    {
        // OnTriggerStay runs every physics step during contact, so the flag is set again until an
        // exit clears it.
        isActive =true;
    }

    private void OnTriggerExit(Collider info)
    {
        isActive =false;
    }
}
