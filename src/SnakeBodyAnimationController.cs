/*
 * Base for snake segment animation. It holds the segment and its Animator, and falls back to the
 * Animator on this GameObject when none is assigned.
 */
using UnityEngine;

public class SnakeBodyAnimationController: MonoBehaviour {
    [HideInInspector]
    public SnakeBody snakeBody;

    //参数
    public Animator mAnimator;

    public bool IsHead
    {
        get
        {
            if(snakeBody != null) {
                return snakeBody.IsHead;
            } else {
                // A segment that is not assigned counts as not the head.
                return false;
            }
        }
    }

    public virtual void ResetToBegin() {

    }

    protected virtual void Awake() {
        if(mAnimator == null) {
            mAnimator = GetComponent<Animator>();
        }
    }
}
