/// <summary>
/// Quality thresholds of special builds, compared with QualityManager.CurrentQuality.
/// </summary>
public static class SpecialVersion
{
    /// <summary>
    /// At this quality and below, music and sound start off until the player turns them on.
    /// </summary>
    public const Quality AppStore = Quality.Worst;
}
