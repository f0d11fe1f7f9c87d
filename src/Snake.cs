/*
 * Keeps a snake as a chain of pooled SnakeBody pieces: the first piece is the head, and it moves
 * by itself, while the rest follow a trail of head positions kept in mPath. On each LateUpdate the
 * trail is extended and every following body is placed along it at fixed spacing, then the trail
 * is cut just past the last body. Block hits from the head go through DealCollisionWithBlock,
 * which scores, removes the head, promotes the next body to head and realigns the trail, or calls
 * PlayerDeath when the length reaches zero. Forward speed comes from one of three modes, scaled up
 * by expedite and raised while in collision cooldown. Expedite and the remaining-power phase that
 * follows it make the snake invincible and are counted down in Update.
 */
using UnityEngine;
using System.Collections.Generic;
using Audio;

public class Snake : PoolInstance
{
    /// <summary>
    /// Switched off in InitBody, Destroy and PlayerDeath, and switched back on in OnLoadGame and
    /// ContinueGame.
    /// </summary>
    public GameObject[] DisableOnSnakeDeathGOs;
    public bool IsMainSnake;
    private PlayerInput mPlayerInput;
    public PlayerInput PlayerInput
    {
        get { return mPlayerInput; }
        set { mPlayerInput = value; }
    }
    /// <summary>
    /// Gets this snake assigned in OnEnable and is told each length change by SnakeLengthChange.
    /// </summary>
    public SnakeLengthInfo SnakeLengthInfo;
    
    /// <summary>
    /// Logical length. CreateBody raises it even when no body object is made past SnakeMaxLength,
    /// so it can be larger than mSnakeBodyList.Count.
    /// </summary>
    private int mSnakeLength;
    public int SnakeLength {
        get { return mSnakeLength; }
    }

    /// <summary>
    ///  当前该蛇前进的距离
    /// </summary>
    public float Distance {
        // Recomputed only while a live head exists, as head z minus the z recorded at load or
        // init; e.g. start z 2 and head z 12.5 give 10.5. Without a head the last value is
        // returned.
        get {
            if(HasHead) {
                mCurrentDistance = Position.z - mStartPosZ;
            }
            return mCurrentDistance;
        }
    }
    /// <summary>
    /// 当前该蛇的分数
    /// </summary>
    public int Score {
        get { return mScore; }
        set { mScore = value; }
    }

    /// <summary>
    /// 增加个性化的一些说话语言
    /// </summary>
    public SnakeFXController SnakeFXController;

    /// <summary>
    /// Set to mSnakeBodyList[0] by SetSnakeHead; it is null inside DealCollisionWithBlock between
    /// removing the old head and promoting the new one.
    /// </summary>
    private SnakeBody mHead;

    /// <summary>
    /// SmoothDampAngle velocity in degrees per second. It is reset to 0 on init, continue and
    /// destroy so a new run starts with no turn speed.
    /// </summary>
    private float mCurrentHeadAngleVelocity;

    private float mStartPosZ;
    private float mCurrentDistance;
    private int mScore;

    ////////// 用一个参数对分数进行计算，判断此蛇是否是主角蛇
    private void AddScore(int value, bool addToSnake) {
        if(addToSnake) {
            mScore += value;
        }
        if(IsMainSnake) {
            SingletonUnity<GameController>.Instance.Score += value;
        }
    }

    private bool mIsDeath;
    public bool IsDeath {
        get { return mIsDeath; }
    }
    /// <summary>
    /// Block hit at death; ContinueGame destroys it with FX before play resumes.
    /// </summary>
    public Block mDeathBlock;

    /// <summary>
    /// Copied from the head every LateUpdate. It keeps the last value after the head is gone, which
    /// is why PlayerDeath reads the death position from it.
    /// </summary>
    public Vector3 mHeadPosition;
    public Vector3 mDeathPosition;

    private Transform mTransform;
    private Rigidbody mRigidbody;

