/*
 * Drives a snake's effects: the speed-up particles are stopped on enable, and played and stopped
 * by the expedite start and end calls. Their transform is moved to the snake's head every physics
 * step.
 */
using UnityEngine;

public class SnakeFXController : MonoBehaviour {
    public ParticleSystem ExpediteFX;

    public ParticleSystem CollidedFX;

    public Transform ExpediteFXTS;

    public Transform CollidedFXTS;

    public TrailRenderer TrailFX;

    [HideInInspector]
    public Snake Snake;

    /// <summary>
    /// Reads false when no snake has been assigned.
    /// </summary>
    private bool IsCollidedWithBlock {
        get {
            if (Snake != null) {
                return Snake.CollidedWithBlock;
            }
            return false;
        }
    }

	void OnEnable () {
        if (ExpediteFX != null) {
            // Stopping and clearing on enable keeps particles left from before the object was
            // disabled from showing again.
            ExpediteFX.Stop();
            ExpediteFX.Clear();
        }
	}
	
    void FixedUpdate() {
        FollowSnakeHead(ExpediteFXTS);
    }
	// Update is called once per frame
	void Update () {
	
	}

    void PlayCollidedWithBlockFX() {

    }

    /// <summary>
    /// 跟随头部
    /// </summary>
    /// <param name="follower"></param>
    void FollowSnakeHead(Transform follower) {
        // Nothing moves until a snake with a head is assigned; the follower takes the snake's
        // position but the head model's facing.
        if (Snake != null && Snake.HasHead) {
            SnakeBody head = Snake.Head;
            Vector3 pos = Snake.Position;
            follower.transform.position = pos;
            follower.transform.forward = head.Model.transform.forward;
        }
    }

    /// <summary>
    /// 跟随尾部
    /// </summary>
    /// <param name="follower"></param>
    void FollowSnakeTail(Transform follower) {
        if (Snake == null) {
            return;
        }
        SnakeBody tail = Snake.Tail;
        if (tail != null) {
            // The follower only moves to the tail when the tail is further along z, so it never
            // steps back on that axis.
            if (tail.transform.position.z > follower.transform.position.z) {
                follower.transform.position = tail.transform.position;
            }
        }
    }


    /// <summary>
    /// clear fx
    /// </summary>
    public void ClearFX() {
        if (ExpediteFX != null) {
            // Clear removes live particles without stopping emission, so a playing system keeps
            // emitting.
            ExpediteFX.Clear();
        }
    }

    /// <summary>
    /// 加速开始
    /// </summary>
    public void OnExpediteStart() {
        if (ExpediteFX != null) {
            ExpediteFX.Play();
        }
    }

    /// <summary>
    /// 加速结束
    /// </summary>
    public void OnExpediteEnd() {
        if (ExpediteFX != null) {
            ExpediteFX.Stop();
        }
    }

}
