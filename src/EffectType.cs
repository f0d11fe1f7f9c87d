/// <summary>
/// Values run implicitly from 0 to 13 in declaration order.
/// </summary>
public enum EffectType
{
	SkinEffect,//皮肤特效
	ScreenEffect,//场景特效
    BlockEffect,//方块特效
    BlockCollidedEffect,//方块碰撞特效
    BlockDestroyEffect,//方块销毁特效
    EatFoodEffect,//吃道具特效
	EatFoodScaleAnim,//吃道具大小变化动画
	FoodFloatAnim,//道具浮空动画
    BlockCollidedScaleAnim,//方块碰撞大小变化动画
	FoodAnimation,//道具动画（放入对象池中）
	BodyAnimation,//身体动画（相对于脸来说）
	BodyFaceChange,//身体与表情一定关联的色块变化，如屁屁，项链等
    BlockModel,
    SausageModel,
    
}