    /// <summary>
    /// True from SetCollidedState until mCanCollidedTimer runs out in FixedUpdate; while true,
    /// CanCollided rejects every further hit.
    /// </summary>
    private bool mIsCollided;
    private List<SnakeBody> mSnakeBodyList = new List<SnakeBody>();
    public int CurrentCollidedCount {
        get { return mCurrentCollidedCount; }
    }
    private float mCanCollidedTimer;
    private float mCurrentCollidedInterval;
    /// <summary>
    /// Number of consecutive hits on the same block. It starts again at 0 when a different block is
    /// hit and is the input to the CollidedInterval curve.
    /// </summary>
    private int mCurrentCollidedCount;
    public bool CollidedWithBlock {
        get { return mIsCollided; }
    }
    private Block mCurrentCollidedBlock;
    /// <summary>
    /// The getter hides a block that has gone back to its pool. The setter moves the
    /// OnDestroyPoolInstance subscription from the old block to the new one, so the handler below
    /// clears the reference when that block is destroyed.
    /// </summary>
    private Block CurrentCollidedBlock {
        get {
            if(mCurrentCollidedBlock != null && !mCurrentCollidedBlock.IsDestroyInPool) {
                return mCurrentCollidedBlock;
            }
            return null;
        }
        set {
            if(mCurrentCollidedBlock != value) {
                if(mCurrentCollidedBlock != null) {
                    mCurrentCollidedBlock.OnDestroyPoolInstance -= OnDestroyCurrentCollidedBlock;
                }
                mCurrentCollidedBlock = value;
                if(mCurrentCollidedBlock != null) {
                    mCurrentCollidedBlock.OnDestroyPoolInstance += OnDestroyCurrentCollidedBlock;
                }
            }
        }
    }
    /// <summary>
    /// Unsubscribes and clears the field directly instead of through the setter.
    /// </summary>
    public void OnDestroyCurrentCollidedBlock() {
        if(mCurrentCollidedBlock != null) {
            mCurrentCollidedBlock.OnDestroyPoolInstance -= OnDestroyCurrentCollidedBlock;
            mCurrentCollidedBlock = null;
        }
    }

    private bool mIsExpedited;
    public bool IsExpedite {
        get {
            return mIsExpedited;
        }
    }
    /// <summary>
    /// Set by StartExpedite and counted down in Update; StopExpedite runs when it reaches 0.
    /// </summary>
    private float mExpediteDuration;

    private bool mIsRemainingPower;
    public bool IsInRemainingPower {
        get { return mIsRemainingPower; }
    }
    /// <summary>
    /// StopExpedite sets this to 0. The next Update then finds no time left, so the remaining-power
    /// flag clears and the FX are removed one frame after expedite ends.
    /// </summary>
    private float mHasRemainingPowerTime;
    public bool Invincible {
        get { return SingletonUnity<SnakeSetting>.Instance.AlwaysInvincible || IsExpedite || mIsRemainingPower; }
    }

    /// <summary>
    /// Reads mHead directly, so callers need HasHead first, as Distance does.
    /// </summary>
    public Vector3 Position {
        get {
            return mHead.mTransform.position;
        }
    }

    /// <summary>
    /// Rigidbody position, which can differ from the transform between physics steps.
    /// </summary>
    public Vector3 PhysicsPosition {
        get {
            return mHead.mRigidbody.position;
        }
    }

    public bool HasHead {
        get {
            return mHead != null && !mHead.IsDestroyInPool;
        }
    }
    public SnakeBody Head {
        get { return mHead; }
    }
    public SnakeBody Tail {
        // Last created body object, or null when no bodies exist.
        get { return mSnakeBodyList.Count > 0 ? mSnakeBodyList[mSnakeBodyList.Count - 1] : null; }
    }
    /// <summary>
    /// Trail of head positions with index 0 as the newest; it always tracks the live head. Points
    /// are roughly PathSpacing apart, and the list is cut each frame at the last placed body.
    /// </summary>
    private List<Vector3> mPath = new List<Vector3>();
    private float mHeadDirectionSmoothTime = 0.05f;

    /// <summary>
    /// The mode-based speed, multiplied by ExpediteRate while expedited.
    /// </summary>
    public float BaseForwardSpeed {
        get {
            float result = ComputeBaseSpeed();
            if(mIsExpedited) {
                result *= SingletonUnity<AwardBlockSetting>.Instance.ExpediteRate;
            }
            return result;
        }
    }
    /// <summary>
    /// During collision cooldown, speed is raised to at least the head's distance to the block
    /// divided by the cooldown. E.g. head z 10, block z 10.6 and interval 0.3 give 2, so a base of
    /// 1.5 becomes 2. A block at or behind the head leaves the base speed.
    /// </summary>
    public float ForwardSpeed {
        get {
            float result = 0;
            result = BaseForwardSpeed;
            if(mIsCollided && mCurrentCollidedInterval > 0 && HasHead && CurrentCollidedBlock != null) {
                float distance = mHead.mTransform.position.z;
                float blockDistance = CurrentCollidedBlock.mTransform.position.z;
                float deltaDistance = blockDistance - distance;
                float minDis = 0;
                if(deltaDistance > 0) {
                    minDis = deltaDistance / mCurrentCollidedInterval;
                }
                result = Mathf.Max(result, minDis);
            }
            return result;
        }
    }
    #region MonoBehaviour method
    private void Awake() {
        mTransform = GetComponent<Transform>();
        mRigidbody = GetComponent<Rigidbody>();
    }
    /// <summary>
    /// Resets the root to (0, 0, -0.4) and listens for game load. Bodies are built only when a
    /// GameController exists and has loadAllManager set.
    /// </summary>
    void OnEnable() {
        SetSnakeLengthInfo();
        SnakeLengthInfo.transform.position = Vector3.zero;
        mTransform.position = new Vector3(0, 0, -0.4f);
        SetSnakeFX();
        Messenger.AddListener(MsgType.OnLoadGame, OnLoadGame);
        if(SingletonUnity<GameController>.Instance != null && SingletonUnity<GameController>.Instance.loadAllManager) {
            InitBody();
        }
    }
    void OnDisable() {
        Messenger.RemoveListener(MsgType.OnLoadGame, OnLoadGame);
        if(mPlayerInput != null) {
            mPlayerInput.clear();
        }
    }

