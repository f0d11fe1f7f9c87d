/*
 * A destroy effect whose listed particle systems can be tinted by block level. Awake records each
 * system's original start color, and every OnEnable restores those colors, so a reused instance
 * never keeps the tint from its last use.
 */
using UnityEngine;

public class BlockDestroyFX : BaseFX
{
    public Color[] BlockLevelColor;

    public Color[] OriginColor;

    public ParticleSystem[] NeedToChangeColor;

    public BlockDestroyFX() { }

    void Awake()
    {
        // OriginColor is indexed in step with NeedToChangeColor, so ResetColor can pair them by
        // position.
        OriginColor = new Color[NeedToChangeColor.Length];

        for (int i = 0; i < OriginColor.Length; i++)
        {
            OriginColor[i] = NeedToChangeColor[i].startColor;
        }

        // Set in Awake, so this 4-second lifetime replaces the inspector value before BaseFX's
        // Update compares the timer against it.
        LifeTime = 4f;
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();

             ResetColor();
    }

    void ResetColor()
    {
        for (int i = 0; i < NeedToChangeColor.Length; i++)
        {
            NeedToChangeColor[i].startColor = OriginColor[i];
        }
    }

    void ChangeColor(Color color)
    {
        for (int i = 0; i < NeedToChangeColor.Length; i++)
        {
            NeedToChangeColor[i].startColor = color;
        }
    }

    public void SetDestroyLevelColor(int level)
    {
        // Out-of-range levels take the nearest end colour: with 3 colours, level 7 uses index 2
        // and level -1 uses index 0.
        int idx = Mathf.Clamp(level, 0, BlockLevelColor.Length - 1);
        ChangeColor(BlockLevelColor[idx]);
    }
}
