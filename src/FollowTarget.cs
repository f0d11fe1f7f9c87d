/*
 * Keeps this object at the offset it had from a target Transform, reapplying it each LateUpdate.
 * Assigning Target recaptures the offset; subclasses override SetTarget to choose the target at
 * Start, after which the offset is captured again.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour 
{
	public Transform mTarget;
	protected Vector3 mOffset;
    public Transform Target
    {
        get
        {
            return mTarget;
        }
        set//等号右边的关键字
        {
            mTarget = value;
            InitOffset();
        }
    }
	void Start () 
	{
		SetTarget();
		InitOffset();
	}

   
    void LateUpdate()
    {
        Follow();
    }
    protected virtual void SetTarget()
    {
    }
    protected virtual void InitOffset()
    {
        if (Target != null)
        {
            mOffset = Target.position - transform.position;
        }
    }
    protected virtual void Follow()
    {
        if (Target != null)
        {
            transform.position = Target.position - mOffset;
        }
    }
}