    /// <summary>
    /// Returns still-live bodies to the pool, resets score, distance, death and collision state,
    /// and unregisters from the Snake pool before the base Destroy runs.
    /// </summary>
    public override void Destroy () {
        for(int i = 0; i < mSnakeBodyList.Count; i++) {
            if(!mSnakeBodyList[i].IsDestroyInPool) {
                mSnakeBodyList[i].Destroy();
            }
        }
        mSnakeBodyList.Clear();
        mPath.Clear();

        mSnakeLength = 0;
        Score = 0;
        if(IsMainSnake)
            SingletonUnity<GameController>.Instance.Score = 0;
        mCurrentDistance = 0;
        mIsDeath = false;
        CurrentCollidedBlock = null;
        for(int i = 0; i < DisableOnSnakeDeathGOs.Length; i++) {
            DisableOnSnakeDeathGOs[i].SetActive(false);
        }
        mCurrentHeadAngleVelocity = 0;
        
        Pool<Snake, SnakeManager>.Instance.UnRegister(this);

        base.Destroy ();
    }

    /// <summary>
    /// Collision cooldown is counted down in the physics step, alongside the collisions that start
    /// it.
    /// </summary>
    void FixedUpdate() {
        UpdateCollidedState();
    }
    /// <summary>
    /// Runs after the head has moved this frame, so the bodies follow its newest position.
    /// </summary>
    void LateUpdate() {
        UpdateSnakePosition();
        if(HasHead) {
            mHeadPosition = Position;
        }
    }
    /// <summary>
    /// Remaining power is checked before expedite, so a remaining-power phase started here lasts
    /// until the next frame's check.
    /// </summary>
    void Update() {
        if(mIsRemainingPower) {
            if(mHasRemainingPowerTime > 0) {
                mHasRemainingPowerTime -= Time.deltaTime;
            }
            else {
                mIsRemainingPower = false;
                if(SnakeFXController != null) {
                    SnakeFXController.ClearFX();
                }
            }
        }

        if(mIsExpedited) {
            mExpediteDuration -= Time.deltaTime;
            if(mExpediteDuration <= 0) {
                StopExpedite();
            }
        }
    }

    /// <summary>
    /// Sets the reference z for Distance to the head position at load.
    /// </summary>
    void OnLoadGame() {
        mStartPosZ = Position.z;
        mCurrentDistance = 0;

        for(int i = 0; i < DisableOnSnakeDeathGOs.Length; i++) {
            DisableOnSnakeDeathGOs[i].SetActive(true);
        }
    }

