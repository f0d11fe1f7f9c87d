/*
 * LeftDown and RightDown each take an SVBBlock3FX from its pool and attach it under the left or
 * right transform, keeping its local transform.
 */
using UnityEngine;

public class SVBBlock3AnimationController : BlockAnimationController
{
    public Transform left;
    public Transform right;

    private void LeftDown()
    {
        var fx = Pool<SVBBlock3FX, SVBBlock3FXCreator>.Instance.CreateFX();
        fx.transform.SetParent(left,false);
    }

    public void RightDown()
    {
        var fx = Pool<SVBBlock3FX, SVBBlock3FXCreator>.Instance.CreateFX();
        fx.transform.SetParent(right, false);
    }
}
