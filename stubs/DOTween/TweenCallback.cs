// Stand-in for DOTween's TweenCallback delegate (library not available here).
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
