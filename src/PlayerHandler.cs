using UnityEngine;

/// <summary>
/// Empty MonoBehaviour; it has no behavior of its own.
/// </summary>
public class PlayerHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
