/*
 * Pools finish lines from one prefab loaded from Resources under the game's prefab path prefix.
 * Every line it creates is kept in a list, so ClearFinishLineList can destroy them all at once and
 * empty the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class FinishLineCreator : Pool<FinishLine, FinishLineCreator>
{
    private readonly string PrefabName = "Spawnable/FinishLine";
    private List<FinishLine> mFinishLineList = new List<FinishLine>();

    protected override void OnAwake()
    {
        // Set before base.OnAwake so the base setup sees a size of 1.
        mDefaultSize = 1;
        base.OnAwake();
        InstancePrefab = Resources.Load<FinishLine>(SingletonUnity<GameController>.Instance.PrefabPathPrefix + PrefabName);
        ClearFinishLineList();
    }

    public FinishLine CreateFinishLine()
    {
        var finish = CreatePoolInstance();
        mFinishLineList.Add(finish);
        return finish;
    }

    public void ClearFinishLineList()
    {
        for (int i = 0; i < mFinishLineList.Count; i++)
        {
            mFinishLineList[i].Destroy();
        }
        mFinishLineList.Clear();
    }
}
