/*
 * Shortens the inherited lifetime to 1.5 seconds in Awake.
 */
using UnityEngine;

public class SVBBlock3FX : BaseFX
{
    public SVBBlock3FX() { }

    void Awake()
    {
        LifeTime = 1.5f;
    }

}
