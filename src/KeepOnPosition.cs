using UnityEngine;

/// <summary>
/// Copies the position only, every frame; rotation is left alone. With no target the object stays
/// put.
/// </summary>
public class KeepOnPosition : MonoBehaviour {
    public Transform target;
    public Transform mTransform;
	// Use this for initialization
	void Awake () {
        // Overwrites any value set in the inspector.
        mTransform = GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (target != null)
        {
            mTransform.position = target.position;
        }
        
	}
}
