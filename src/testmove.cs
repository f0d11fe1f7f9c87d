using UnityEngine;

public class testmove : MonoBehaviour {
    private Vector3 offset;
    private Camera mainCamera;
	// Use this for initialization
	void Start () {
        mainCamera = Camera.main;
        // The offset is captured once at start.
        offset = transform.position - mainCamera.transform.position;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        // Runs at the physics rate, so it can trail a camera moved in Update.
        transform.position = mainCamera.transform.position + offset;
	}
}
