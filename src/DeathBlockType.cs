/// <summary>
/// The kinds of DeathBlock, as the values of DeathBlock.type. They are int constants so that they
/// can be case labels of a switch on that field.
/// </summary>
public static class DeathBlockType
{
    /// <summary>
    /// Blade block: cuts the sausage.
    /// </summary>
    public const int Cold = 0;

    /// <summary>
    /// The kind without a hit sound of its own.
    /// </summary>
    public const int Shrink = 1;

    /// <summary>
    /// Grill block: burns the sausage and gives off smoke.
    /// </summary>
    public const int Heat = 2;

    /// <summary>
    /// Electric block: shocks the sausage.
    /// </summary>
    public const int Electric = 3;
}
