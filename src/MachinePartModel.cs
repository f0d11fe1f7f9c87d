/*
 * Effect model whose listed renderers can swap to one shared material and later go back to the
 * ones they had at Awake.
 */
using UnityEngine;

public class MachinePartModel : BaseFXModel {
    public Renderer[] needChangeMaterialRender;
    private Material[] originMaterial;
    protected override void Awake() {
        base.Awake();
        int length = needChangeMaterialRender.Length;
        originMaterial = new Material[length];
        for (int i = 0; i < needChangeMaterialRender.Length; i++) {
            // The saved array matches the renderer array by index, which ResetMaterial depends on.
            originMaterial[i] = needChangeMaterialRender[i].sharedMaterial;
        }
    }

    public void ChangeMaterial(Material material) {
        // Null means restore rather than assign.
        if (material == null) {
            ResetMaterial();
            return;
        }
        for (int i = 0; i < needChangeMaterialRender.Length; i++) {
            needChangeMaterialRender[i].sharedMaterial = material;
        }
    }

    public void ResetMaterial() {
        for (int i = 0; i < needChangeMaterialRender.Length; i++) {
            needChangeMaterialRender[i].sharedMaterial = originMaterial[i];
        }
    }
}
