/*
 * Pool of machine-part models drawn from one flat prefab list, filled at awake in three stages:
 * five block types, then ground pieces, then award blocks. Each stage loads numbered resources
 * until the first missing number and records the flat index of each loaded prefab. Later create
 * calls map a type and local index to that flat index and pass it to CreatePoolInstanceType.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 机械块
/// </summary>
public class MachinePartModelCreator : Pools<MachinePartModel, MachinePartModelCreator> {
    private int[] mPrefabCountArr;
    private List<int>[] prefabIndexEachBlock;
    private readonly string mPrefabName = "FX/MachinePart/MachinePartBlock";

    private readonly string mGroundPrefabName = "FX/MachinePart/MachinePartGround";
    private List<int> mGroundPrefabIndexList = new List<int>();

    private readonly string mAwardBlockPrefabName = "FX/MachinePart/MachinePartAwardBlock";
    private List<int> mAwardBlockPrefabIndexList = new List<int>();

    private int blockCount = 5;
    protected override void OnAwake() { 
        base.OnAwake();
        // Set to 0 instead of 1 when the quality settings ban block models.
        mDefaultSize = 1;
        if (QualityManager.IsBannedEffect(EffectType.BlockModel)) {
            mDefaultSize = 0;
        }
        mPrefabCountArr = new int[blockCount];
        prefabIndexEachBlock = new List<int>[blockCount];
        int allCount = 0;
        for (int j = 0; j < blockCount; j++) {
            mPrefabCountArr[j] = 0;
            prefabIndexEachBlock[j] = new List<int>();
            // This loop has no end condition and stops at the first number with no prefab, so with
            // _0, _1 and _3 present only two load.
            for (int i = 0; ; i++) {
                string path = SingletonUnity<GameController>.Instance.PrefabPathPrefix + mPrefabName + j.ToString() + "_" + i.ToString();
                MachinePartModel model = Resources.Load<MachinePartModel>(path);
                if (model == null) {
                    break;
                } else {
                    mPrefabCountArr[j]++;
                    // Indices run on across stages; if block 0 has three prefabs and block 1 two,
                    // block 0 gets 0 to 2, block 1 gets 3 and 4, and the first ground piece gets
                    // the next free index.
                    prefabIndexEachBlock[j].Add(allCount);
                    allCount++;
                    InstancePrefabList.Add(model);
                }
            }
        }

        for (int i = 0; ;i++) {
            string path = SingletonUnity<GameController>.Instance.PrefabPathPrefix + mGroundPrefabName + i.ToString();
            MachinePartModel machinePartModel = Resources.Load<MachinePartModel>(path);
            if (machinePartModel == null) {
                break;
            } else {
                mGroundPrefabIndexList.Add(allCount);
                allCount++;
                InstancePrefabList.Add(machinePartModel);
            }
        }

        for (int i = 0; ;i++) {
            string path = SingletonUnity<GameController>.Instance.PrefabPathPrefix + mAwardBlockPrefabName + i.ToString();
            MachinePartModel machinePartModel = Resources.Load<MachinePartModel>(path);
            if (machinePartModel == null) {
                break;
            } else {
                mAwardBlockPrefabIndexList.Add(allCount);
                allCount++;
                InstancePrefabList.Add(machinePartModel);
            }
        }
    }

    /// <summary>
    /// Block types from 5 up report 0 prefabs.
    /// </summary>
    public int GetBlockModelCount(int blockType) {
        if (blockType >= blockCount) {
            return 0;
        }
        return mPrefabCountArr[blockType];
    }

    public MachinePartModel CreateMachinePartModel(int blockType, int index) {
        if (blockType >= blockCount) {
            return null;
        }
        
        // An index at or past this block's prefab count gives null instead of a model.
        if (index >= prefabIndexEachBlock[blockType].Count) {
            return null;
        }

        return CreatePoolInstanceType(prefabIndexEachBlock[blockType][index]);
    }

    public MachinePartModel CreateRandomMachinePartModel(int blockType) {
        if (blockType >= blockCount) {
            return null;
        }
        // Random.Range on ints excludes the upper bound; for a block with no prefabs it yields 0,
        // which the check in CreateMachinePartModel turns into null.
        int index = UnityEngine.Random.Range(0, prefabIndexEachBlock[blockType].Count);
        return CreateMachinePartModel(blockType, index);
    }


    /// <summary>
    /// Takes an index into the flat list directly, bypassing the per-stage lists.
    /// </summary>
    public MachinePartModel CreateMachinePartModelWithType(int prefabIndex) {
        if (prefabIndex >= InstancePrefabList.Count) {
            return null;
        }
        return CreatePoolInstanceType(prefabIndex);
    }

    public int GetGroundTypeCount() {
        return mGroundPrefabIndexList.Count;
    }

    public MachinePartModel CreateMachinePartGround(int index) {
        if (index >= mGroundPrefabIndexList.Count) {
            return null;
        }
        return CreatePoolInstanceType(mGroundPrefabIndexList[index]);
    }

    public MachinePartModel CreateMachinePartGround() {
        // With no ground prefabs this asks for index 0 and gets null.
        return CreateMachinePartGround(UnityEngine.Random.Range(0, mGroundPrefabIndexList.Count));
    }


    public int GetAwardBlockTypeCount() {
        return mAwardBlockPrefabIndexList.Count;
    }

    public MachinePartModel CreateMachinePartAwardBlock(int index) {
        if (index >= mAwardBlockPrefabIndexList.Count) {
            return null;
        }
        return CreatePoolInstanceType(mAwardBlockPrefabIndexList[index]);
    }

    public MachinePartModel CreateMachinePartAwardBlock() {
        // Picks uniformly among the loaded award blocks; null when none loaded.
        return CreateMachinePartAwardBlock(UnityEngine.Random.Range(0, mAwardBlockPrefabIndexList.Count));
    }
}
