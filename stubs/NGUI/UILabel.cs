// Stand-in for NGUI's UILabel (library not available here).
using UnityEngine;

/// <summary>
/// A widget showing a text.
/// </summary>
public class UILabel : UIWidget
{
    [SerializeField]
    protected string mText = "";

    /// <summary>
    /// The shown text; null is kept as "".
    /// </summary>
    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}
