/*
 * Adds nothing to BlockAnimationController; all of its behaviour comes from the base class.
 */
using UnityEngine;

public class SVBBlock5AnimationController : BlockAnimationController {
	
}
