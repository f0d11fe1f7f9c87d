using UnityEngine;

public class ChangeExpediteShowList : ChangeExpediteShow{

	/// <summary>
	/// Set in the inspector: the materials ShowNormal puts back, slot by slot.
	/// </summary>
	public Material[] normalMaterials;

	public override void ShowExpedite(){		
		// Renderer.materials returns instanced copies, and every slot is overwritten with the
		// single boost material.
		Material[] materials = render.materials;
		for(int i = 0;i < materials.Length;++i){
			materials[i] = expediteMaterial;
		}
		render.materials = materials;
	}

	public override void ShowNormal(){
		Material[] materials = render.materials;
		// Restores only as many slots as normalMaterials holds; extra slots keep their current
		// material.
		for(int i = 0;i < normalMaterials.Length;++i){
			materials[i] = normalMaterials[i];
		}
		render.materials = materials;
	}

}
