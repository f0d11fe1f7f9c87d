using UnityEngine;
using DG.Tweening;

/// <summary>
/// An empty subtype, so this effect gets a pool of its own type.
/// </summary>
public class SVBBlock1FX : BaseFX
{
    public SVBBlock1FX() { }
}
