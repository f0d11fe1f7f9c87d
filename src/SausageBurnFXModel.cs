/*
 * Burn effect model that adds nothing to the base effect model.
 */
using UnityEngine;

public class SausageBurnFXModel : BaseFXModel {
}
