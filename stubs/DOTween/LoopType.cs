// Stand-in for DOTween's LoopType (library not available here).
namespace DG.Tweening
{
    public enum LoopType
    {
        /// <summary>Each loop starts again from the start value.</summary>
        Restart,
        /// <summary>Loops alternate forward and backward, so an even loop count ends at the start value.</summary>
        Yoyo,
    }
}
