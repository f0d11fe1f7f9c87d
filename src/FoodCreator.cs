/*
 * Keeps one pooled food type for each skin that has a prefab named Food_ followed by its skin id,
 * and maps skin ids to prefab indices. CreateFood builds food for the current skin and sets its
 * value. SupplementPool tops up the current skin's pool to TargetPoolSize. AddSkinToRemainList
 * records the skins in use; once more than four are held, ReleasePool frees the pool of the
 * earliest one added.
 */
using System.Collections.Generic;
using UnityEngine;

public class FoodCreator : Pools<Food, FoodCreator>
{
    private readonly string PrefabName = "Food/Food_";
    private Dictionary<int, SkinItemData> skinItemDic;
    private Dictionary<int, int> skinIdToPrefabId = new Dictionary<int, int>();
    private int mPrefabCount = 0;
    public int PreloadPoolSize;

    public int TargetPoolSize = 10;
    private List<int> currentRemainSkinID = new List<int>();
    private readonly int poolRemainSkinCount = 4;

    protected override void OnAwake()
    {
        mDefaultSize = PreloadPoolSize;
        MoveOnDestroy = true;

        base.OnAwake();
        skinItemDic = DataManager.GetSkinItemDataDic();
        List<int> keyList = new List<int>(skinItemDic.Keys);
        for (int i = 0; i < keyList.Count; i++)
        {
            Food food = Resources.Load<Food>(SingletonUnity<GameController>.Instance.PrefabPathPrefix + PrefabName + keyList[i]);
            if (food == null)
            {
                // Skins without a prefab get no index, so the prefab ids stay contiguous and match
                // positions in InstancePrefabList.
                continue;
            }
            InstancePrefabList.Add(food);
            skinIdToPrefabId.Add(keyList[i], mPrefabCount);
            mPrefabCount++;
        }
    }

    public Food CreateFoodWithSkinID(int skinID)
    {
        int prefabID;
        if (skinIdToPrefabId.ContainsKey(skinID))
        {
            prefabID = skinIdToPrefabId[skinID];
        }
        else
        {
            // An unknown skin id falls back to the first prefab that loaded.
            prefabID = 0;
        }
        return CreatePoolInstanceType(prefabID);
    }

    public Food CreateFood(int value)
    {
        int currentSkinID = SingletonUnity<SkinManager>.Instance.GetCurrentSkinID();

        var food = CreateFoodWithSkinID(currentSkinID);

        food.Value = value;
        return food;
    }

    /// <summary>
    /// 补充池中缺少的物体
    /// </summary>
    public void SupplementPool()
    {
        int currentSkinID = SingletonUnity<SkinManager>.Instance.GetCurrentSkinID();

        if (!skinIdToPrefabId.ContainsKey(currentSkinID))
        {
            // A skin with no prefab has no pool to fill.
            return;
        }

        int prefabID = skinIdToPrefabId[currentSkinID];
        int currentSize = GetPoolSize(prefabID);
        // For example, a pool of 6 with TargetPoolSize 10 asks the overload for 4 more.
        if (currentSize < TargetPoolSize)
        {
            SupplementPool(prefabID, TargetPoolSize - currentSize);
        }
    }

    public void AddSkinToRemainList()
    {
        int currentSkinID = SingletonUnity<SkinManager>.Instance.GetCurrentSkinID();
        for (int i = 0; i < currentRemainSkinID.Count; i++)
        {
            if (currentRemainSkinID[i] == currentSkinID)
            {
                // An id already in the list is not moved, so the order is first added, not most
                // recently used.
                return;
            }
        }
        currentRemainSkinID.Add(currentSkinID);
        ReleasePool();
    }

    public void ReleasePool()
    {
        // Up to poolRemainSkinCount (4) skins keep their pools. A fifth distinct skin pushes out
        // the earliest one, and only one pool is released per call.
        if (currentRemainSkinID.Count <= poolRemainSkinCount)
        {
            return;
        }

        int releaseSkinID = currentRemainSkinID[0];
        // The id leaves the list even when it has no prefab, so the count still shrinks.
        currentRemainSkinID.RemoveAt(0);

        if (!skinIdToPrefabId.ContainsKey(releaseSkinID))
        {
            return;
        }

        int prefabID = skinIdToPrefabId[releaseSkinID];

        ReleasePool(prefabID);
    }
}
