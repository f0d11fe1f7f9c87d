// Stand-in for NGUI's UIEventListener (library not available here).
using System;
using UnityEngine;

/// <summary>
/// Plain C# delegates for the touch events of one object: UIEventListener.Get(go) adds or finds
/// the listener; OnPress and OnClick (as the UI input delivers them) call onPress and onClick.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    [NonSerialized]
    public VoidDelegate onClick;

    [NonSerialized]
    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    /// <summary>
    /// A finger goes down (true) or up (false) on the object.
    /// </summary>
    public void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    /// <summary>
    /// A tap on the object.
    /// </summary>
    public void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}
