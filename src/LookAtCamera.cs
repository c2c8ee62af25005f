using UnityEngine;

public class LookAtCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Needs a camera tagged MainCamera, or Camera.main is null.
        transform.LookAt(Camera.main.transform);
    }
}
