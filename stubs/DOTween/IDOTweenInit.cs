// Stand-in for DOTween's IDOTweenInit (library not available here).
namespace DG.Tweening
{
    /// <summary>
    /// What DOTween.Init returns, to size the tween manager up front.
    /// </summary>
    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }
}
