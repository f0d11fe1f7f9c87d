/*
 * Adds no animation logic: Update only forwards to CheckInScreen, and each enable clears
 * mIsKissAnim.
 */
using UnityEngine;

public class FoodPenguinRestLoveAnimationController : CheckInScreen
{
    public Animator Animator;
    private bool mIsKissAnim;

    protected override void OnEnable()
    {
        base.OnEnable();
        mIsKissAnim = false;
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }
}
