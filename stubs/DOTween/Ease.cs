// Stand-in for DOTween's Ease (library not available here).
namespace DG.Tweening
{
    /// <summary>
    /// The easing curves the game picks, by family (Sine, Quad, Cubic, Quart, Circ). OutQuad is
    /// the default of a new tweener; a sequence runs its timeline Linear.
    /// </summary>
    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InCirc,
        OutCirc,
        InOutCirc,
    }
}
