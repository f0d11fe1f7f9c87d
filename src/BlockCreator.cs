/*
 * Pools numbered blocks from a run of prefabs loaded at startup by numbered path. It hands out
 * blocks whose prefab is chosen by value or at random, with CurrentMaxValue and Value already set.
 */
using UnityEngine;


public class BlockCreator : Pools<Block, BlockCreator> {

    private int mPrefabCount = 0;

    private readonly string PrefabName = "Spawnable/Block";

    protected override void OnAwake() {
        base.OnAwake();

        mDefaultSize = 0;

        // Loads prefab 0, 1, 2 and so on until a load returns null, so the count is however many
        // consecutive indices exist.
        int i = 0;
        while (true) {
            Block blockPrefab = Resources.Load<Block>(SingletonUnity<GameController>.Instance.PrefabPathPrefix + PrefabName + i);
            if (blockPrefab == null) {
                break;
            }
            InstancePrefabList.Add(blockPrefab);

            mPrefabCount++;
            i++;
        }
    }

    public Block CreateBlockUseValue(int value) {
        // The prefab index is value divided by an even share of BlockValue.max. With max 50 and 5
        // prefabs the unit is 10, so value 23 picks index 2. Game stage 1 forces the last prefab.
        int unit = SingletonUnity<SpawnSetting>.Instance.BlockValue.max / mPrefabCount;
        int index = value / unit;
        index = Mathf.Clamp(index, 0, mPrefabCount - 1);
        if (SingletonUnity<GameController>.Instance.currentGameStage == 1) {
            index = mPrefabCount - 1;
        }
        Block block = CreatePoolInstanceType(index);
        block.CurrentMaxValue = value;
        block.Value = value;
        return block;
    }

    public Block CreateRandomBlock(int value) {
        // Integer Random.Range picks any prefab index from 0 to mPrefabCount - 1.
        int index = Random.Range(0, mPrefabCount);
        Block block = CreatePoolInstanceType(index);
        block.CurrentMaxValue = value;
        block.Value = value;
        return block;
    }
}
