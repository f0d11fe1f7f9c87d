/*
 * A Spawnable subtype with a single private Length field and no behaviour.
 */
using UnityEngine;


public class Slime : Spawnable
{
    int Length;
}
