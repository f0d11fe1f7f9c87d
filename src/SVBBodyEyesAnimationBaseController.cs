/*
 * Shared contract for body eye controllers: play a shock face or a happy face.
 */
using UnityEngine;

public abstract class SVBBodyEyesAnimationBaseController: MonoBehaviour {
    public abstract void PlayShockFace();
    public abstract void PlayHappyFace();
}
