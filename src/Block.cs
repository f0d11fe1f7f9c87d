/*
 * Runs a pooled numbered block that the snake's head wears down. Each frontal contact lowers Value
 * by one, or to zero when the snake is invincible, and every Value change rebuilds the digit
 * objects laid out on the block's face. Physics contacts flow through DealCollision into
 * DealCollisionWithSnakeBody. That method picks effects, sounds and vibration, then either
 * destroys the block and broadcasts OnBlockBreak, or broadcasts OnBlockCollided. Update drives a
 * two-phase squash animation on HitAnimationTS, polls on-screen state every few frames, and clears
 * the hit look when a short timer runs out. Awake reads quality switches, and OnEnable resets
 * per-use state for instances coming back from the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using Audio;
using DG.Tweening;


/// <summary>
/// Base for numbered blocks. Subclasses override the virtual hooks (effects, sounds, screen enter
/// and exit, value display), while collision handling and the Update loop stay here.
/// </summary>
public class Block : Spawnable {
    public Renderer NumberBGRender;

    /// <summary>
    /// Last result of the viewport test in Check. Each new result is compared with it, so
    /// EnterScreen and ExitScreen fire only when the state changes.
    /// </summary>
    protected bool mIsInScreen = false;

    /// <summary>
    /// Frames left until the next viewport test. Update counts it down and SelectNextCheckInterval
    /// reloads it.
    /// </summary>
    private int mCheckFrameInterval = 0;

    /// <summary>
    /// Bounds for that countdown. Integer Random.Range excludes the max, so with 5 and 10 the test
    /// runs every 5 to 9 frames.
    /// </summary>
    protected int mCheckFrameIntervalMin = 5;
    protected int mCheckFrameIntervalMax = 10;

    public bool unbreakable = false;

    public GameObject BodyCollidedFX; // 紫色的爆炸
    public Transform BodyCollidedTS;

    /// <summary>
    /// Pooled effect taken on the first body hit and parented under BodyCollidedTS.
    /// ResetCollidedState or OnDisable hands it back to its pool.
    /// </summary>
    private BlockCollidedFX collidedFX;

    /// <summary>
    /// Seconds the hit look lasts after the latest hit. Every hit restarts this timer, so
    /// continuous contact keeps the look on.
    /// </summary>
    private float mCollidedRemainingTime = 0.2f;

    public Renderer[] BlockColorRenderer;
    /// <summary>
    /// Set in OnEnable so that only the first Value assignment after enabling picks the color
    /// material. Later decrements keep the starting color.
    /// </summary>
    private bool isFirstSetValue;

    /// <summary>
    /// Alternative visuals. ChangeShowStageForce keeps only the chosen index active: 0 is the
    /// normal look and 1 the just-hit look.
    /// </summary>
    public GameObject[] ShowStageArr;

    /// <summary>
    /// Digit objects currently shown, ones digit first. Rebuilt on every Value change.
    /// </summary>
    private List<Number> numberList = new List<Number>();
    public Transform ValuePosTransform;

    /// <summary>
    /// Starting value set by the creators. PlayHitAnimation and UpdateShow measure damage against
    /// it.
    /// </summary>
    [HideInInspector]
    public int CurrentMaxValue = 0;

    /// <summary>
    /// One-second tween that scales HitAnimationTS back to one. It is kept alive and paused so that
    /// ResetCollidedState can restart it after each hit.
    /// </summary>
    public Tweener deflateTween;
    /// <summary>
    /// Endpoints of the hit squash. PlayHitAnimation fills them, and Update lerps from origin to
    /// the larger scale and back.
    /// </summary>
    private Vector3 scaleOriginVec = Vector3.one;
    private Vector3 scaleLargenVec = Vector3.one;

    private Vector3 currentScaleVec = Vector3.one;

    private bool mCollidedWithSnake = false;
    private float mCollidedInterval = 0;

    public BlockAnimationController blockAnimationController;

    [HideInInspector]
    public Transform mTransform;

    [HideInInspector]
    public Rigidbody mRigidbody;

    public Transform HitAnimationTS;
    private bool mIsPlayHitAnimation = false;
    private bool mIsPlayMoveAnimation = false;


    /// <summary>
    /// Passed through to CreateNumber for each digit. It is false unless a subclass changes it.
    /// </summary>
    protected bool isAwardBlock = false;


    #region 升级制
    /// <summary>
    /// Width of one digit, static and so shared by all blocks. It is read from the first digit ever
    /// created, and every later layout uses it.
    /// </summary>
    private static float mNumberWidth = 0;
    private static bool mIsSetNumberWidth = false;
    #endregion
    #region 特效开关
    /// <summary>
    /// Effect switches, each true unless QualityManager bans the matching effect type. They are
    /// read once in Awake per instance.
    /// </summary>
    private bool hasScaleAnim;

    protected bool hasCollidedFX;

    protected bool hasSausageModelFX;
    protected bool hasMachineModelFX;
    protected bool hasBlockFX;
    #endregion

    protected bool IsInScreen {
        get {
            return mIsInScreen;
        }
    }
    public bool CollidedWithSnake {
        get { return mCollidedWithSnake; }
    }

    /// <summary>
    /// AnimationSpeed的长度为血量，血量为当前小节的速度，所以只需要记录当前小节的速度即可
    /// </summary>
    [HideInInspector]
    public float AnimationSpeed;
    /// <summary>
    /// 当前阶段的索引
    /// </summary>
    private int mCurrentStageIndex = 0;

    private int ShowStageCount {
        get { return ShowStageArr.Length; } 
    }


    /// <summary>
    /// Backing field for Value. Writing it directly skips OnValueChange, so digits and color are
    /// not refreshed.
    /// </summary>
    [HideInInspector]
    public int mValue = 0;

    /// <summary>
    /// Every set, even to the same number, rebuilds the digit display through OnValueChange.
    /// </summary>
    public int Value {
        get { return mValue; }
        set {
            mValue = value;
            OnValueChange();
        }
    }
    /// <summary>
    /// Builds the deflate tween once per instance, before any null check on HitAnimationTS, so that
    /// transform must be assigned.
    /// </summary>
    protected virtual void Awake() {
        if (blockAnimationController != null) {
            blockAnimationController.block = this;
        }

        deflateTween = HitAnimationTS.DOScale(Vector3.one, 1.0f);
        deflateTween.SetAutoKill<Tweener>(false);
        deflateTween.Pause<Tweener>();

        mTransform = GetComponent<Transform>();
        mRigidbody = GetComponent<Rigidbody>();


        hasScaleAnim = true;
        if (QualityManager.IsBannedEffect(EffectType.BlockCollidedScaleAnim)) {
            hasScaleAnim = false;
        }
        hasCollidedFX = true;
        if (QualityManager.IsBannedEffect(EffectType.BlockCollidedEffect)) {
            hasCollidedFX = false;
        }
        hasSausageModelFX = true;
        if (QualityManager.IsBannedEffect(EffectType.SausageModel)) {
            hasSausageModelFX = false;
        }

        hasMachineModelFX = true;
        if (QualityManager.IsBannedEffect(EffectType.BlockModel)) {
            hasMachineModelFX = false;
        }
        hasBlockFX = true;
        if (QualityManager.IsBannedEffect(EffectType.BlockEffect)) {
            hasBlockFX = false;
        }
    }
    /// <summary>
    /// Resets per-use state for an instance taken from the pool: stage 0, collision timer, squash
    /// animation, the first-value color flag and the normal number background.
    /// </summary>
    protected override void OnEnable() {
        base.OnEnable();

        ChangeShowStageForce(0);

        AnimationSpeed = 0.1f; // 此参数仅用作临时暂存，其值会在设置方块的运动制定中被修改
        mCollidedWithSnake = false;
        mCollidedInterval = 0;
        collidedFX = null;
        mIsInScreen = false;
        deflateTween.Pause<Tweener>();
        isZooming = false;
        isZoomIn = false;

        HitAnimationTS.localScale = Vector3.one;

        BodyCollidedFX.SetActive(false);

        isFirstSetValue = true;

        ShowNormalState();
    }
    /// <summary>
    /// Hands back the collision effect unless it is already in its pool, so the same pooled effect
    /// is not destroyed twice.
    /// </summary>
    protected override void OnDisable() {
        base.OnDisable();

        if (collidedFX != null && !collidedFX.IsDestroyInPool) {
            collidedFX.Destroy();
        }
        collidedFX = null;
    }
    /// <summary>
    /// Picks the first viewport countdown before the first Update. Later countdowns are chosen in
    /// Update after each check.
    /// </summary>
    protected override void Start() {
        base.Start();
        SelectNextCheckInterval();
    }
    /// <summary>
    /// 方块受到物体碰撞效果（华丽华丽！）
    /// </summary>
    protected virtual void PlayHitAnimation(SnakeBody snakeBody) {
        if (!hasScaleAnim) {
            return;
        }

        // Stops any running deflate so it cannot overwrite the new squash scale.
        deflateTween.Pause<Tweener>();

        if (HitAnimationTS == null) {
            return;
        }

        float maxValue = CurrentMaxValue;
        float curValue = Value;
        // factor grows from 0 at full value to 0.2 at zero value. For example, CurrentMaxValue 10
        // and Value 5 give InverseLerp 0.5 and a factor of 0.1.
        float factor = Mathf.Lerp(0, 0.2f, Mathf.InverseLerp(maxValue, 0, curValue));

        float allinterval = snakeBody.Snake.GetBlockAnimationSpeed();

        // Half of the snake's block animation time goes to stretching, the other half to settling
        // back.
        float interval = allinterval / 2.0f;

        // With factor 0.1, the origin becomes (1.1, 1.3, 1.1) and the larger end (1.2, 1.4, 1.2).
        // Update lerps between these two, and scale returns to one only through deflateTween.
        float heightScaleMin = 1.0f + factor;
        float heightScaleLarge = 1.0f + 3 * factor;
        float widthScaleMin = 1.1f + 3 * factor;
        float widthScaleMax = 1.1f + factor;

        scaleOriginVec = new Vector3(heightScaleMin, heightScaleLarge, heightScaleMin);
        scaleLargenVec = new Vector3(widthScaleMax, widthScaleMin, widthScaleMax);

        // Arms the two-phase animation that Update drives.
        isZooming = true;
        isZoomIn = true;
        scaleInterval = interval;
        scaleIntervalTimer = 0;
    }

    /// <summary>
    /// Squash state: seconds per phase, elapsed time in the current phase, whether the first phase
    /// (origin to larger) is running, and whether any phase is running.
    /// </summary>
    private float scaleInterval = 0;
    private float scaleIntervalTimer = 0;
    private bool isZoomIn = false;
    private bool isZooming = false;
    protected override void Update() {
        base.Update();

        #region 放缩效果
        // Each phase maps elapsed/interval through BlockManager.scaleCurve. When the timer passes
        // the interval, progress is clamped at 1, the first phase hands over to the return phase,
        // and the return phase ends the animation.
        if (isZooming && HitAnimationTS != null) {
            bool reachEnd = false;
            scaleIntervalTimer += Time.deltaTime;
            float progress = 0;
            // With a zero interval progress stays 0, so each phase lasts one frame and shows its
            // starting scale, which leaves the larger scale in place at the end.
            if (scaleInterval != 0) {
                progress = Mathf.Clamp01(scaleIntervalTimer / scaleInterval);

                if (SingletonUnity<BlockManager>.Instance != null) {
                    progress = SingletonUnity<BlockManager>.Instance.scaleCurve.Evaluate(progress);
                }
            }

            if (scaleIntervalTimer > scaleInterval) {
                scaleIntervalTimer = 0;
                reachEnd = true;
            }
            if (isZoomIn) {
                if (reachEnd) { isZoomIn = false; }
                currentScaleVec = Vector3.Lerp(scaleOriginVec, scaleLargenVec, progress);
            } else {
                if (reachEnd) { isZooming = false; }
                currentScaleVec = Vector3.Lerp(scaleLargenVec, scaleOriginVec, progress);
            }

            HitAnimationTS.localScale = currentScaleVec;
        }
        #endregion

        // The viewport test is staggered: each block waits a random 5 to 9 frames between checks,
        // so blocks do not all test on the same frame.
        mCheckFrameInterval--;

        if (mCheckFrameInterval <= 0) {

            bool isInScreen = Check();

            // Fires only on transitions. Because mIsInScreen starts false, a block enabled on
            // screen gets EnterScreen at its first check.
            if (isInScreen && !mIsInScreen) {
                EnterScreen();
            }
            if (!isInScreen && mIsInScreen) {
                ExitScreen();
            }
            mIsInScreen = isInScreen;

            SelectNextCheckInterval();
        }

        // Ends the hit look once mCollidedRemainingTime passes with no new hit. Each hit reloads
        // the timer in PlayCollidedWithSnakeBodyFX.
        if (mCollidedWithSnake) {
            mCollidedInterval -= Time.deltaTime;
            if (mCollidedInterval <= 0) {
                mCollidedWithSnake = false;
                ResetCollidedState();
            }

        }
    }

    /// <summary>
    /// Hook for subclasses; empty here.
    /// </summary>
    protected virtual void EnterScreen() {

    }

    protected virtual void ExitScreen() {

    }

    /// <summary>
    /// Clears the hit look: hides the body effect, hands back the pooled effect, restarts the
    /// deflate tween toward scale one, and shows stage 0 again.
    /// </summary>
    protected virtual void ResetCollidedState() {
        BodyCollidedFX.SetActive(false);
        /*
         * 因为紫色的爆炸（BodyCollidedFX）和红绿蓝的爆炸（collidedFX）的部位较近，
         * 且颜色接近，导致爆炸闪烁时不易被人眼观察
         */
        if (collidedFX != null && !collidedFX.IsDestroyInPool) {
            collidedFX.Destroy();
        }
        collidedFX = null;
        deflateTween.Restart(true);

        ChangeShowStageForce(0);
    }

    /// <summary>
    /// Uses the block's own position and world forward in place of real contact data.
    /// </summary>
    private void DealCollisionWithSnakeBody(SnakeBody snakeBody) {
        DealCollisionWithSnakeBody(snakeBody, transform.position, Vector3.forward);
    }
    /// <summary>
    /// Applies one hit. An invincible snake empties the block at once; otherwise Value drops by
    /// one. Sounds and the squash run after the change, so they see the new value. At zero the
    /// block broadcasts OnBlockBreak and calls Destroy; otherwise it broadcasts OnBlockCollided
    /// with the snake's animation time.
    /// </summary>
    private void DealCollisionWithSnakeBody(SnakeBody snakeBody, Vector3 contactPoint, Vector3 contactNormal) {
        /*
         * 增加视觉反馈
         */
        ChangeCollidedStage();
        int ranVal = Random.Range(0, 2);
        if (snakeBody.Snake.Invincible) {
            // Blocks holding 25 or more get a stronger vibration when smashed.
            if (Value >= 25) {
                SingletonUnity<VibrateController>.Instance.MiddleVibrate();
            } else {
                SingletonUnity<VibrateController>.Instance.LightVibrate();
            }

            // The effect level comes from the value before it is zeroed.
            PlayDestroyFX(Value);
            Value = 0;
        } else {
            PlayCollidedWithSnakeBodyFX(snakeBody, contactPoint, contactNormal);
            // After this decrement PlayDestroyFX receives 0 or less, so it plays the level -1 kill
            // effect.
            Value--;
            if (Value <= 0) {
                SingletonUnity<VibrateController>.Instance.LightVibrate();
                PlayDestroyFX(Value);
            }
        }
        PlayCollisionEffect(snakeBody);
        PlayHitAnimation(snakeBody);

        /*
         * 判断是否摧毁（Destroy）
         */
        if (mValue <= 0) {
            OnBlockKilledBySnake(snakeBody);
            Messenger.Broadcast<Block>(MsgType.OnBlockBreak, this);
            Destroy();
        } else {
            /*
             * 处理碰撞之后的效果
             */
            float animationInterval = snakeBody.Snake.GetBlockAnimationSpeed();
            Messenger.Broadcast<Block, float>(MsgType.OnBlockCollided, this, animationInterval);
        }
    }

    /// <summary>
    /// 用于表示方块被蛇身碰撞的特效
    /// </summary>
    protected virtual void PlayCollidedWithSnakeBodyFX(SnakeBody snakeBody, Vector3 contactPoint, Vector3 contactNormal) {
        // The timer is armed even when effects are banned, so ResetCollidedState still runs later
        // and restores stage 0.
        mCollidedWithSnake = true;
        mCollidedInterval = mCollidedRemainingTime;

        if (!hasCollidedFX) {
            return;
        }
        BodyCollidedFX.SetActive(true);
        // Points the purple effect along the contact normal.
        BodyCollidedFX.transform.forward = contactNormal;

        // The pooled effect is taken once per hit period. Repeated hits reuse it until
        // ResetCollidedState hands it back.
        if (collidedFX == null) {
            collidedFX = Pool<BlockCollidedFX, BlockCollidedFXCreator>.Instance.CreateBlockCollidedFX();
            collidedFX.transform.SetParent(BodyCollidedTS, false);
            collidedFX.transform.localPosition = Vector3.zero;
        }

        // Only x follows the contact point, so the effect slides across the face while keeping its
        // height and depth.
        Vector3 pos = BodyCollidedFX.transform.position;
        pos.x = contactPoint.x;
        BodyCollidedFX.transform.position = pos;
    }

    /// <summary>
    /// 播放碰撞音效
    /// </summary>
    protected virtual void PlayCollisionEffect(SnakeBody snakeBody) {
        if (snakeBody.Snake.Invincible) {
            SingletonUnity<AudioManager>.Instance.PlaySoundEffect(SoundType.BlockBroken, 1.0f);
        } else {
            if (Value <= 0) {
                SingletonUnity<AudioManager>.Instance.PlaySoundEffect(SoundType.BlockBroken, 1.0f);
            } else {
                // The bump sound rises with the snake's running hit count through (count + 1) / 2.
                // Counts 0 to 2 give V1, 3 to 4 give V2, 5 to 6 give V3, 7 to 8 give V4, and 9 or
                // more give V5.
                int checkCount = (snakeBody.Snake.CurrentCollidedCount + 1) / 2;
                switch (checkCount) {
                    case 0:
                    case 1:
                        SingletonUnity<AudioManager>.Instance.PlaySoundEffect(SoundType.Bump_V1);
                        break;
                    case 2:
                        SingletonUnity<AudioManager>.Instance.PlaySoundEffect(SoundType.Bump_V2);
                        break;
                    case 3:
                        SingletonUnity<AudioManager>.Instance.PlaySoundEffect(SoundType.Bump_V3);
                        break;
                    case 4:
                        SingletonUnity<AudioManager>.Instance.PlaySoundEffect(SoundType.Bump_V4);
                        break;
                    case 5:
                        SingletonUnity<AudioManager>.Instance.PlaySoundEffect(SoundType.Bump_V5);
                        break;
                    default:
                        SingletonUnity<AudioManager>.Instance.PlaySoundEffect(SoundType.Bump_V5);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Called before the OnBlockBreak broadcast when a snake empties the block; empty here.
    /// </summary>
    protected virtual void OnBlockKilledBySnake(SnakeBody snakeBody) { }

    /// <summary>
    /// Both first contact and ongoing contact count, so a head pressing on the block keeps hitting
    /// it on each physics step while CanCollided allows.
    /// </summary>
    private void OnCollisionEnter(Collision collision) {
        DealCollision(collision);
    }

    private void OnCollisionStay(Collision collision) {
        DealCollision(collision);
    }

    private void DealCollision(Collision collision) {
        // Only the first contact point is used.
        ContactPoint cp = collision.contacts[0];
        Vector3 forward = collision.contacts[0].normal;
        // Counts as a hit only when the normal points mostly along +Z (z > 0 and |z| > |x|). For
        // example, (0.3, 0, 0.9) counts but (0.9, 0, 0.3) does not.
        if (forward.z > 0 && Mathf.Abs(forward.x) < Mathf.Abs(forward.z)) {
            SnakeBody body = null;
            // The hit is credited to the main snake's head, whatever collider actually touched the
            // block.
            if (Pool<Snake, SnakeManager>.Instance.HasMainSnake) {
                body = Pool<Snake, SnakeManager>.Instance.MainSnake.Head;
            }
            if (body != null && body.CanCollided) {
                // The snake side is told first, then the block takes its damage.
                body.DealCollisionWithBlock(this);
                DealCollisionWithSnakeBody(body, cp.point, cp.normal);
            }
        }
    }

    /// <summary>
    /// Effect level is (value - 1) / 5: values 1 to 5 give 0, values 6 to 10 give 1, and 0 or less
    /// passes -1.
    /// </summary>
    protected virtual void PlayDestroyFX(int value) {
        if (!QualityManager.IsBannedEffect(EffectType.BlockDestroyEffect)) {
            if (value <= 0) {
                SingletonUnity<FXManager>.Instance.PlayFX(FXType.KillBlock, transform.position, -1);
            } else {
                SingletonUnity<FXManager>.Instance.PlayFX(FXType.KillBlock, transform.position, (value - 1) / 5);
            }
        }
    }

    /// <summary>
    /// Shows stage 1 while hit. ResetCollidedState switches back to 0.
    /// </summary>
    protected virtual void ChangeCollidedStage()
    {
        ChangeShowStageForce(1);
    }

    protected virtual void OnValueChange() {
        UpdateValueShow();
        UpdateBlockShow();
    }

    protected virtual void UpdateValueShow() {
        UpdateValueMode();
    }

    protected virtual void UpdateBlockShow() {
        if (isFirstSetValue) {
            UpdateBlockColor();
            isFirstSetValue = false;
        }
    }

    /// <summary>
    /// Uses Value directly as the material level. GetLevelMaterial clamps it, so values above
    /// GradualLevel share the last material.
    /// </summary>
    protected virtual void UpdateBlockColor() {
        for (int i = 0; i < BlockColorRenderer.Length; i++) {
            BlockColorRenderer[i].sharedMaterial = SingletonUnity<BlockManager>.Instance.GetLevelMaterial(Value);
        }
    }

    private void UpdateValueMode() {
        /*
         * 显示数值，即在方块表面上逐位生成数字
         */
        for (int i = 0; i < numberList.Count; i++) {
            // Returns the old digits to their pool before new ones are built.
            numberList[i].Destroy();
        }
        numberList.Clear();

        int remain = Value;
        // Peels digits starting from the ones place: 305 yields 5, 0, 3. A Value of zero or less
        // yields no digits, so an empty block shows nothing.
        for (; remain > 0; remain /= 10) {
            int digit = remain % 10;
            Number number = Pools<Number, NumberCreator>.Instance.CreateNumber(digit, isAwardBlock);
            if (ValuePosTransform != null) {
                number.transform.SetParent(ValuePosTransform, false);
            } else {
                number.transform.SetParent(transform, false);
            }
            numberList.Add(number);
        }

        // The digit width is cached once, across all blocks, from the first digit created.
        if (!mIsSetNumberWidth && numberList.Count > 0) {
            mIsSetNumberWidth = true;
            mNumberWidth = numberList[0].Width;
        }

        int count = numberList.Count;
        Vector3 pos = (ValuePosTransform != null ? ValuePosTransform : transform).position;
        float step = mNumberWidth + SingletonUnity<NumberManager>.Instance.NumberInterval;
        // Centers the digits on the anchor, with the ones digit at the highest x. With 3 digits
        // and step s, startX is x + s, so the digits sit at x + s, x and x - s.
        float startX = pos.x + (count - 1) * step * 0.5f;
        for (int i = 0; i < count; i++) {
            pos.x = startX - i * step;
            numberList[i].transform.position = pos;
        }
    }

    /// <summary>
    /// Height scales linearly from BlockScaleRange.min to max as Value goes from 0 to
    /// BlockValue.max; half the max value gives the midpoint.
    /// </summary>
    private void UpdateScale() {
        SpawnSetting setting = SingletonUnity<SpawnSetting>.Instance;
        float scaleY = setting.BlockScaleRange.min + (setting.BlockScaleRange.max - setting.BlockScaleRange.min) * ((float)mValue / (float)setting.BlockValue.max);
        transform.localScale = new Vector3(transform.localScale.x, scaleY, transform.localScale.z);
    }

    /// <summary>
    /// Splits damage (CurrentMaxValue - Value) into ShowStageCount equal bands. With max 10 and 4
    /// stages each band is 2.5, so 6 damage gives stage 2; the result is clamped to the last stage.
    /// </summary>
    private void UpdateShow() {
        if (ShowStageCount <= 0) {
            return;
        }
        int blood = CurrentMaxValue - Value;
        float stage = (float)CurrentMaxValue / ShowStageCount;
        
        int index = Mathf.FloorToInt(stage == 0 ? 0 : blood / stage);
        ChangeShowStage(Mathf.Clamp(index, 0, ShowStageCount - 1));
    }

    /// <summary>
    /// Skips the SetActive loop when the index is unchanged.
    /// </summary>
    private void ChangeShowStage(int index) {
        if (index != mCurrentStageIndex) {
            ChangeShowStageForce(index);
        }
    }

    /// <summary>
    /// Activates only the given index. mCurrentStageIndex is updated only when the index is within
    /// the array.
    /// </summary>
    private void ChangeShowStageForce(int index) {
        for (int i = 0; i < ShowStageCount; i++) {
            if (index == i) {
                ShowStageArr[i].SetActive(true);
                mCurrentStageIndex = i;
            } else {
                ShowStageArr[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 带FX的摧毁方法，现仅用于wave方块，即让其机制方块时带上特效
    /// </summary>
    public override void DestroyWithFX() {
        // The destroy effect plays only when the block is on screen; the block is destroyed either
        // way.
        if (SingletonUnity<HelpMethod>.Instance.CheckInScreen(mTransform.position)) {
            PlayDestroyFX(Value);
        }
        Destroy();
    }

    /// <summary>
    /// On screen means the block's center lies strictly inside the 0 to 1 viewport rectangle on x
    /// and y.
    /// </summary>
    private bool Check() {
        if (mainCamera == null) {
            // Camera.main is looked up lazily and kept in mainCamera.
            mainCamera = Camera.main;
        }

        Vector3 pos = mainCamera.WorldToViewportPoint(transform.position);
        if (pos.x > 0.0f && pos.x < 1.0f && pos.y > 0.0f && pos.y < 1.0f) {
            return true;
        }

        return false;
    }

    private void SelectNextCheckInterval() {
        mCheckFrameInterval = Random.Range(mCheckFrameIntervalMin, mCheckFrameIntervalMax);
    }

    /// <summary>
    /// ShowNormalState and ShowHintState swap the number background's shared material. Both do
    /// nothing when no BlockManager exists.
    /// </summary>
    public void ShowNormalState() {

        if (SingletonUnity<BlockManager>.Instance == null) {
            return;
        }
        NumberBGRender.sharedMaterial = SingletonUnity<BlockManager>.Instance.numberNormalBG;
    }

    public void ShowHintState() {

        if (SingletonUnity<BlockManager>.Instance == null) {
            return;
        }
        NumberBGRender.sharedMaterial = SingletonUnity<BlockManager>.Instance.numberHintBG;
    }
}
