/*
 * A food pickup whose numeric Value is drawn as a row of pooled digit models centred on
 * ValuePosTransform. Awake destroys the animation components that QualityManager bans, turns off
 * banned effects, and links the remaining controllers back to this food. Registration with
 * SpawnableManager happens in InitInstance and RecycleInstance, and the OnEnable and OnDisable
 * overrides are left empty. When a trigger enters, the main snake's head eats the value if it is
 * still live, an optional hit effect follows that snake, and DestroyPoolInstance is called.
 */
using System.Collections.Generic;
using Audio;
using DG.Tweening;
using UnityEngine;

public class Food : Spawnable
{
    public FoodSVBAnimationController floatAnimationController;

    public SVBFoodAnimationController AnimationController;

    public SVBFoodEyesAnimationBaseController FoodEyeAnimtionController;

    public Transform HitFXTransform;

    private List<Number> mNumberList = new List<Number>();
    private int mValue;

    public Transform ValuePosTransform;

    private bool HasFX = true;

    public int Value
    {
        get { return mValue; }
        set
        {
            mValue = value;
            OnUpdateValue();
        }
    }

    /// <summary>
    /// Shared by every food: the width of one digit, measured once from the first digit ever built
    /// and reused for all later layouts.
    /// </summary>
    private static float mNumberWidth = 0;
    private static bool mIsSetNumberWidth = false;

    public GameObject[] skinEffectGOs;

    private void Awake()
    {
        if (QualityManager.IsBannedEffect(EffectType.FoodFloatAnim))
        {
            Destroy(floatAnimationController);
        }

        if (QualityManager.IsBannedEffect(EffectType.FoodAnimation))
        {
            Destroy(AnimationController);
            Destroy(FoodEyeAnimtionController);
        }

        HasFX = true;
        if (QualityManager.IsBannedEffect(EffectType.EatFoodEffect))
        {
            HasFX = false;
        }

        if (QualityManager.IsBannedEffect(EffectType.SkinEffect))
        {
            CloseSkinEffect();
        }

        if (floatAnimationController != null)
        {
            floatAnimationController.food = this;
        }

        if (AnimationController != null)
        {
            AnimationController.food = this;
        }

        if (FoodEyeAnimtionController != null)
        {
            FoodEyeAnimtionController.food = this;
        }
    }

    /// <summary>
    /// Empty so that enabling does not register the food a second time through the Spawnable base.
    /// </summary>
    protected override void OnEnable()
    {
    }

    protected override void OnDisable()
    {
    }

    public override void InitInstance()
    {
        base.InitInstance();
        if (SingletonUnity<SpawnableManager>.Instance != null)
        {
            SingletonUnity<SpawnableManager>.Instance.Register(this);
        }
    }

    public override void RecycleInstance()
    {
        base.RecycleInstance();
        if (SingletonUnity<SpawnableManager>.Instance != null)
        {
            SingletonUnity<SpawnableManager>.Instance.UnRegister(this);
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        // Whatever collider enters, the value goes to the main snake's head, not to the colliding
        // object itself.
        SnakeBody head = null;
        if (Pool<Snake, SnakeManager>.Instance.HasMainSnake)
        {
            head = Pool<Snake, SnakeManager>.Instance.MainSnake.Head;
        }
        // With no main snake, or with a head already back in its pool, the food stays in place.
        if (head == null || head.IsDestroyInPool)
        {
            return;
        }
        head.Snake.EatFood(Value);
        if (HasFX)
        {
            Pool<HitFoodFX, HitFoodFXCreator>.Instance.CreateHitFoodFXFollowSnake(head.Snake);
        }

        DestroyPoolInstance();
    }

    private void OnUpdateValue()
    {
        UpdateValueModel();
    }

    private void CloseSkinEffect()
    {
        for (int i = 0; i < skinEffectGOs.Length; i++)
        {
            skinEffectGOs[i].SetActive(false);
        }
    }

    private void UpdateValueModel()
    {
        // Digits from the previous value are destroyed first, so setting Value again never stacks
        // models.
        for (int i = 0; i < mNumberList.Count; i++)
        {
            mNumberList[i].Destroy();
        }
        mNumberList.Clear();

        // Digits come out least significant first, so 305 gives 5, 0, 3. A value of zero or less
        // produces no digits, and nothing is shown.
        for (int num = mValue; num > 0; num /= 10)
        {
            Number number = Pools<Number, NumberCreator>.Instance.CreateFoodNumber(num % 10);
            // Passing false keeps the digit's local transform; its world position is set in the
            // layout loop below.
            number.mTransform.SetParent(ValuePosTransform, false);
            mNumberList.Add(number);
        }

        // The digit is measured after parenting, so its lossy scale includes the scale of
        // ValuePosTransform.
        if (!mIsSetNumberWidth && mNumberList.Count > 0)
        {
            mNumberWidth = mNumberList[0].Width;
            mIsSetNumberWidth = true;
        }

        int count = mNumberList.Count;
        float w = mNumberWidth + SingletonUnity<NumberManager>.Instance.NumberInterval;
        Vector3 v = ValuePosTransform.position;
        // startX is the rightmost slot, which holds the ones digit, and each later digit steps
        // left by w. With 3 digits and w = 0.4, the digits sit at x+0.4, x and x-0.4, centred on
        // the anchor.
        float startX = v.x + (count - 1) * w * 0.5f;
        for (int i = 0; i < count; i++)
        {
            v.x = startX - i * w;
            mNumberList[i].mTransform.position = v;
        }
    }
}
