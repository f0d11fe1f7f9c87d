/*
 * Switches a renderer with two material slots between two material pairs, setting slot 0 and slot
 * 1 on each call.
 */
using UnityEngine;

public class ChangeExpediteShowTwo : ChangeExpediteShow{

	public Material expediteMaterial_2;
	public Material normalMaterial_2;

	public override void ShowExpedite(){
		// Needs at least two material slots. The fetched array is a copy, so it is assigned back
		// for the change to take effect.
		Material[] materials = render.materials;
		materials[0] = expediteMaterial;
		materials[1] = expediteMaterial_2;
		render.materials = materials;
	}

	public override void ShowNormal(){
		Material[] materials = render.materials;
		materials[0] = normalMaterial;
		materials[1] = normalMaterial_2;
		render.materials = materials;
	}
}
