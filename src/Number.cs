/*
 * A pooled digit model. It restores its starting scale whenever it is re-enabled, lets its
 * renderer's material be swapped, and reports its world width as mWidth times its lossy x scale.
 */
using UnityEngine;

public class Number : PoolInstanceWithType
{
    public Renderer NumberRenderer;

    public Material DefaultMaterial;
    private Vector3 mOriginScale;
    public Transform mTransform;
    public float mWidth = 0.3f;

    private void Awake()
    {
        mTransform = GetComponent<Transform>();
        mOriginScale = mTransform.localScale;
    }

    private void OnEnable()
    {
        mTransform.localScale = mOriginScale;
    }

    public void ChangeNumberMaterial(Material material)
    {
        NumberRenderer.material = material;
    }

    public float Width
    {
        get { return mWidth * mTransform.lossyScale.x; }
    }
}
