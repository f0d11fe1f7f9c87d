// Stand-in for the touch plugin's Gesture (library not available here).
using UnityEngine;

/// <summary>
/// What a touch event hands its listeners: where the finger is, in screen pixels.
/// </summary>
public class Gesture
{
    public Vector2 position;

    public Gesture(Vector2 position)
    {
        this.position = position;
    }
}
