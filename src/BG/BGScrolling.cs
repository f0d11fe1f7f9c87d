/*
 * Recycles a background plane: once the main camera is a full plane length past it in z, the plane
 * jumps ahead of the rest of the row.
 */
using UnityEngine;

namespace BG
{
    public class BGScrolling : MonoBehaviour
    {
        public BGPlane bgPlane;

        private Transform mTarget;
        private float mLength;

        public Transform mTransform;

        void Awake()
        {
            mTransform = GetComponent<Transform>();
        }

        void Start()
        {
            mLength = bgPlane.Width;
            mTarget = Camera.main.transform;
        }

        void Update()
        {
            if (mTarget != null)
            {
                Scrolling();
            }
        }

        void Scrolling()
        {
            // With 3 planes of width 10, a plane at z 0 moves to z 30 when the camera reaches z
            // 10. Width is read in Start.
            if (mTarget.position.z - mTransform.position.z >= mLength)
            {
                mTransform.position = new Vector3(mTransform.position.x, mTransform.position.y,
                    mTransform.position.z +
                    mLength * Pools<BGPlane, BGScrollingController>.Instance.PlaneCount);
            }
        }
    }
}
