/*
 * Rotates spinRoot, or this object when none is assigned, around rotateAxis at rotateSpeed degrees
 * per second, in world or local space as isWorldSpace chooses.
 */
using UnityEngine;

public class Spinning : MonoBehaviour 
{
    // 旋转对象
	public Transform spinRoot;
    // 旋转轴，默认Y轴
	public Vector3 rotateAxis = Vector3.up;
    // 旋转速度
	public float rotateSpeed = 10;
    // 是否是世界坐标系
	public bool isWorldSpace = true;

	void Awake()
	{
		if (spinRoot == null)
		{
			spinRoot = GetComponent<Transform>();
		}
	}

	void Update ()
	{
	    if (isWorldSpace)
	    {
            spinRoot.Rotate(rotateAxis, rotateSpeed * Time.deltaTime, Space.World);
	    }
	    else
	    {
            spinRoot.Rotate(rotateAxis, rotateSpeed * Time.deltaTime, Space.Self);
        }	    
	}
}