    /// <summary>
    /// Needs at least one body and a live head; otherwise the trail is left untouched.
    /// </summary>
    void UpdateSnakePosition() {
        if(mSnakeBodyList.Count <= 0) {
            return;
        }
        if(mHead == null || mHead.IsDestroyInPool) {
            return;
        }

        // Entry 0 always follows the live head, so it moves each frame instead of adding a point
        // every frame.
        if(mPath.Count == 0) {
            mPath.Add(mHead.mTransform.position);
        }
        mPath[0] = mHead.mTransform.position;

        // A single entry is duplicated so there is a segment to walk. Otherwise, once the head is
        // PathSpacing from entry 1, a copy is inserted so the old position stays fixed as a trail
        // point; e.g. spacing 0.2 with head z 1.25 and entry 1 at z 1.0 gives [1.25, 1.25, 1.0].
        if(mPath.Count == 1) {
            mPath.Add(mPath[0]);
        }
        else if(Vector3.Magnitude(mPath[0] - mPath[1]) >= SingletonUnity<SnakeSetting>.Instance.PathSpacing) {
            mPath.Insert(0, mPath[0]);
        }
        // 计算Head朝向，始终朝前
        if(SingletonUnity<SnakeSetting>.Instance.SnakeBodyForwardMode == SnakeBodyForwardMode.AlwaysForward) {
            mHead.Model.forward = Vector3.forward;
        }
        else {
            Vector3 headDir = mHead.GetComponent<Rigidbody>().velocity;
            headDir.y = 0;
            if(headDir == Vector3.zero) {
                headDir = Vector3.forward;
            }
            // Angles are taken in the x/z plane with Atan2(z, x) and smoothed in degrees, so
            // SmoothDampAngle turns the head smoothly through the shortest way.
            float currentDir = VectorToRadian(mHead.Model.forward);
            float targetDir = VectorToRadian(headDir);
            float newDir = Mathf.SmoothDampAngle(currentDir * Mathf.Rad2Deg, targetDir * Mathf.Rad2Deg, ref mCurrentHeadAngleVelocity, mHeadDirectionSmoothTime) * Mathf.Deg2Rad;
            headDir = RadianToVector(newDir);
            if(headDir == Vector3.zero)
                headDir = Vector3.forward;
            mHead.Model.forward = headDir;
        }
        // 计算 body 的位置和朝向
        int pathIndex = 0;
        int bodyIndex = 1;
        float bodySpacing = mHead.Length + 0.1f;
        float dis = bodySpacing;
        Vector3 currentPosition = mHead.mTransform.position;
        Vector3 currentForward = mHead.Model.forward;
        // Walks the path from newest to oldest, dropping a body every `bodySpacing` along
        // it; the leftover distance carries over into the next path segment.
        while(pathIndex < mPath.Count - 1 && bodyIndex < mSnakeBodyList.Count) {
            Vector3 start = mPath[pathIndex];
            Vector3 end = mPath[pathIndex + 1];
            float absDistance = Vector3.Magnitude(start - end);
            if(absDistance > 0) {
                Vector3 direction = Vector3.Normalize(end - start);
                while(dis <= absDistance && bodyIndex < mSnakeBodyList.Count) {
                    SnakeBody currentBody = mSnakeBodyList[bodyIndex];
                    currentBody.ShowOverlapGOs();
                    currentPosition = start + direction * dis;
                    currentBody.mTransform.position = currentPosition;
                    // 计算朝向
                    Vector3 newForward = Vector3.zero;
                    if(SingletonUnity<SnakeSetting>.Instance.SnakeBodyForwardMode == SnakeBodyForwardMode.AlwaysForward) {
                        newForward = Vector3.forward;
                    }else {
                        // Faces from the next body toward the previous one. In LookPre the next
                        // body is the current one; otherwise it is the body after it, or the
                        // current one for the last body. A body after the current one has not been
                        // moved yet this frame.
                        SnakeBody preBody = mSnakeBodyList[bodyIndex - 1];
                        SnakeBody nextBody = null;
                        if(SingletonUnity<SnakeSetting>.Instance.SnakeBodyForwardMode == SnakeBodyForwardMode.LookPre) {
                            nextBody = mSnakeBodyList[bodyIndex];
                        }
                        else {
                            if(bodyIndex == mSnakeBodyList.Count - 1)
                                nextBody = mSnakeBodyList[bodyIndex];
                            else nextBody = mSnakeBodyList[bodyIndex + 1];
                        }

                        newForward = preBody.mTransform.position - nextBody.mTransform.position;
                        newForward.y = 0;
                        // Overlapping bodies give a zero vector, so the previous facing is kept.
                        if(newForward == Vector3.zero)
                            newForward = currentForward;
                    }
                    currentForward = newForward;
                    currentBody.Model.forward = newForward;
                    bodyIndex++;
                    absDistance -= dis;
                    start = currentPosition;
                    dis = bodySpacing;
                }
                dis -= absDistance;
            }
            pathIndex++;
        }

        // Bodies left over when the trail runs out are all stacked on the final trail point with
        // their overlap objects hidden; the break skips this when every body was placed.
        do {
            if(bodyIndex >= mSnakeBodyList.Count)
                break;

            currentPosition = mPath[mPath.Count - 1];
            while(bodyIndex < mSnakeBodyList.Count) {
                SnakeBody currentBody = mSnakeBodyList[bodyIndex];
                currentBody.mTransform.position = currentPosition;
                currentBody.HideOverlapGOs();
                bodyIndex++;
            }
        } while(false);
        // Cuts the trail at the last placed position: the entry after the last walked segment
        // becomes that position and any later entries are removed, so the trail only covers the
        // snake.
        mPath[pathIndex++] = currentPosition;
        if(pathIndex < mPath.Count) {
            mPath.RemoveRange(pathIndex, mPath.Count - pathIndex);
        }
    }

    /// <summary>
    /// Enables the move controller that _CreateBody turns off, multiplies the current scale by
    /// HeadScale, and sets the "SnakeHead" tag and layer.
    /// </summary>
    void SetSnakeHead() {
        mHead = mSnakeBodyList[0];
        mHead.SnakeMoveController.SetActive(true);
        mHead.mTransform.localScale = mHead.mTransform.localScale * SingletonUnity<SnakeSetting>.Instance.HeadScale;
        mHead.IsHead = true;
        mHead.gameObject.tag = "SnakeHead";
        mHead.gameObject.layer = LayerMask.NameToLayer("SnakeHead");
    }

