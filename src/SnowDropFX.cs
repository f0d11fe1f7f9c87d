/*
 * A pooled snow effect type with no members beyond those of BaseFX.
 */
using UnityEngine;

public class SnowDropFX : BaseFX
{
}
