/*
 * Keeps a list of live effect models in the order they registered, used to cap how many are on
 * screen and to pass the main snake's death on to each of them. Models join and leave through
 * Register and UnRegister, and Clear destroys every model in the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseFXModelManager : SingletonUnity<BaseFXModelManager> {
    private List<BaseFXModel> mFXModelList = new List<BaseFXModel>();
    /// <summary>
    /// 最大容纳
    /// </summary>
    public int ScreenModelLimit = 12;
    void OnEnable()
    {
        Messenger.AddListener <Snake> (MsgType.OnMainSnakeDeath, OnMainSnakeDeath);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<Snake>(MsgType.OnMainSnakeDeath, OnMainSnakeDeath);
    }

    /// <summary>
    /// 新增特效物体
    /// </summary>
    /// <param name="model"></param>
    public void Register(BaseFXModel model, bool withLimit = true) {
        mFXModelList.Add(model);
        // Both this call's flag and the spawn manager's switch must be on; with the default limit
        // of 12, the thirteenth registration makes the count 13 and destroys entry 0, the oldest.
        if (withLimit && SingletonUnity<SpawnableManager>.Instance.fxModelWithLimit) {
            if (mFXModelList.Count > ScreenModelLimit && mFXModelList.Count != 0) {
                BaseFXModel fxModel = mFXModelList[0];
                fxModel.Destroy();
            }
        }
    }

    /// <summary>
    /// 移除特效
    /// </summary>
    /// <param name="model"></param>
    public void UnRegister(BaseFXModel model) {
        if (mIsClear) {
            return;
        }
        mFXModelList.Remove(model);
    }

    private bool mIsClear = false;
    public void Clear() {
        // While this flag is set, UnRegister returns at once, so the forward loop below never sees
        // the list shrink under its index.
        mIsClear = true;
        for (int i = 0; i < mFXModelList.Count; i++) {
            mFXModelList[i].Destroy();
        }
        mFXModelList.Clear();
        mIsClear = false;
    }

    /// <summary>
    /// 主蛇死了
    /// </summary>
    void OnMainSnakeDeath(Snake mainSnake) {
        // Walked from the end: a model destroyed here unregisters itself and leaves the list.
        for (int i = mFXModelList.Count - 1; i >= 0; i--) {
            mFXModelList[i].DoAfterSnakeDeath();
        }
    }
}
