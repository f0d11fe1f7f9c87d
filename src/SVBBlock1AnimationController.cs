/*
 * PlayFX takes an SVBBlock1FX from its pool and parents it under FXPlayPos, keeping its local
 * transform.
 */
using UnityEngine;

public class SVBBlock1AnimationController : BlockAnimationController
{
    public Transform FXPlayPos;

    private void PlayFX()
    {
        var fx = Pool<SVBBlock1FX, SVBBlock1FXCreator>.Instance.CreateFX();
        fx.transform.SetParent(FXPlayPos,false);
    }
}