    /// <summary>
    /// In Level mode a positive LevelManager.SnakeLength replaces the default length. The trail is
    /// seeded with two copies of the head so the first update has a segment to walk.
    /// </summary>
    void InitBody() {
        mIsExpedited = false;
        mSnakeBodyList.Clear();
        mSnakeLength = 0;
        int init = SingletonUnity<SnakeSetting>.Instance.DefaultLength;
        if(Singleton<Game>.Instance.GetGameMode() == GameMode.Level && LevelManager.SnakeLength > 0) {
            init = LevelManager.SnakeLength;
        }
        CreateBodys(init);
        SetSnakeHead();

        mPath.Clear();
        mPath.Add(mHead.mTransform.position);
        mPath.Add(mHead.mTransform.position);
        mHeadPosition = mPath[0];

        Score = 0;
        if(IsMainSnake)
            SingletonUnity<GameController>.Instance.Score = 0;
        mStartPosZ = Position.z;
        mCurrentDistance = 0;
        mIsDeath = false;
        for(int i = 0; i < DisableOnSnakeDeathGOs.Length; i++) {
            DisableOnSnakeDeathGOs[i].SetActive(false);
        }
        mCurrentHeadAngleVelocity = 0;
    }
    /// <summary>
    /// Rebuilds a default-length snake at the death position facing +z, removes the block that
    /// caused death, restores the hidden objects and sets the game running.
    /// </summary>
    public void ContinueGame() {
        mIsExpedited = false;
        mSnakeBodyList.Clear();
        mSnakeLength = 0;
        CreateBodys(SingletonUnity<SnakeSetting>.Instance.DefaultLength);
        if(mSnakeBodyList.Count > 0) {
            mSnakeBodyList[0].mTransform.position = mDeathPosition;
        }
        SetSnakeHead();
        mHead.Model.forward = Vector3.forward;

        mPath.Clear();
        mPath.Add(mDeathPosition);
        mPath.Add(mDeathPosition);
        mHeadPosition = mDeathPosition;

        if(mDeathBlock != null && !mDeathBlock.IsDestroyInPool) {
            mDeathBlock.DestroyWithFX();
        }

        mIsDeath = false;
        for(int i = 0; i < DisableOnSnakeDeathGOs.Length; i++) {
            DisableOnSnakeDeathGOs[i].SetActive(true);
        }

        mCurrentHeadAngleVelocity = 0;

        Singleton<Game>.Instance.SetGameState(GameState.Running);
    }

    void SetSnakeLengthInfo() {
        if(SnakeLengthInfo != null) {
            SnakeLengthInfo.Snake = this;
        }
    }

    void CreateBodys(int length) {
        for(int i = 0; i < length; i++) {
            CreateBody();
        }
    }
    /// <summary>
    /// Each call raises the length and broadcasts it, so eating 5 food broadcasts 5 times; a body
    /// object is made only while the list has not passed SnakeMaxLength.
    /// </summary>
    void CreateBody() {
        mSnakeLength++;
        if(mSnakeBodyList.Count > SingletonUnity<SnakeSetting>.Instance.SnakeMaxLength) {
        }
        else {
            _CreateBody();
        }
        SnakeLengthChange();
    }
    void _CreateBody() {
        SnakeBody body = Pools<SnakeBody, SnakeBodyCreator>.Instance.CreateSnakeBody();
        body.SnakeMoveController.SetActive(false);
        body.mTransform.SetParent(mTransform, false);
        body.Snake = this;
        mSnakeBodyList.Add(body);
        if(mIsExpedited) {
            body.ShowExpedite();
        }
    }

    /// <summary>
    /// When the logical length exceeds the bodies that exist, the list is refilled up to
    /// SnakeMaxLength; e.g. max 30, length 40 and 29 bodies after losing the head creates one body.
    /// </summary>
    void SupplementBody() {
        if(mSnakeLength > mSnakeBodyList.Count) {
            while(mSnakeBodyList.Count < SingletonUnity<SnakeSetting>.Instance.SnakeMaxLength) {
                _CreateBody();
            }
        }
    }
    
