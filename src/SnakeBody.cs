/*
 * Represents one pooled snake segment. On Awake it caches its z length, transform and rigidbody,
 * removes animation and skin-effect parts that quality settings ban, and builds a skin face from a
 * prefab chosen by SkinID. Each reuse from the pool goes through InitInstance, which resets head
 * state, scale, tag, layer, model pose, face and overlap objects and registers the body with
 * SnakeBodyManager; RecycleInstance, also run from OnDisable, unregisters it. PlayEatFoodAnim
 * queues eat-pulse delays, and Update plays them one at a time through a single reusable tween.
 * Collision checks and handling are passed to the owning Snake.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class SnakeBody : PoolInstanceWithType
{
    /// <summary>
    /// Selects the skin face prefab that GetSkinFaceManager loads; it is read only in Awake, so a
    /// later change does not swap an already built face.
    /// </summary>
    public int SkinID = 0;

    [HideInInspector]
    public Snake Snake;
    public SnakeBodyMoveController SnakeMoveController;
    public SnakeBodyAnimationController AnimationController;
    public SVBBodyEyesAnimationBaseController EyesAnimationController;
    public SausageFaceChange faceChangeController;

    /// <summary>
    /// Depth of the collider's world bounds along z, measured once in Awake and not updated
    /// afterwards.
    /// </summary>
    public float Length { get { return mLength; } }
    private float mLength;

    /// <summary>
    /// Setting true restarts the body animation from its beginning; setting false only stores the
    /// flag.
    /// </summary>
    public bool IsHead
    {
        get
        {
            return mIsHead;
        }
        set
        {
            mIsHead = value;
            if(value && AnimationController != null)
            {
                AnimationController.ResetToBegin();
            }
        }
    }

    /// <summary>
    /// Decided per segment by the owning Snake; Snake must be assigned before this is read.
    /// </summary>
    public bool CanCollided { get { return Snake.CanCollided(this); } }

    public void DealCollisionWithBlock(Block block)
    {
        // Blocks touched by segments the snake currently excludes are ignored entirely.
        if (!CanCollided) return;
        Snake.DealCollisionWithBlock(this, block);
    }

    /// <summary>
    /// Target scale of the eat pulse, computed from SnakeSetting when the tween is first built.
    /// </summary>
    private Vector3 eatAnimScale = Vector3.one;
    private Tweener mEatFoodTweener;

    private bool mNeedPlayAnim = false;
    private float mCurrentDelay = 0F;

    public Transform Model;
    [HideInInspector]
    public Transform mTransform;
    [HideInInspector]
    public Rigidbody mRigidbody;

    private void Awake()
    {
        // World-space bounds, so the value includes scale and rotation as they are at Awake.
        mLength = GetComponent<Collider>().bounds.size.z;

        mTransform = GetComponent<Transform>();
        mRigidbody = GetComponent<Rigidbody>();
        // Saved so InitInstance can undo any head scaling applied while the body was in use.
        mOriginScale = mTransform.localScale;

        // Once destroyed, Unity's null comparison treats these fields as null, so IsHead and the
        // face methods stop calling them.
        if (QualityManager.IsBannedEffect(EffectType.BodyAnimation))
        {
            if (AnimationController != null)
            {
                Destroy(AnimationController);
            }

            if (EyesAnimationController != null)
            {
                Destroy(EyesAnimationController);
            }
            
        }

        // Clearing hasSkinEffect also makes ShowSkinUIEffect return early from now on.
        if (QualityManager.IsBannedEffect(EffectType.SkinEffect))
        {
            CloseNormalSkinEffect();

            hasSkinEffect = false;
        }        

        if (faceChangeController != null)
        {
            faceChangeController.snakeBody = this;
        }

        if (AnimationController != null)
        {
            AnimationController.snakeBody = this;
        }

        // The skin face is built once per instance here, not again on each reuse from the pool.
        if (!QualityManager.IsBannedEffect(EffectType.BodyFaceChange))
        {
            GetSkinFaceManager();            
        }
    }

    /// <summary>
    /// Joined as GameController prefix + this + SkinID; for example, SkinID 3 loads prefix +
    /// "SnakeBody/SkinFace_3".
    /// </summary>
    private readonly string SkinFacePrefabName = "SnakeBody/SkinFace_";
    private void GetSkinFaceManager()
    {
        // The loaded prefab is kept in a per-instance field, so each body loads it once.
        if (SkinFacePrefab == null)
        {
            SkinFacePrefab = Resources.Load<SnakeBodySkinFace>(
                SingletonUnity<GameController>.Instance.PrefabPathPrefix + SkinFacePrefabName + SkinID.ToString());
        }

        // A skin without a face prefab keeps its existing faceChangeController and expedite list
        // unchanged.
        if (SkinFacePrefab == null) return;
        var skinFaceGO = Instantiate(SkinFacePrefab);
        skinFaceGO.mTransform.SetParent(SkinFaceRoot);
        skinFaceGO.mTransform.localPosition = Vector3.zero;
        skinFaceGO.mTransform.localRotation = Quaternion.identity;
        skinFaceGO.mTransform.localScale = Vector3.one;

        int needChangeShowListCount = 0;
        // Appends the face's expedite objects after the body's own so ShowExpedite and ShowNormal
        // switch both; e.g. 2 body entries and 3 face entries give a new array of 5 in that order.
        if (skinFaceGO.needChangeShowList.Length > 0)
        {
            ChangeExpediteShow[] needChangeShowListTemp = new ChangeExpediteShow[
                changeExpediteShowList.Length + skinFaceGO.needChangeShowList.Length];
            needChangeShowListCount = 0;
            for (int i = 0; i < changeExpediteShowList.Length; i++)
            {
                needChangeShowListTemp[needChangeShowListCount] = changeExpediteShowList[i];
                needChangeShowListCount++;
            }
            for (int i = 0; i < skinFaceGO.needChangeShowList.Length; i++)
            {
                needChangeShowListTemp[needChangeShowListCount] = skinFaceGO.needChangeShowList[i];
                needChangeShowListCount++;
            }
            changeExpediteShowList = needChangeShowListTemp;
        }

        //添加脚本
        faceChangeController = gameObject.AddComponent<SausageFaceChange>();
        // The new component replaces any controller linked earlier in Awake; the normal face comes
        // from this body, and the happy and shock faces come from the instantiated face.
        if (faceChangeController == null) return;
        faceChangeController.NormalFaceGO = NormalFaceGO;
        faceChangeController.HappyFaceGO = skinFaceGO.happyFace;
        faceChangeController.ShockFaceGO = skinFaceGO.shockFace;
        faceChangeController.snakeBody = this;
        // Init runs only after all three faces and the owner are assigned.
        faceChangeController.Init();
    }

    /// <summary>
    /// Seconds left before each queued eat pulse; entries are consumed front first, at most one per
    /// frame.
    /// </summary>
    private List<float> mAnimDelayList = new List<float>();

    public override void InitInstance()
    {
        base.InitInstance();        

        // The backing field is set directly so ResetToBegin is not called on a controller that may
        // already have been destroyed. A former head loses its head scale.
        mIsHead = false;
        mTransform.localScale = mOriginScale;

        gameObject.tag = "SnakeBody";
        gameObject.layer 
            = LayerMask.NameToLayer("SnakeBody");

        mNeedPlayAnim = false;

        // Removes eat-pulse scaling and any offset or turn left on the model.
        ResetModel();

        if (SingletonUnity<SnakeBodyManager>.Instance != null)
        {
            // Registration lets SnakeBodyManager.Clear destroy this body later.
            SingletonUnity<SnakeBodyManager>.Instance.Register(this);
        }

        ShowNormal();
        if (faceChangeController != null)
        {
            faceChangeController.ClearState();
        }

        // Overlap objects are forced on and the flag is set, so the next HideOverlapGOs call acts.
        mIsShowOverlapGO = true;
        for (int i = 0; i < overlapGOs.Length; i++)
        {
            overlapGOs[i].SetActive(true);
        }

        // Pulses queued during the previous use are dropped and a running pulse is paused, so a
        // reused body starts at the scale ResetModel set.
        mAnimDelayList.Clear();
        if (mEatFoodTweener != null)
        {
            mEatFoodTweener.Pause();
        }
    }

    private void ResetModel()
    {
        Model.localScale = Vector3.one;
        Model.localPosition = Vector3.zero;
        Model.forward = Vector3.forward;
    }

    /// <summary>
    /// Also called from OnDisable; SnakeBodyManager ignores UnRegister while it is clearing.
    /// </summary>
    public override void RecycleInstance()
    {
        mIsHead = false;

        gameObject.tag = "SnakeBody";
        gameObject.layer = LayerMask.NameToLayer("SnakeBody");

        if (SingletonUnity<SnakeBodyManager>.Instance != null)
        {
            SingletonUnity<SnakeBodyManager>.Instance.UnRegister(this);
        }
    }

    void OnDisable()
    {
        RecycleInstance();
    }

    private bool mIsShowOverlapGO = false;
    public GameObject[] overlapGOs;

    public GameObject[] skinNormalEffectGOs;
    public GameObject[] skinUIEffectGOs;

    public ChangeExpediteShow[] changeExpediteShowList;

    void Update()
    {
        // All delays count down together, but only the front entry can fire in a frame; e.g. two
        // entries of 0.1 s fire on two successive frames once both reach zero.
        if (mAnimDelayList.Count > 0)
        {
            for (int i = 0; i < mAnimDelayList.Count; i++)
            {
                mAnimDelayList[i] -= Time.deltaTime;
            }
            if (mAnimDelayList[0] <= 0F)
            {
                // Two yoyo loops scale to eatAnimScale and back, and Restart replays the pulse
                // from its start each time.
                mEatFoodTweener.SetLoops(2, LoopType.Yoyo);
                mEatFoodTweener.Restart();
                mAnimDelayList.RemoveAt(0);
            }
        }        
    }

    /// <summary>
    /// The tween is built lazily on the first call, paused and not auto-killed so it can be
    /// restarted; this call only queues the delay and Update plays it.
    /// </summary>
    public void PlayEatFoodAnim(float delay = 0F)
    {
         if(mEatFoodTweener == null)
        {
            eatAnimScale = Vector3.one * SingletonUnity<SnakeSetting>.Instance.SnakeEatFoodScale;
            mEatFoodTweener = Model.DOScale(eatAnimScale, SingletonUnity<SnakeSetting>.Instance.SnakeScaleTime);
            mEatFoodTweener.Pause();
            mEatFoodTweener.SetAutoKill(false);
        }
        mAnimDelayList.Add(delay);
    }

    public void StopEatFoodAnim()
    {
        // Cancels the earliest queued pulse, not one that is already playing.
        if(mAnimDelayList.Count > 0)
        {
            mAnimDelayList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Forwards to whichever face controllers exist; either one can be absent depending on quality
    /// bans and the skin.
    /// </summary>
    public void PlayShockFace() 
    {
        if (faceChangeController != null)
        {
            faceChangeController.PlayShockFace();
        }
        if (EyesAnimationController != null)
        {
            EyesAnimationController.PlayShockFace();
        }
    }
    public void PlayHappyFace() 
    {
        if (faceChangeController != null)
        {
            faceChangeController.PlayHappyFace();
        }
        if (EyesAnimationController != null)
        {
            EyesAnimationController.PlayHappyFace();
        }
    }

    public void CloseNormalSkinEffect()
    {
        // Only active objects are switched off; every array entry is expected to be assigned.
        for (int i = 0; i < skinNormalEffectGOs.Length; i++)
        {
            if (skinNormalEffectGOs[i].activeSelf)
            {
                skinNormalEffectGOs[i].SetActive(false);
            }
        }
    }

    public void ShowSkinUIEffect()
    {
        // Does nothing when skin effects are banned or the skin has no UI effects; otherwise swaps
        // the normal effects for the UI effects.
        if (!hasSkinEffect || skinUIEffectGOs.Length <= 0)
            return;

        CloseNormalSkinEffect();

        for (int i = 0; i < skinUIEffectGOs.Length; i++)
        {
            if (!skinUIEffectGOs[i].activeSelf)
            {
                skinUIEffectGOs[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Virtual so that skins without expedite visuals can override it.
    /// </summary>
    public virtual void ShowExpedite()
    {
        for (int i = 0; i < changeExpediteShowList.Length; i++)
        {
            changeExpediteShowList[i].ShowExpedite();
        }
    }

    public virtual void ShowNormal()
    {
        for (int i = 0; i < changeExpediteShowList.Length; i++)
        {
            changeExpediteShowList[i].ShowNormal();
        }
    }

    public void ShowOverlapGOs()
    {
        // mIsShowOverlapGO records the last applied state, so repeated calls do nothing.
        if (!mIsShowOverlapGO) 
        {
            for (int i = 0; i < overlapGOs.Length; i++)
            {
                overlapGOs[i].SetActive(true);
                mIsShowOverlapGO = true;
            }
        }
    }

    public void HideOverlapGOs()
    {
        if (mIsShowOverlapGO)
        {
            for (int i = 0; i < overlapGOs.Length; i++)
            {
                overlapGOs[i].SetActive(false);
                mIsShowOverlapGO = false;
            }
        }
    }

    private bool mIsHead = false;
    private Vector3 mOriginScale;
    public Transform SkinFaceRoot;
    public GameObject NormalFaceGO;
    private SnakeBodySkinFace SkinFacePrefab;
    private bool hasSkinEffect = true;
}
