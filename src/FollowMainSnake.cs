/*
 * Keeps this object at a fixed offset from whichever snake the OnMainSnakeChange message announces
 * as the main snake. SetTarget captures the offset when the target changes, and LateUpdate
 * reapplies it each frame, but only while the snake has a head; otherwise the object stays where
 * it is.
 */
using UnityEngine;

public class FollowMainSnake : MonoBehaviour 
{
	private Snake mTargetSnake;
	private Vector3 mOffset;

	private bool CanFollow
	{
		get
		{
            return mTargetSnake != null && mTargetSnake.HasHead;
		}
	}

	void Awake()
	{
		Messenger.AddListener<Snake>(MsgType.OnMainSnakeChange, SetTarget);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener<Snake>(MsgType.OnMainSnakeChange, SetTarget);
	}

	void LateUpdate () 
	{
		Follow();
	}

	/// <summary>
	/// 初始化位置差
	/// </summary>
	private void InitOffset()
	{
		if (CanFollow)
		{
            // Stored as snake minus self, so Follow subtracting it restores the same relative
            // placement.
            mOffset = mTargetSnake.Position - transform.position;
		}
	}

	// 跟随，保持位置差
	private void Follow()
	{
		if (CanFollow)
		{
            transform.position = mTargetSnake.Position - mOffset;
		}
	}

	// 设置目标，并且初始化位置差
	private void SetTarget(Snake targetSnake)
	{
		mTargetSnake = targetSnake;
		InitOffset();
	}
}
