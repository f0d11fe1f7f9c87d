/// <summary>
/// The sausage death effects. Each value is the slot of its prefab in the SausageFeature set
/// (FX/SausageFeature/SausageFeature_&lt;slot&gt;_&lt;grade&gt;), so the order must follow the slots.
/// </summary>
public enum SausageFeatureType
{
    Cut = 0,
    Burn,
    Scissors,
    Scissors1,
    Electric,
    RandomRock,
}
