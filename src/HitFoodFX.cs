/*
 * An eat-food effect that can track a snake's head, copying its position and facing each frame.
 */
using DG.Tweening;
public class HitFoodFX : BaseFX
{
    public bool IsFollow;

    public Snake FollowSnake;

    public HitFoodFX() { }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Clears any snake left from an earlier use of this pooled instance.
        FollowSnake = null;
        IsFollow = false;
    }

    protected override void Update()
    {
        // Following happens before base.Update, so an expiring effect still moves on its last
        // frame.
        if (IsFollow && FollowSnake.HasHead)
        {
            mTransform.position = FollowSnake.Position;
            mTransform.forward = FollowSnake.Head.Model.transform.forward;
        }

        base.Update();
    }
}
