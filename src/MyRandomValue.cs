/*
 * Serializable min/max pair editable in the inspector; GetRandomValue returns a float between them
 * from Unity's Random.Range.
 */
using UnityEngine;

[System.Serializable]
public class MyRandomValue
{
    public float minValue;
    public float maxValue;

    public MyRandomValue(float min, float max)
    {
        minValue = min;
        maxValue = max;
    }

    // 随机获得值
    public float GetRandomValue()
    {
        return Random.Range(minValue, maxValue);
    }
}
