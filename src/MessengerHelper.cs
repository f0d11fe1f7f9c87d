/*
 * A component whose GameObject survives scene loads through DontDestroyOnLoad.
 */
using UnityEngine;

public sealed class MessengerHelper : MonoBehaviour
{

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void OnLevelWasLoaded(int unused)
    {
    }

}
