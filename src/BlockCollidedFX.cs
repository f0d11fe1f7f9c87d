/*
 * A BaseFX subtype that adds nothing; all its behavior is inherited.
 */
using UnityEngine;

public class BlockCollidedFX : BaseFX
{
    public BlockCollidedFX() { }

}
