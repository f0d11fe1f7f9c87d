/*
 * Debug component that logs this object's forward vectors at start and, on request, its Rigidbody
 * velocity.
 */
using UnityEngine;

public class test : MonoBehaviour 
{
	void Start () 
    {
        Debug.Log(transform.forward);
        Debug.Log(transform.TransformDirection(Vector3.forward));
        Debug.Log(transform.TransformDirection(transform.forward));
	}

    public void DebugVelocity()
    {
        Debug.Log(GetComponent<Rigidbody>().velocity);
    }
}
