using UnityEngine;

/// <summary>
/// A weather effect (the Penguin theme's snow). WeatherManager sets Follow.Target to the main
/// camera so the effect moves with the view.
/// </summary>
public class Weather : MonoBehaviour
{
    public FollowTarget Follow;

    void Awake()
    {
        // A prefab without its own follower still follows the camera.
        if (Follow == null)
        {
            Follow = GetComponent<FollowTarget>();
        }
        if (Follow == null)
        {
            Follow = gameObject.AddComponent<FollowTarget>();
        }
    }
}
