/*
 * A BaseFX subtype that adds nothing; all its behavior is inherited.
 */
using UnityEngine;
using DG.Tweening;

public class ClipSausageFX : BaseFX
{
    public ClipSausageFX() { }
}