    /// <summary>
    /// Scale animations are staggered from the head back by ScaleDelta per body; e.g. ScaleDelta
    /// 0.02 starts body 5 after 0.1 s.
    /// </summary>
    public void EatFood(int foodValue) {
        SingletonUnity<AudioManager>.Instance.PlaySoundEffect(SoundType.EatFood);
        PlayEatFoodFace();
        if(!QualityManager.IsBannedEffect(EffectType.EatFoodScaleAnim)) {
            float delay = 0;
            for(int i = 0; i < mSnakeBodyList.Count; i++) {
                mSnakeBodyList[i].PlayEatFoodAnim(delay + SingletonUnity<SnakeSetting>.Instance.ScaleDelta * i);
            }
        }
        CreateBodys(foodValue);
        if(IsMainSnake)
            Messenger.Broadcast<int>(MsgType.OnMainSnakeEatFood, foodValue);

        if(SnakeLengthInfo != null) {
            SnakeLengthInfo.LengthNumberAnimation(foodValue);
        }
    }

    // 直接加长10节
    public void AddBody() {
        // Goes through CreateBodys, so the body cap and the per-unit length broadcast apply.
        CreateBodys(10);
    }
    
    #region 碰撞逻辑判断
    /// <summary>
    /// Only the current head counts, and only outside the cooldown that SetCollidedState starts.
    /// </summary>
    public bool CanCollided(SnakeBody collisionBody) {
        // 属于可以碰撞的body
        if(collisionBody != mHead) {
            // 初始化状态，不可以碰撞
            return false;
        }
        if(mIsCollided)
            return false;
        return true;
    }
    /// <summary>
    /// A new block restarts the hit count; the cooldown length is read from the curve for the
    /// updated count.
    /// </summary>
    void SetCollidedState(Block block) {
        mIsCollided = true;
        if(CurrentCollidedBlock != block) {
            CurrentCollidedBlock = block;
            mCurrentCollidedCount = 0;
        }
        mCurrentCollidedCount++;
        mCurrentCollidedInterval = GetCollidedInterval();

        mCanCollidedTimer = mCurrentCollidedInterval;
        PlayCollidedFace();
    }

    void UpdateCollidedState() {
        if(!mIsCollided)
            return;
        mCanCollidedTimer -= Time.deltaTime;
        if(mCanCollidedTimer <= 0) {
            mIsCollided = false;
            mCanCollidedTimer = 0;
        }
    }
    /// <summary>
    /// Evaluates the CollidedInterval curve at the consecutive hit count, so the cooldown can
    /// change over repeated hits on one block.
    /// </summary>
    public float GetCollidedInterval() {
        return SingletonUnity<SnakeSetting>.Instance.CollidedInterval.Evaluate(mCurrentCollidedCount);
    }
    public float GetBlockAnimationSpeed() {
        return GetCollidedInterval();
    }

    void PlayCollidedFace() {
        for(int i = 0; i < mSnakeBodyList.Count; i++) {
            mSnakeBodyList[i].PlayShockFace();
        }
    }
    void PlayEatFoodFace() {
        for(int i = 0; i < mSnakeBodyList.Count; i++) {
            mSnakeBodyList[i].PlayHappyFace();
        }
    }
    public void PlayPassLevelFace() {
        for(int i = 0; i < mSnakeBodyList.Count; i++) {
            mSnakeBodyList[i].PlayHappyFace();
        }
    }

