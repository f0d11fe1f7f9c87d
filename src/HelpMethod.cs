/*
 * Scene singleton helper that tells whether a world point lies inside the main camera's viewport,
 * caching the camera on first use.
 */
using UnityEngine;

public class HelpMethod : SingletonUnity<HelpMethod>
{
    private Camera mainCamera;
    // 世界坐标转换至视口坐标，判断点是否在屏幕内
    public bool CheckInScreen(Vector3 position)
    {
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }
        Vector3 viewPosition = mainCamera.WorldToViewportPoint(position);
        // Bounds are exclusive, so a point exactly on an edge returns false.
        if (viewPosition.x > 0 && viewPosition.x < 1 && viewPosition.y > 0 && viewPosition.y < 1)
        {
            return true;
        }
        return false;
    }
}
