/*
 * Builds one material per level in Awake, each cloned from GradualBaseMaterial with the shader
 * float _Number set to its level. It also holds the number background materials and the curve that
 * shapes the block squash.
 */
using UnityEngine;


/// <summary>
/// 管理 Block 的材质
/// </summary>
public class BlockManager : SingletonUnity<BlockManager> {

    public Material GradualBaseMaterial;
    public Material[] GradualLevelMaterial;

    public Material numberNormalBG;
    public Material numberHintBG;
    

    public int GradualLevel;

    public AnimationCurve scaleCurve = AnimationCurve.Linear(0, 0, 1, 1);

    protected override void Awake() {
        base.Awake();

        GradualLevelMaterial = new Material[GradualLevel + 1];
        for (int i = 0; i <= GradualLevel; i++) {
            GradualLevelMaterial[i] = new Material(GradualBaseMaterial);
            GradualLevelMaterial[i].SetFloat("_Number", i);
        }
    }

    /// <summary>
    /// Out-of-range levels clamp to the first or last material.
    /// </summary>
    public Material GetLevelMaterial(int level) {
        level = Mathf.Clamp(level, 0, GradualLevelMaterial.Length - 1);
        return GradualLevelMaterial[level];
    }
}
