/*
 * Pools death blocks loaded from consecutively numbered prefabs. Each request returns one, chosen
 * at random or by clamped index, with Value and CurrentMaxValue set to the given value or the
 * signature default.
 */
using UnityEngine;


public class DeathBlockCreator : Pools<DeathBlock, DeathBlockCreator> {

    private int prefabCount = 0;

    private readonly string mPrefabName = "Spawnable/DeathBlock";

    protected override void OnAwake() {
        base.OnAwake();

        mDefaultSize = 1;

        prefabCount = 0;
        int i = 0;
        // Loads prefabs by index until a load returns null, counting them in prefabCount.
        while (true) {
            DeathBlock instance = Resources.Load<DeathBlock>(SingletonUnity<GameController>.Instance.PrefabPathPrefix + mPrefabName + i);
            if (instance == null) {
                break;
            }
            prefabCount++;
            InstancePrefabList.Add(instance);
            i++;
        }
    }

    public DeathBlock CreateDeathBlock(int value = 1061109567) {
        // Integer Random.Range picks any prefab index from 0 to prefabCount - 1.
        int prefabIndex = Random.Range(0, prefabCount);
        DeathBlock block = CreatePoolInstanceType(prefabIndex);
        block.Value = value;
        block.CurrentMaxValue = value;
        return block;
    }
    public DeathBlock CreateDeathBlockWithIndex(int prefabIndex, int value = 1061109567) {
        // Out-of-range indices clamp to the first or last prefab.
        prefabIndex = Mathf.Clamp(prefabIndex, 0, prefabCount - 1);
        DeathBlock block = CreatePoolInstanceType(prefabIndex);
        block.Value = value;
        block.CurrentMaxValue = value;
        return block;
    }
}
