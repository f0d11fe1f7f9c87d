/*
 * Shows AttackFX while the base class's mIsAttack is true and hides it otherwise. mIsShowAttackFX
 * records the last state, so SetActive is called only when the state changes.
 */
using UnityEngine;

public class SVBBlock2AnimationController : BlockAnimationController {

    public GameObject AttackFX;
    private bool mIsShowAttackFX;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Every enable starts with the effect hidden, so the flag and the object agree.
        AttackFX.SetActive(false);
        mIsShowAttackFX = false;
    }

    protected override void Update()
    {
        base.Update();

        if (mIsAttack)
        {
            if (!mIsShowAttackFX)
            {
                AttackFX.SetActive(true);
                mIsShowAttackFX = true;
            }
        }
        else
        {
            if (mIsShowAttackFX)
            {
                AttackFX.SetActive(false);
                mIsShowAttackFX = false;
            }
        }
    }

}
