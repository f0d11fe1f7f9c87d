// Stand-in for NGUI's UIButton (library not available here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A clickable widget: a tap runs onClick (with UIButton.current set) while the button is enabled.
/// </summary>
public class UIButton : MonoBehaviour
{
    /// <summary>
    /// The button whose onClick is running.
    /// </summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>
    /// Whether taps reach the button: its collider's enabled state when it has one, else the
    /// component's own. Setting it switches that collider (or the component).
    /// </summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            Collider collider = GetComponent<Collider>();
            return collider == null || collider.enabled;
        }
        set
        {
            Collider collider = GetComponent<Collider>();
            if (collider != null)
            {
                collider.enabled = value;
                if (value)
                {
                    enabled = true;
                }
            }
            else
            {
                enabled = value;
            }
        }
    }

    /// <summary>
    /// A tap: runs onClick when enabled and no other button's onClick is running.
    /// </summary>
    public void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try
            {
                EventDelegate.Execute(onClick);
            }
            finally
            {
                current = null;
            }
        }
    }
}
