/*
 * Shows a snake's length as pooled 3D digit objects that follow the snake head. Update moves the
 * holder to the snake position without letting it go backward along z, then tilts the label near
 * the right edge. OnSnakeLength rebuilds the digits, and LengthNumberAnimation plays a short scale
 * pop on the number and its background using sequences built once and then restarted.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
public class SnakeLengthInfo : MonoBehaviour
{
    private List<Number> mNumberList = new List<Number>();
    [HideInInspector]
    public Snake Snake;

    public Transform ValuePosTransform;
    private Vector3 valueOriginPos;
    public Transform LengthInfo;
    public Transform KeepValueForward;

    /// <summary>
    /// Static, so all instances share one digit width, taken from the first digit ever created.
    /// </summary>
    static bool mIsSetNumberWidth = false;
    static float mNumberWidth = 0F;

    private Sequence numberScaleSeq;
    private Sequence numberBGScaleSeq;

    private Vector3 OriginNumberTSScale;
    private Vector3 OriginNumberBGTSScale;

    public Transform NumberTS;
    public Transform NumberBGTS;


    public Transform mTransform;

    void Awake()
    {
        mTransform = GetComponent<Transform>();
        OriginNumberTSScale = NumberTS.localScale;
        OriginNumberBGTSScale = NumberBGTS.localScale;
    }

    private bool mInfoInRight = true;

    private int mCurrentLength = 0;

    void Start()
    {
        mInfoInRight = true;
        UpdateValueInfoPos();
    }

    void OnEnable()
    {
        // A reused label starts facing forward, placed at its anchor and at its original scale.
        LengthInfo.forward = Vector3.forward;
        ValuePosTransform.position = KeepValueForward.position;

        NumberTS.localScale = OriginNumberTSScale;

        NumberBGTS.localScale = OriginNumberBGTSScale;
    }

    void Update()
    {
        if (Snake != null && Snake.HasHead)
        {
            Vector3 pos = Snake.Position;

            // The holder never moves back along z and keeps its furthest forward position.
            if (pos.z < mTransform.position.z)
            {
                pos.z = mTransform.position.z;
            }

            mTransform.position = pos;
        }

        UpdateValueInfoPos();
    }

    public void OnSnakeLength(int length)
    {
        mCurrentLength = length;
        UpdateValueModel(length);
    }

    private void UpdateValueText(int length)
    {
    }

    private void UpdateValueInfoPos()
    {
        float transformX = mTransform.position.x;
        // The label is rotated only between x 1.5 and 2.1; outside that range it keeps its last
        // direction.
        if (transformX > 1.5f && transformX <= 2.1f)
        {

            float baseRadian = VectorToRadian(Vector3.forward);
            float tSize = 0.44f;
            float bSize = 0.31f;
            float diagonal = Mathf.Sqrt(tSize * tSize + bSize * bSize);
            Vector3 vec = new Vector3(tSize, 0, bSize);


            // c is the distance to x = 2 (nothing changes while c exceeds tSize, i.e. x below
            // 1.56); d makes (c, d) as long as (tSize, bSize), and the angle between them is added
            // to forward; e.g. x = 2 gives about 90° + 54.8°.
            float c = 2 - transformX;
            if (c > tSize)
            {
                return;
            }
            float d = Mathf.Sqrt(diagonal * diagonal - c * c);
            Vector3 vec2 = new Vector3(c, 0, d);
            float deltaRadian = VectorToRadian(vec2) - VectorToRadian(vec);
            Vector3 tagVec = RadianToVector(baseRadian + deltaRadian);
            LengthInfo.forward = tagVec;
            ValuePosTransform.position = KeepValueForward.position;
        }
    }

    private void UpdateValueModel(int length)
    {
        Transform vtf = null;
        vtf = ValuePosTransform;

        for (int i = 0; i < mNumberList.Count; i++)
        {
            mNumberList[i].Destroy();
        }
        mNumberList.Clear();
        System.Action<int> createNumber = (num) =>
        {
            Number number = Pools<Number, NumberCreator>.Instance.CreateFoodNumber(num % 10);
            number.mTransform.SetParent(vtf, false);
            mNumberList.Add(number);
        };

        // Digits are made least significant first, so index 0 is the ones digit; e.g. 305 creates
        // 5, 0, 3, and 0 still gets one digit.
        int copyOfLength = length;
        if (copyOfLength == 0)
        {
            createNumber(0);
        }
        while (copyOfLength > 0)
        {
            createNumber(copyOfLength % 10);
            copyOfLength = copyOfLength / 10;
        }

        if (!mIsSetNumberWidth && mNumberList.Count > 0)
        {
            mNumberWidth = mNumberList[0].Width;
            mIsSetNumberWidth = true;
        }

        int childCount = mNumberList.Count;
        Vector3 tempPos = vtf.position;
        // Index 0 is placed rightmost and the row is centred on ValuePosTransform; e.g. 3 digits
        // of width 0.4 start 0.4 right of centre and step 0.4 left.
        float rightPosX = tempPos.x + (childCount - 1) * mNumberWidth * 0.5F;
        for (int i = 0; i < childCount; i++)
        {
            tempPos.x = rightPosX - i * mNumberWidth;
            mNumberList[i].mTransform.position = tempPos;
        }

    }

    void OnDestory()
    {

    }

    void LengthNumberBGAnimaation(int foodValue)
    {

    }
    public void LengthNumberAnimation(int foodValue)
    {
        if (NumberTS != null)
        {
            // Built once, not auto-killed and running on independent time so it can be restarted
            // and ignores timeScale; x and z grow to 1.5 times and return, 0.1 s each, with y
            // kept.
            if (numberScaleSeq == null)
            {
                var originScale = OriginNumberTSScale;
                var modifyScale1 = originScale * 1.5f;
                var modifyScale2 = originScale * 1f;

                modifyScale1.y = originScale.y;
                modifyScale2.y = originScale.y;

                numberScaleSeq = DOTween.Sequence()
                    .Append(
                        NumberTS.DOScale(modifyScale1, 0.1F)).
                        Append(NumberTS.DOScale(modifyScale2, 0.1F));               

                numberScaleSeq.SetAutoKill(false);
                numberScaleSeq.SetUpdate(true);
            }

            numberScaleSeq.Restart();
        }

        if (NumberBGTS != null)
        {
            if (numberBGScaleSeq == null)
            {
                var originScale = OriginNumberBGTSScale;
                var modifyScale1 = originScale * 1.5f;
                var modifyScale2 = originScale * 1f;

                // The background keeps z instead, so its pop scales x and y.
                modifyScale1.z = originScale.z;
                modifyScale2.z = originScale.z;

                numberBGScaleSeq = DOTween.Sequence()
                    .Append(
                        NumberBGTS.DOScale(modifyScale1, 0.1F)).
                        Append(NumberBGTS.DOScale(modifyScale2, 0.1F)); ;
                numberBGScaleSeq.SetAutoKill(false);
                numberBGScaleSeq.SetUpdate(true);
            }

            numberBGScaleSeq.Restart();
        }
    }

    /// <summary>
    /// Angle in the x–z plane, measured from +x toward +z; RadianToVector turns an angle back into
    /// a unit vector.
    /// </summary>
    float VectorToRadian(Vector3 vec)
    {
        float dx = vec.x;
        float dy = vec.z;
        return Mathf.Atan2(dy, dx); ;
    }
    Vector3 RadianToVector(float radian)
    {
        Vector3 vector = Vector3.zero;
        vector.x = Mathf.Cos(radian);
        vector.z = Mathf.Sin(radian);

        return vector;
    }
}
