/*
 * Drives the Animator's Attack bool from the block's CollidedWithSnake flag, writing to the
 * Animator only when that flag changes.
 */
using UnityEngine;

public class BlockAnimationController: MonoBehaviour {
    public Block block;

    protected int mAttackID;

    //参数
    public Animator mAnimator;

    protected bool mIsAttack;

    protected virtual void Awake() {
        if(mAnimator == null) {
            mAnimator = GetComponent<Animator>();
        }

        // Hashed once, so Update sets the parameter without a string lookup.
        mAttackID = Animator.StringToHash("Attack");
    }

    protected virtual void OnEnable() {
        // Reset on enable, so a reused object does not start mid-attack.
        mAnimator.SetBool(mAttackID, false);

        mIsAttack = false;
    }

    protected virtual void Update() {
        if(block == null) {
            return;
        }
        if(block.CollidedWithSnake) {
            if(!mIsAttack) {
                mAnimator.SetBool(mAttackID, true);
                mIsAttack = true;
            }
        } else {
            if(mIsAttack) {
                mAnimator.SetBool(mAttackID, false);
                mIsAttack = false;
            }
        }
    }
}
