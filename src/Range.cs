using System;

/// <summary>
/// A min/max pair of ints, edited on the spawn setting panel and filled from the SpawnData table.
/// Like FloatRange, no ordering between min and max is enforced here.
/// </summary>
[Serializable]
public struct Range
{
    public int min;
    public int max;

    public Range(int min, int max)
    {
        this.min = min;
        this.max = max;
    }
}
