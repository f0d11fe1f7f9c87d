/*
 * Follows the main camera: SetTarget moves this object onto the camera, so the offset Start
 * captures afterwards is zero and it tracks exactly.
 */
using UnityEngine;

public class FollowCamera : FollowTarget 
{
    protected override void SetTarget()
    {
        Camera camera = Camera.main;
        if (camera == null)
        {
            Debug.LogWarning("set spawner follow target; can't find main camera");
            return;
        }
        Target = camera.transform;

        // 将当前transform的位置设置到摄像机的Transform上
        transform.position = Target.position;
    }
}
