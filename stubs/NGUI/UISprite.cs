// Stand-in for NGUI's UISprite (library not available here).
using UnityEngine;

/// <summary>
/// A widget showing a sprite of an atlas, by name.
/// </summary>
public class UISprite : UIWidget
{
    [SerializeField]
    protected string mSpriteName = "";

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value ?? ""; }
    }
}
