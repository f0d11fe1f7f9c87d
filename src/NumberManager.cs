/*
 * A singleton holding the spacing that Food adds between neighbouring digits.
 */
using UnityEngine;

public class NumberManager : SingletonUnity<NumberManager>
{
    public float NumberInterval;
}
