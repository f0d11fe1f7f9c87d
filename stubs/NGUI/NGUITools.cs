// Stand-in for NGUI's NGUITools (library not available here).
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// Activates or deactivates go. When activating in compatibility mode and none of go's
    /// children is active, the children (and theirs, by the same rule) are activated too.
    /// </summary>
    public static void SetActive(GameObject go, bool state, bool compatibilityMode = true)
    {
        if (go == null)
        {
            return;
        }
        if (state)
        {
            Activate(go.transform, compatibilityMode);
        }
        else
        {
            go.SetActive(false);
        }
    }

    private static void Activate(Transform t, bool compatibilityMode)
    {
        t.gameObject.SetActive(true);
        if (!compatibilityMode)
        {
            return;
        }
        int count = t.childCount;
        for (int i = 0; i < count; i++)
        {
            if (t.GetChild(i).gameObject.activeSelf)
            {
                return;
            }
        }
        for (int i = 0; i < count; i++)
        {
            Activate(t.GetChild(i), true);
        }
    }
}
