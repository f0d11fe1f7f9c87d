/*
 * Pooled creator for HitFoodFX, with a default size of 4, or 0 when the eat-food effect is banned.
 */
using UnityEngine;

public class HitFoodFXCreator : Pool<HitFoodFX, HitFoodFXCreator>
{
    private readonly string PrefabName = "FX/HitFoodFX";

    public HitFoodFXCreator() { }

    protected override void OnAwake()
    {
        base.OnAwake();

        mDefaultSize = 4;
        if (QualityManager.IsBannedEffect(EffectType.EatFoodEffect))
        {
            mDefaultSize = 0;
        }
        InstancePrefab = Resources.Load<HitFoodFX>(GameController.Instance.PrefabPathPrefix + PrefabName);
    }

    public HitFoodFX CreateHitFoodFX()
    {
        return CreatePoolInstance();
    }

    /// <summary>
    /// Sets the follow fields after CreatePoolInstance returns, so from then on the instance's
    /// Update tracks the given snake's head.
    /// </summary>
    public HitFoodFX CreateHitFoodFXFollowSnake(Snake snake)
    {
        HitFoodFX fx = CreatePoolInstance();
        fx.FollowSnake = snake;
        fx.IsFollow = true;

        return fx;
    }
}
