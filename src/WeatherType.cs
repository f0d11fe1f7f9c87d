/// <summary>
/// Penguin is the only member, with the value 0.
/// </summary>
public enum WeatherType
{
    /// <summary>
    /// 企鹅
    /// </summary>
    Penguin = 0,
}
