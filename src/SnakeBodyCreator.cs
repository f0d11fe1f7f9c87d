/*
 * Pools snake body segments with one prefab per skin. OnAwake loads a Skin_ prefab for every skin
 * in the skin data and records each loaded skin's index in the prefab list. Bodies are created for
 * the current skin or a given one, and unknown skins fall back to prefab 0. SupplementPool tops up
 * the current skin's pool to TargetPoolSize, and AddSkinToRemainList keeps a first-in list of used
 * skins, releasing the oldest skin's pool once more than poolRemainSkinCount are held.
 */
using UnityEngine;
using System.Collections.Generic;

public class SnakeBodyCreator : Pools<SnakeBody, SnakeBodyCreator>
{
    //最初gameobject的个数
    public int PreloadPoolSize = 5;
    //维持gameobject的total个数。如果少于gameobject个数，会自动补上
    public int TargetPoolSize = 27;

    private Dictionary<int, SkinItemData> skinItemDic;
    /// <summary>
    /// Maps a skin id to its index in InstancePrefabList; skins whose prefab failed to load get no
    /// entry, so indices stay consecutive, e.g. skins 1, 2, 3 with 2 missing map 1→0 and 3→1.
    /// </summary>
    private Dictionary<int, int> skinIdToPrefabId = new Dictionary<int, int>();
    private readonly string PrefabName = "SnakeBody/Skin_";

    private int mPrefabCount = 0;

    protected override void OnAwake()
    {
        this.MoveOnDestroy = true;

        base.OnAwake();

        mDefaultSize = PreloadPoolSize;

        skinItemDic = DataManager.GetSkinItemDataDic();

        List<int> skinListId = new List<int>(skinItemDic.Keys);

        for (int i = 0; i < skinListId.Count; i++)
        {
            var instancePrefab = Resources.Load<SnakeBody>(
                SingletonUnity<GameController>.Instance.PrefabPathPrefix + PrefabName + skinListId[i].ToString());

            if (instancePrefab == null) continue;

            InstancePrefabList.Add(instancePrefab);

            skinIdToPrefabId.Add(skinListId[i], mPrefabCount);

            mPrefabCount++;
        }
    }


    List<int> currentRemainSkinID = new List<int>();
    /// <summary>
    /// With a limit of 4, adding a fifth distinct skin releases the pool of the first skin added.
    /// </summary>
    readonly int poolRemainSkinCount = 4;

    public SnakeBody CreateSnakeBody()
    {
        int skinID = SingletonUnity<SkinManager>.Instance.GetCurrentSkinID();

        return CreateSnakeBodyWithSkinID(skinID);
    }

    public void SupplementPool()
    {
        int skinID = SingletonUnity<SkinManager>.Instance.GetCurrentSkinID();
        if (!skinIdToPrefabId.ContainsKey(skinID))
            return;
        int prefabID = skinIdToPrefabId[skinID];

        int poolSize = GetPoolSize(prefabID);

        // The pool is only ever grown here; e.g. size 20 with target 27 adds 7.
        if (poolSize < TargetPoolSize)
        {
            SupplementPool(prefabID, (TargetPoolSize - poolSize));
        }
    }

    public void ReleasePool()
    {
        // At most one skin's pool is released per call.
        if (currentRemainSkinID.Count <= poolRemainSkinCount)
            return;

        int skinID = currentRemainSkinID[0];
        currentRemainSkinID.RemoveAt(0);        
        // The id leaves the list even when no prefab exists for it.
        if(!skinIdToPrefabId.ContainsKey(skinID)) return;

        int prefabID = skinIdToPrefabId[skinID];

        ReleasePool(prefabID);
    }

    public void AddSkinToRemainList()
    {
        int skinID = SingletonUnity<SkinManager>.Instance.GetCurrentSkinID();

        // A skin already in the list keeps its place, so the order reflects first use, not latest.
        for (int i = 0; i < currentRemainSkinID.Count; i++)
        {
            if(currentRemainSkinID[i] == skinID)
            {
                return;
            }
        }

        currentRemainSkinID.Add(skinID);

        ReleasePool();
    }

    public SnakeBody CreateSnakeBodyWithSkinID(int skinID)
    {
        int prefabId;      

        if (skinIdToPrefabId.ContainsKey(skinID))
        {
            prefabId = skinIdToPrefabId[skinID];
        }
        else
        {
            prefabId = 0;  //不存在这皮肤;
        }
            
        return CreatePoolInstanceType(prefabId);
    }
}
