/*
 * Maps effect types to their pooled creators and tracks every active BaseFX. Effects add
 * themselves in OnEnable and remove themselves in OnDisable, and Clear destroys all tracked
 * effects at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class FXManager : SingletonUnity<FXManager>
{
    private bool mIsClear;
    private List<BaseFX> mFXList = new List<BaseFX>();

    private bool mHasFX = true;//是否播放特效

    public FXManager() { }

    protected override void Awake()
    {
        base.Awake();
        mIsClear = false;
    }

    #region 旧逻辑
    /// <summary>
    /// 播放
    /// </summary>
    public void PlayFx(FXType type)
    {
        // Plays the effect at the world origin.
        PlayFX(type, Vector3.zero);
    }
    #endregion
    public void PlayFX(FXType type, Vector3 position, int arg = -1)
    {
        BaseFX fx = null;

        // Any type without a case leaves fx null, so nothing is created or positioned.
        switch (type)
        {
            case FXType.CollidedBlock:
                fx = BlockCollidedFXCreator.Instance.CreateBlockCollidedFX();
                break;
            case FXType.HitFood://碰撞食物
                fx = HitFoodFXCreator.Instance.CreateHitFoodFX();
                break;
            case FXType.KillDeathBlock://杀死死亡砖头
                fx = DeathBlockDestroyFXCreator.Instance.CreateDeathBlockDestroyFX();
                break;
        }
        if (fx != null)
        {
            fx.transform.position = position;
        }
    }

    #region 特效管理
    public void Register(BaseFX fx)
    {
        mFXList.Add(fx);
    }

    public void UnRegister(BaseFX fx)
    {
        // While Clear runs, removals are skipped; if an effect's Destroy disables it, its
        // OnDisable calls back here, and removing it would shift the list Clear is still walking.
        if (mIsClear) return;

        mFXList.Remove(fx);
    }

    public void Clear()
    {
        mIsClear = true;

        for (int i = 0; i < mFXList.Count; i++)
        {
            mFXList[i].Destroy();
        }

        // The list is emptied in one step after the loop, which covers the removals that were
        // skipped.
        mFXList.Clear();

        mIsClear = false;
    }
    #endregion
}
