/*
 * Pools slime prefabs loaded as Slime0, Slime1 and onward until one is missing, counting them in
 * mPrefabCount. CreateBlockUseValue returns an instance of a randomly chosen one.
 */
using UnityEngine;


// 创造史莱姆
public class SlimeCreator:Pools<Slime,SlimeCreator>
{
    private readonly string PrefabName = "Spawnable/Slime/Slime";
    private int mPrefabCount = 0;

    protected override void OnAwake()
    {
        base.OnAwake();
        int tmpI = 0;

        while (true)
        {
            Slime tmpSpawn = Resources.Load<Slime>(SingletonUnity<GameController>.Instance.PrefabPathPrefix + PrefabName + tmpI);
            if (tmpSpawn != null)
            {
                InstancePrefabList.Add(tmpSpawn);
                mPrefabCount++;
                tmpI++;
            }
            else
            {
                break;
            }
        }
    }

    public Slime CreateBlockUseValue()
    {
        // The integer overload of Random.Range excludes the maximum, so indices run from 0 to
        // mPrefabCount - 1.
        int block = Random.Range(0, mPrefabCount);
        return CreatePoolInstanceType(block);
    }
}
