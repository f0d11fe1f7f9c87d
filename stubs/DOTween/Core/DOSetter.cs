// Stand-in for DOTween's DOSetter delegate (library not available here).
namespace DG.Tweening.Core
{
    /// <summary>
    /// Writes each new value of a generic tween.
    /// </summary>
    public delegate void DOSetter<in T>(T value);
}
