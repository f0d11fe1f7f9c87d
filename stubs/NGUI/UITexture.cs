// Stand-in for NGUI's UITexture (library not available here).
using UnityEngine;

/// <summary>
/// A widget showing a whole texture.
/// </summary>
public class UITexture : UIWidget
{
    [SerializeField]
    protected Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }
}
