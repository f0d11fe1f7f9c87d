/*
 * Pooled background plane that caches its Transform and a Width used as its length along z.
 */
using UnityEngine;

namespace BG
{
    public class BGPlane : PoolInstanceWithType
    {
        public Transform mTransform;

        public float Width;

        void Awake()
        {
            mTransform = GetComponent<Transform>();
        }
    }
}
