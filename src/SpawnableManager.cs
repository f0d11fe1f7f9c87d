/*
 * Tracks live Spawnables, which register themselves, and Clear destroys them all, optionally with
 * effects. During Clear, mIsClear makes UnRegister ignore removals, so objects unregistering as
 * they are destroyed do not shrink the list mid-loop. The list is emptied afterwards, and
 * fxModelWithLimit is false for the duration.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnableManager : SingletonUnity<SpawnableManager>
{
    public bool fxModelWithLimit = true;

    bool mIsClear = false;
    List<Spawnable> mSpawnList = new List<Spawnable>();

    public void Register(Spawnable spawnGO)
    {
        mSpawnList.Add(spawnGO);
    }

    public void UnRegister(Spawnable spawnGO)
    {
        if (mIsClear)
        {
            return;
        }
        mSpawnList.Remove(spawnGO);
    }

    public void Clear(bool withFX = false)
    {
        fxModelWithLimit = false;
        mIsClear = true;
        for (int i = 0; i < mSpawnList.Count; i++)
        {
            if (withFX)
            {
                mSpawnList[i].DestroyWithFX();
            }
            else
            {
                mSpawnList[i].Destroy();
            }
        }
        mSpawnList.Clear();
        mIsClear = false;

        fxModelWithLimit = true;
    }
}
