// Stand-in for DOTween's DOGetter delegate (library not available here).
namespace DG.Tweening.Core
{
    /// <summary>
    /// Reads the current value a generic tween starts from.
    /// </summary>
    public delegate T DOGetter<out T>();
}
