/*
 * Swaps between two effects following the base class's mIsAttack: HeavyFX is shown while attacking
 * and LightFX otherwise. Exactly one of them is active at any time.
 */
using UnityEngine;

public class SVBBlock4AnimationController : BlockAnimationController
{
    public GameObject LightFX;
    public GameObject HeavyFX;

    private bool mIsShowAttackFX;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Starts in the light state. mIsShowAttackFX tracks which effect is shown, so SetActive is
        // called only on a change.
        HeavyFX.SetActive(false);
        LightFX.SetActive(true);
        mIsShowAttackFX = false;
    }

    protected override void Update()
    {
        base.Update();

        if (mIsAttack)
        {
            if (!mIsShowAttackFX)
            {
                HeavyFX.SetActive(true);
                LightFX.SetActive(false);
                mIsShowAttackFX = true;
            }
        }
        else
        {
            if (mIsShowAttackFX)
            {
                HeavyFX.SetActive(false);
                LightFX.SetActive(true);
                mIsShowAttackFX = false;
            }
        }
    }
}
