/*
 * Provides pooled sausage effects that destroy themselves after LifeTime seconds when AutoDestroy
 * is set. The creator loads up to six grade prefabs for each skin slot at awake and records where
 * each (slot, grade) pair landed in InstancePrefabList. CreateFeature turns a slot and grade into
 * that list index, falling back to slot 0, and spawns through the pool. ClearFeature destroys
 * every tracked effect; it runs on OnGameContinue and from GameController.ResetGame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 香肠特效
/// </summary>
public class SausageFeature : PoolInstanceWithType
{
    [HideInInspector]
    public Transform mTransform;
    [HideInInspector]
    public Rigidbody mRigidbody;
    private float lifeTimer ;//生命计时
    //自动销毁
    public bool AutoDestroy = true;
    public float LifeTime = 2;

    protected virtual void Awake()
    {
        mTransform = GetComponent<Transform>();
        mRigidbody = GetComponent<Rigidbody>();
    }

    protected virtual void OnEnable()
    {
        // Resets on each enable, so a reused instance gets its full lifetime.
        lifeTimer = 0f;
    }
    protected virtual void Update()
    {
        if (AutoDestroy)
        {
            lifeTimer += Time.deltaTime;
            if (lifeTimer >= LifeTime)
            {
                // Destroy is the base class's method, not Unity's Object.Destroy.
                Destroy();
            }
        }
    }
}

/// <summary>
/// 香肠特效生成器
/// </summary>
public class SausageFeatureCreator : Pools<SausageFeature, SausageFeatureCreator>
{

    /// <summary>
    /// Combined with the theme prefix, slot and grade, this gives paths such as
    /// "Prefab/Sausage/FX/SausageFeature/SausageFeature_2_3".
    /// </summary>
    private readonly string PrefabName = "FX/SausageFeature/SausageFeature_";
    private int prefabCount;
    private List<SausageFeature> mFeatureList = new List<SausageFeature>();

    Dictionary<int, SkinItemData> skinItemDic;//道具资源名
    /// <summary>
    /// Indexed by the skin's position in the key list, not by skin ID. Each entry maps a grade to
    /// its index in InstancePrefabList.
    /// </summary>
    Dictionary<int, int>[] prefabIndexDic;//道具资源ID

    protected override void OnAwake()
    {
        base.OnAwake();
        mDefaultSize = 0;
        prefabCount = 0;
        skinItemDic = DataManager.GetSkinItemDataDic();
        prefabIndexDic = new Dictionary<int, int>[skinItemDic.Count];

        List<int> skinIDList = new List<int>(skinItemDic.Keys);
        int index = 0;
        // The path uses the loop position i, not the dictionary key.
        for (int i = 0; i < skinIDList.Count; i++)//对每一种皮肤物体
        {
            prefabIndexDic[i] = new Dictionary<int, int>();
            for (int j = 0; j < 6; j++)//一种物体6个品级
            {
                SausageFeature go = Resources.Load<SausageFeature>(SingletonUnity<GameController>.Instance.PrefabPathPrefix + PrefabName + i.ToString() + "_" + j.ToString());

                // Missing grades are skipped, so indices stay dense. For example, if slot 0 has
                // grades 0–2 and slot 1 has only grade 0, then slot 1 grade 0 maps to index 3.
                if (go == null)
                {
                    continue;
                }

                InstancePrefabList.Add(go);
                prefabIndexDic[i].Add(j, index);
                index++;
                prefabCount++;
            }
        }
    }

    void OnEnable()
    {
        Messenger.AddListener(MsgType.OnGameContinue, ClearFeature);
    }
    void OnDisable()
    {
        Messenger.RemoveListener(MsgType.OnGameContinue, ClearFeature);
    }

    /// <summary>
    /// 生成特效
    /// </summary>
    /// <param name="index">特效index</param>
    /// <param name="skinID">皮肤index</param>
    /// <returns></returns>
    public SausageFeature CreateFeature(int index, int skinID)
    {

        // A skinID past the skin slots has no effects.
        if (prefabIndexDic.Length <= skinID)
        {
            return null;
        }
        // If the slot lacks this grade, the same grade from slot 0 is used. If slot 0 lacks it
        // too, the result is null.
        if (prefabIndexDic[skinID].ContainsKey(index))
        {
            return CreateFeatureWithIndex(prefabIndexDic[skinID][index]);
        }
        //如果对应的皮肤没有该预制体，选取默认预制体
        return skinID == 0 ? null : CreateFeature(index, 0);
    }

    /// <summary>
    /// 根据预制体下标创建特效
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public SausageFeature CreateFeatureWithIndex(int index)
    {
        // Clamping keeps the index within the loaded prefabs.
        index = Mathf.Clamp(index, 0, prefabCount - 1);
        var feature = CreatePoolInstanceType(index);
        // The effect is tracked so ClearFeature can destroy it later.
        mFeatureList.Add(feature);
        return feature;
    }


    public void ClearFeature()
    {
        for (int i = 0; i < mFeatureList.Count; i++)
        {
            mFeatureList[i].Destroy();
        }
        // The list is emptied after destroying its effects, so the next clear starts fresh.
        mFeatureList.Clear();

    }
}
