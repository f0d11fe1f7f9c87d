/*
 * Pools the single snake prefab and tracks live snakes, at most one of them flagged as main.
 * Registering a main snake clears the previous snake's flag and broadcasts OnMainSnakeChange;
 * unregistering the main snake clears it and broadcasts again with the removed snake. Clear
 * destroys all bodies through SnakeBodyManager first, then the snakes, and ignores list removals
 * while it runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class SnakeManager : Pool<Snake, SnakeManager>
{
    private Snake mMainSnake;
    public bool HasMainSnake { get { return mMainSnake != null; } }
    public Snake MainSnake { get { return mMainSnake; } }

    private string PrefabName = "Snake";

    protected override void OnAwake()
    {
        mDefaultSize = 1;

        base.OnAwake();

        InstancePrefab = Resources.Load<Snake>(SingletonUnity<GameController>.Instance.PrefabPathPrefix + PrefabName);
    }

    public Snake CreateSnake()
    {
        return CreatePoolInstance();
    }

    private List<Snake> mSnakeList = new List<Snake>();

    public void Register(Snake snake, bool isMainSnake = false)
    {
        if (isMainSnake)
        {
            if (mMainSnake != null)
            {
                mMainSnake.IsMainSnake = false;
            }
            mMainSnake = snake;
            mMainSnake.IsMainSnake = true;
            Messenger.Broadcast<Snake>(MsgType.OnMainSnakeChange, snake);
        }
        mSnakeList.Add(snake);
    }

    public void UnRegister(Snake snake)
    {
        if (mMainSnake == snake)
        {
            mMainSnake = null;
            // Listeners receive the removed snake, and MainSnake is already null by then.
            Messenger.Broadcast<Snake>(MsgType.OnMainSnakeChange, snake);
        }
        // The main-snake reset above still happens during Clear; only the list removal is skipped.
        if (mIsClear)
        {
            return;
        }
        mSnakeList.Remove(snake);
    }

    private bool mIsClear = false;

    public void Clear()
    {
        mIsClear = true;
        if (SingletonUnity<SnakeBodyManager>.Instance != null)
        {
            SingletonUnity<SnakeBodyManager>.Instance.Clear();
        }
        for (int i = 0; i < mSnakeList.Count; i++)
        {
            mSnakeList[i].Destroy();
        }
        mSnakeList.Clear();
        mIsClear = false;
    }
}
