/*
 * Pools wall objects, with two wall prefabs per scene. Prefab index 2·scene holds the "0" prefab
 * and 2·scene+1 holds the "1" prefab. Walls restore their prefab scale each time they are
 * re-enabled from the pool. The creator maps a requested wall length and the current scene to a
 * prefab index, and can top up or release the current scene's two pools.
 */
using System.Collections.Generic;
using UnityEngine;

public class Wall : Spawnable
{

    Vector3 mOriginLocalScale;

    void Awake()
    {
        // The prefab scale is kept so that a reused wall starts from it again even if it was
        // rescaled before.
        mOriginLocalScale = transform.localScale;

    }

    protected override void OnEnable()
    {
        base.OnEnable();
        transform.localScale = mOriginLocalScale;
    }
}

public class WallCreator : Pools<Wall, WallCreator>
{
    public int TargetPoolSize = 5;

    private List<int> currentRemainSceneID = new List<int>();
    readonly int poolRemainSceneCount = 3;

    private int mPrefabCount;

    public int PreloadPoolSize = 0;

    string GetPrefabName(int id)
    {
        return string.Format("Scenes/Scene_{0}/Wall/Wall", id);
    }

    protected override void OnAwake()
    {

        // PreloadPoolSize is passed to the base pool as mDefaultSize before base.OnAwake runs.
        mDefaultSize = PreloadPoolSize;
        base.OnAwake();
        int sceneID = 0;

        // Loads prefabs in scene order until either file of a pair is missing. A scene with only
        // its "0" prefab still adds that one.
        while (true)
        {

            Wall wall = Resources.Load<Wall>(SingletonUnity<GameController>.Instance.PrefabPathPrefix + GetPrefabName(sceneID) + "0");

            if (wall == null)
            {
                break;
            }

            InstancePrefabList.Add(wall);
            mPrefabCount++;


            wall = Resources.Load<Wall>(SingletonUnity<GameController>.Instance.PrefabPathPrefix + GetPrefabName(sceneID) + "1");
            if (wall == null)
            {
                break;
            }

            InstancePrefabList.Add(wall);
            mPrefabCount++;
            ++sceneID;
        }
    }

    public Wall CreateWall(int length)
    {

        // Example: scene 1 with length 1 gives index 2, and length 2 gives index 3. The result is
        // clamped to the loaded prefab range.
        int id = 2 * SceneManager.CurrentSceneID + (length - 1);

        id = Mathf.Clamp(id, 0, mPrefabCount - 1);

        return CreatePoolInstanceType(id);
    }

    public Wall CreateWallOne()
    {
        return CreatePoolInstanceType(0);
    }



    public void SupplementPool()
    {
        int sceneID = SceneManager.CurrentSceneID;

        SupplementPool(sceneID * 2);
        SupplementPool(sceneID * 2 +1);
    }

    void SupplementPool(int prefabID)
    {
        // Indexes beyond the loaded prefabs are ignored. Otherwise the pool is filled up to
        // TargetPoolSize.
        if (prefabID >= mPrefabCount)
        {
            return;
        }

        int poolSize = GetPoolSize(prefabID);

        if (poolSize < TargetPoolSize)
        {
            SupplementPool(prefabID, TargetPoolSize - poolSize);
        }
    }

    /// <summary>
    /// Each scene ID is recorded at most once. Only a newly recorded scene triggers a release of
    /// the current scene's two pools.
    /// </summary>
    public void AddSceneToRemainList()
    {
        int sceneID = SceneManager.CurrentSceneID;

        for (int i = 0; i < currentRemainSceneID.Count; i++)
        {
            if (currentRemainSceneID[i] == sceneID)
            {
                return;
            }
        }

        currentRemainSceneID.Add(sceneID);
        ReleasePool();
    }

    public void ReleasePool()
    {
        int sceneID = SceneManager.CurrentSceneID;
        ReleasePool(sceneID*2);
        ReleasePool(sceneID*2+1);
    }
}
