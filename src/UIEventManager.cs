using Doodle;
using UnityEngine;

/// <summary>
/// The central manager for the UIEvent. All UIEvents should be handled by this class.
/// </summary>
public class UIEventManager : DDSingleton<UIEventManager>
{
    // ========Making a register for xEventListener
    private event XEventListener xEventListeners;

    protected override void InitOnAwake()
    {
    }

    public void RegisterListener(XEventListener action)
    {
        Debug.Log("-----register");
        // Adding the same delegate twice makes it run twice per event.
        xEventListeners += action;
    }

    public void UnRegisterListener(XEventListener action)
    {
        Debug.Log("-----unregister");
        xEventListeners -= action;
    }

    public void HandleEvent(string eventName, int id)
    {
        if (xEventListeners != null)
        {
            // Registered listeners run before the UI manager dispatch.
            xEventListeners(eventName, id);
        }

        if (DDSingleton<UIManagerBase>.Instance != null)
        {
            DDSingleton<UIManagerBase>.Instance.DispatchEvent(eventName, id);
        }
    }
}