    /// <summary>
    /// When not invincible a hit scores 1. When invincible it scores block.Value, added to this
    /// snake only if the invincibility comes from AlwaysInvincible rather than expedite or
    /// remaining power, and then returns without damage.
    /// </summary>
    public void DealCollisionWithBlock(SnakeBody snakeBody, Block block) {
        if(!CanCollided(snakeBody)) {
            // 传入的碰撞rigidbody不是蛇头
            return;
        }
        if (block != null) {
            if (!Invincible) {
                AddScore(1, true);
            }
            else {
                bool addToSnake = !(mIsExpedited || mIsRemainingPower);
                AddScore(block.Value, addToSnake);
            }
        }
        if(Invincible)
            return;
        // 正常游戏
        for(int i = 0; i < mSnakeBodyList.Count; i++) {
            mSnakeBodyList[i].StopEatFoodAnim();
        }
        // 当前所碰的方块
        SetCollidedState(block);
        // 蛇的处理
        Vector3 headPos = Vector3.zero;
        // The head is list entry 0, and snakeBody is that same head once CanCollided has passed.
        if(mSnakeBodyList.Count > 0) {
            headPos = mHead.mTransform.position;
            mSnakeBodyList.RemoveAt(0);
            mSnakeLength--;
            SnakeLengthChange();
        }
        snakeBody.Destroy();
        mHead = null;
        // 判断是否死亡
        if(mSnakeLength <= 0) {
            SingletonUnity<AudioManager>.Instance.PlaySoundEffect(SoundType.SnakeDeath);
            PlayerDeath();
            return;
        }
        // Refills capped-out bodies before reading the new head from list entry 0.
        SupplementBody();
        // 为了方便测试的
        if(Singleton<Game>.Instance.GetGameMode() == GameMode.Normal || Singleton<Game>.Instance.GetGameMode() == GameMode.Level) {
            if(SingletonUnity<GameController>.Instance.ForTest && SingletonUnity<GameController>.Instance.IsUnDeath && mSnakeLength < 10) {
                CreateBody();
            }
        }
        // The new head is the old second body. Trail points ahead of it toward the old head are
        // dropped; e.g. old head z 5, new z 4.5 and points z 5, 4.8, 4.4 drop the first two.
        Vector3 currentPos = mSnakeBodyList[0].mTransform.position;
        int index = 0;

        Vector3 direction = headPos - currentPos;
        // 直接设置新头的位置为同上一个头横坐标一样
        for(; index < mPath.Count; index++) { // 如果上一个方向一样，但是横坐标不同，就不知道其是新头还是旧头了，需要再判断一次
            Vector3 direction2 = currentPos - mPath[index];
            if(Vector3.Dot(direction, direction2) < 0)
                continue;
            break;
        }
        mPath.RemoveRange(0, index);
        // The new head keeps the old head's x and becomes trail entry 0. If every point was
        // dropped, UpdateSnakePosition re-adds the head point.
        if(mPath.Count > 0) {
            currentPos.x = headPos.x;
            mSnakeBodyList[0].mTransform.position = currentPos;
            mPath.Insert(0, currentPos);
        }
        // 将新的头添加上
        SetSnakeHead();
        // 更新位置
        UpdateSnakePosition();
    }
    #endregion
    /// <summary>
    /// Draws the trail at height 1 as lines and small spheres.
    /// </summary>
    private void OnDrawGizmos() {
        for(int i = 0; i < mPath.Count - 1; i++) {
            Vector3 pos1 = mPath[i];
            pos1.y = 1;
            Vector3 pos2 = mPath[i + 1];
            pos2.y = 1;
            Gizmos.DrawLine(pos1, pos2);
        }
        for(int i = 0; i < mPath.Count; i++) {
            Vector3 pos = mPath[i];
            pos.y = 1;
            Gizmos.DrawWireSphere(pos, 0.05f);
        }
    }
    /// <summary>
    /// Hands death to the manager for the current mode. The death position is the last head
    /// position with the x of the block that was hit, which ContinueGame later uses.
    /// </summary>
    void PlayerDeath() {
        mIsDeath = true;
        if(Singleton<Game>.Instance.GetGameMode() == GameMode.Normal) {
            SingletonUnity<GameController>.Instance.GameOver();
        }
        else if(Singleton<Game>.Instance.GetGameMode() == GameMode.Challenge) {
            SingletonUnity<ChallengeManager>.Instance.PlayerDeath();
        }
        else if(Singleton<Game>.Instance.GetGameMode() == GameMode.Level) {
            SingletonUnity<LevelManager>.Instance.PlayerDeath();
        }
        else {
            Debug.LogWarning("wrong game mode");
        }

        mDeathBlock = CurrentCollidedBlock;
        mDeathPosition = mHeadPosition;
        mDeathPosition.x = mDeathBlock.mTransform.position.x;

        for(int i = 0; i < DisableOnSnakeDeathGOs.Length; i++) {
            DisableOnSnakeDeathGOs[i].SetActive(false);
        }
        SingletonUnity<VibrateController>.Instance.MiddleVibrate();

        if(IsMainSnake) {
            Messenger.Broadcast<Snake>(MsgType.OnMainSnakeDeath, this);
        }
    }

    /// <summary>
    /// Only the main snake broadcasts; the length display is updated for any snake.
    /// </summary>
    void SnakeLengthChange() {
        if(IsMainSnake)
            Messenger.Broadcast<int>(MsgType.OnMainSnakeLengthChange, mSnakeLength);
        if(SnakeLengthInfo != null) {
            SnakeLengthInfo.OnSnakeLength(mSnakeLength);
        }
    }

    /// <summary>
    /// Calling this again while active restarts the full duration and counts another award.
    /// </summary>
    public void StartExpedite() {
        mIsExpedited = true;
        mExpediteDuration = SingletonUnity<AwardBlockSetting>.Instance.ExpediteDuration;
        SingletonUnity<AwardBlockManager>.Instance.AwardCount++;
        if(SnakeFXController != null) {
            SnakeFXController.OnExpediteStart();
        }
        for(int i = 0; i < mSnakeBodyList.Count; i++) {
            mSnakeBodyList[i].ShowExpedite();
        }
        SingletonUnity<AudioManager>.Instance.PlayInvincible();
    }
    /// <summary>
    /// Ends expedite and starts the remaining-power phase, so Invincible stays true until the next
    /// Update clears it.
    /// </summary>
    void StopExpedite() {
        mIsExpedited = false;
        if(SnakeFXController != null) {
            SnakeFXController.OnExpediteEnd();
        }
        mHasRemainingPowerTime = 0;
        mIsRemainingPower = true;
        for(int i = 0; i < mSnakeBodyList.Count; i++) {
            mSnakeBodyList[i].ShowNormal();
        }
        SingletonUnity<AudioManager>.Instance.StopInvincible();
    }

