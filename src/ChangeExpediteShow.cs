/*
 * Swaps the assigned renderer's shared material between the expedite and normal materials, and
 * does nothing when no renderer is set.
 */
using UnityEngine;

public class ChangeExpediteShow : MonoBehaviour {

	public Material expediteMaterial;
	public Material normalMaterial;
	public Renderer render;

	public virtual void ShowExpedite(){
		if(render!=null){
			render.sharedMaterial = expediteMaterial;
		}
	}

	public virtual void ShowNormal(){
		if(render!=null){
			render.sharedMaterial = normalMaterial;
		}
	}
}
