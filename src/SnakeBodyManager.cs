/*
 * Tracks every live snake body so Clear can destroy them all; during clearing, UnRegister calls
 * from bodies being recycled are ignored, so the list is not changed inside the loop.
 */
using UnityEngine;
using System.Collections.Generic;

public class SnakeBodyManager : SingletonUnity<SnakeBodyManager>
{
    private List<SnakeBody> mSnakeBodyList = new List<SnakeBody>();

    public void Register(SnakeBody body)
    {        
        mSnakeBodyList.Add(body);
    }

    public void UnRegister(SnakeBody body)
    {
        if (mIsClear)
        {
            return;
        }
        mSnakeBodyList.Remove(body);
    }

    private bool mIsClear = false;

    public void Clear()
    {
        mIsClear = true;
        for (int i = 0; i < mSnakeBodyList.Count; i++)
        {
            mSnakeBodyList[i].Destroy();
        }
        mSnakeBodyList.Clear();
        mIsClear = false;
    }
}
