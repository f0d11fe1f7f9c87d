/*
 * Base for food eye controllers, holding the Food they belong to.
 */
using UnityEngine;

public class SVBFoodEyesAnimationBaseController: MonoBehaviour {
    public Food food;
}
