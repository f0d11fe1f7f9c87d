/*
 * Effect identifiers, implicitly numbered from zero starting at SnowDrop.
 */
using UnityEngine;

public enum FXType
{
    SnowDrop,
    CollidedBlock,
    KillBlock,
    HitFood,
    KillBody,
    KillDeathBlock,
}