    void SetSnakeFX() {
        if(SnakeFXController == null) {
            Debug.LogWarning("fx controller not find");
            return;
        }
        if(SnakeFXController != null) {
            SnakeFXController.Snake = this;
        }
    }

    #region  蛇的v属性可以根据3种机制进行修改，当前默认蛇会越来越快。

    /// <summary>
    /// Any mode not listed falls back to the score mode.
    /// </summary>
    float ComputeBaseSpeed() {
        switch(SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMode) {
            case SnakeVerticalSpeedMode.ComputeByLength: {
                return ComputeSpeedByLength();
            }
            case SnakeVerticalSpeedMode.ComputeByScore: {
                return ComputeSpeedByScore();
            }
            case SnakeVerticalSpeedMode.ComputeByDistance: {
                return ComputeSpeedByDistance();
            }
        }
        return ComputeSpeedByScore();
    }
    /// <summary>
    /// Speed rises in steps: score / AccelerationCount gives the level, and level / LevelCount is
    /// the blend from Min to Max, which Mathf.Lerp caps at 1. E.g. count 10, 5 levels, score 27,
    /// Min 3 and Max 8 give level 2, 0.4 and 5.
    /// </summary>
    float ComputeSpeedByScore() {
        int score = Score;
        int require = SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedAccelerationCount;
        int level = score / require;
        float percent = (float)level / SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedLevelCount;
        float result = Mathf.Lerp(SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMin, SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMax, percent);
        return result;
    }
    /// <summary>
    /// Linear between the two length bounds; e.g. bounds 10 and 50 with length 30 give the midpoint
    /// speed.
    /// </summary>
    float ComputeSpeedByLength() {
        int length = SnakeLength;
        float t = Mathf.InverseLerp(SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedAccelerationLengthMin, SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedAccelerationLengthMax, length);
        float result = Mathf.Lerp(SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMin, SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMax, Mathf.Clamp01(t));
        return result;
    }
    /// <summary>
    /// Like the length mode, but uses Distance, so speed stops rising while the head is missing.
    /// </summary>
    float ComputeSpeedByDistance() {
        float distance = Distance;
        float t = Mathf.InverseLerp(SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedAccelerationDistanceMin, SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedAccelerationDistanceMax, distance);
        float result = Mathf.Lerp(SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMin, SingletonUnity<SnakeSetting>.Instance.SnakeVerticalSpeedMax, Mathf.Clamp01(t));
        return result;
    }
    #region 向量和角度弧度的转化
    /// <summary>
    /// Angle in the x/z plane measured from +x toward +z; forward (0, 0, 1) gives π/2.
    /// </summary>
    float VectorToRadian(Vector3 vec) {
        float x = vec.x;
        float y = vec.z;
        return Mathf.Atan2(y, x);
    }

    /// <summary>
    /// Inverse of VectorToRadian: a unit vector in the x/z plane with y 0.
    /// </summary>
    Vector3 RadianToVector(float radian) {
        Vector3 result = Vector3.zero;
        result.x = Mathf.Cos(radian);
        result.z = Mathf.Sin(radian);
        return result;
    }
    #endregion
    #endregion

    /// <summary>
    /// Adds the PlayerInput component only once, but rebinds and reinitialises it on every call.
    /// </summary>
    public void AddInput() {
        if(mPlayerInput == null) {
            mPlayerInput = gameObject.AddComponent<PlayerInput>();
        }
        mPlayerInput.Snake = this;
        mPlayerInput.init();
    }

    /// <summary>
    /// Growing goes through CreateBodys, which broadcasts each unit. Shrinking destroys body
    /// objects only when the target is below SnakeMaxLength; e.g. with max 30, going from 40 to 35
    /// changes only the count.
    /// </summary>
    public void ForceSetLength(int length) {
        int targetLength = length;
        int currentLength = SnakeLength;

        // 更新蛇体尺寸
        if(targetLength > currentLength) {
            // 长度增加了 
            CreateBodys(targetLength - currentLength);
        }
        else if(targetLength < currentLength) {
            // 长度减少， 需要处理
            if(targetLength < SingletonUnity<SnakeSetting>.Instance.SnakeMaxLength) {
                for(int i = targetLength; i < mSnakeBodyList.Count; i++) {
                    mSnakeBodyList[i].Destroy();
                }
                mSnakeBodyList.RemoveRange(targetLength, mSnakeBodyList.Count - targetLength);
            }
            mSnakeLength = targetLength;
        }
        SnakeLengthChange();
    }
    #endregion
}
