/*
 * Holds the parts of a skin face prefab that SnakeBody uses: happy and shock faces, objects
 * switched with the expedite state, and particle objects, which Awake turns off when skin effects
 * are banned.
 */
using UnityEngine;


public class SnakeBodySkinFace : MonoBehaviour
{
    public GameObject happyFace;
    public GameObject shockFace;

    public ChangeExpediteShow[] needChangeShowList;

    public GameObject[] skinPSGO;
    private Transform _transform;
    public Transform mTransform
    {
        get
        {
            if (_transform == null)
            {
                _transform = transform;
            }
            return _transform;
        }
    }
    void Awake()
    {
        if (QualityManager.IsBannedEffect(EffectType.SkinEffect))
        {
            for (int i = 0; i < skinPSGO.Length; i++)
            {
                skinPSGO[i].SetActive(false);
            }
        }
    }
}
