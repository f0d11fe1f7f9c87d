/*
 * Plays screen effects in response to messenger events. Pass-level objects are shown on the pass
 * event and hidden when its animation finishes, and collisions with heat or electric death blocks
 * start short smoke or lightning bursts that Update times out. Two line groups are placed off
 * opposite corners and swapped across the screen by tweens for a scene cut, which keeps the UI
 * manager's IsCutTo set for the tween duration plus 0.2 s. The completion info tweens can be
 * replayed on request. Collision effects are switched off for the instance's life when the quality
 * manager bans screen effects.
 */
using UnityEngine;
public class UIFXManager : SingletonUnity<UIFXManager> {

    public ParticleSystem[] passLevelPs;                        //通关之前展示街机屏幕特效
    public GameObject[] psssLevelPSGO;

    public GameObject[] electricFXGO;                           //街机屏幕的闪电特效
    public GameObject[] smokeFXGO;                              //冒烟特效
    ParticleSystem[] smokeFX;                       

    public Transform LineRoot;                                  //切场景线的根目录
    public GameObject LineGO;                                   //切场景线的线的父物体
    public Transform CutToLeft;                                 //切场景线的左边部分
    public Transform CutToRight;                                //切场景线的右边部分

    public TweenPosition cutToLeftTween;
    public TweenPosition cutToRightTween;

    /// <summary>
    /// Smoke runs in two stages: while hasSmokeFX is set, smokeFXTimer counts down; then emission
    /// stops and waitSmokeFadeAway waits on waitSmokeFadeTimer before the objects are hidden.
    /// </summary>
    bool hasSmokeFX;                                            //冒烟特效相关
    bool waitSmokeFadeAway;
    float smokeFXTimer;
    float waitSmokeFadeTimer;

    bool hasElectricFX;                                         //闪电特效相关
    float electricFXTimer;

    /// <summary>
    /// Decided once in Awake; when false, collisions trigger no smoke or lightning.
    /// </summary>
    bool hasFX;

    // 场景相关, 通关之前展示街机屏幕特效
    public ParticleSystem[] sausageUIPS;
    int sausageScreenCount;         // 屏幕数量                   
    /// <summary>
    /// Copied from each screen particle system's start lifetime in Awake and counted down to zero
    /// or below in Update.
    /// </summary>
    float[] lifeTime;               // 每个屏幕生存时间
    int[] canUseFXIndex;            // 可以使用展示特效的屏幕序号
    
    
    // 切场景相关
    bool isCutTo;
    /// <summary>
    /// Countdown set by CutTo; while it is positive, IsCutTo stays true.
    /// </summary>
    float cutToTimer;
    // 切到下一个场景的切场景线颜色
    public UITexture[] leftLineTex;
    public UITexture[] rightLineTex;
    /// <summary>
    /// Indexed by the next scene ID, clamped to the array's range.
    /// </summary>
    public Color[] leftCutToLineColor;
    public Color[] rightCutToLineColor;


    // 进度完成动画
    public TweenAlpha[] alphaTweener;
    public TweenScale[] scaleTweener;
    public TweenRotation[] rotateTweener;

    public GameObject CompleteInfoGO;



    /// <summary>
    /// Applied to every alpha, scale and rotation tween in Awake, so the inspector durations of
    /// those tweens are overwritten.
    /// </summary>
    public float duration = 0.5f;

    protected override void Awake() {
        base.Awake();

        sausageScreenCount = sausageUIPS.Length;
        lifeTime = new float[sausageScreenCount];
        canUseFXIndex = new int[sausageScreenCount];

        for (int i = 0; i < sausageUIPS.Length; i++)
        {
            lifeTime[i] = sausageUIPS[i].startLifetime;
        }

        smokeFX = new ParticleSystem[smokeFXGO.Length];
        for (int i = 0; i < smokeFX.Length; i++)
        {
            // smokeFX[i] matches smokeFXGO[i]; ChangeSmokeFXState uses the same index in both
            // arrays.
            smokeFX[i] = smokeFXGO[i].GetComponent<ParticleSystem>();
        }

        hasFX = true;

        // 辣弱品质过低不显示特效
        if (QualityManager.IsBannedEffect(EffectType.ScreenEffect))
        {
            hasFX = false;
        }

        for (int i = 0; i < alphaTweener.Length; i++)
        {
            alphaTweener[i].duration = duration;
        }

        for (int i = 0; i < scaleTweener.Length; i++)
        {
            scaleTweener[i].duration = duration;
        }

        for (int i = 0; i < rotateTweener.Length; i++)
        {
            rotateTweener[i].duration = duration;
        }
    }

    void Start()
    {
        // Positions the line groups and tween endpoints once, before the first cut.
        SetCutToPosition();
    }

    void OnEnable()
    {
        Messenger.AddListener(MsgType.OnPassLevel, OnPassLevel);
        Messenger.AddListener(MsgType.OnPassLevelAnimFinish, OnPassLevelAnimFinish);

        Messenger.AddListener<Block, float>(MsgType.OnBlockCollided, OnBlockCollided);

        // Every activation starts with no smoke or lightning and hides both, so effects running at
        // disable do not reappear.
        hasSmokeFX = false;
        hasElectricFX = false;
        waitSmokeFadeAway = false;
        ChangeSmokeFXState(false);
        ChangeElectricFXState(false);
    }

    void OnDisable()
    {
        Messenger.RemoveListener(MsgType.OnPassLevel, OnPassLevel);
        Messenger.RemoveListener(MsgType.OnPassLevelAnimFinish, OnPassLevelAnimFinish);

        Messenger.RemoveListener<Block, float>(MsgType.OnBlockCollided, OnBlockCollided);
    }

    void OnPassLevel()
    {
        for (int i = 0; i < psssLevelPSGO.Length; i++)
        {
            psssLevelPSGO[i].SetActive(true);
        }
    }

    void OnPassLevelAnimFinish()
    {
        for (int i = 0; i < psssLevelPSGO.Length; i++)
        {
            psssLevelPSGO[i].SetActive(false);
        }

        CompleteInfoGO.SetActive(false);
    }

    void Update()
    {
        // 测试按键
        if (SingletonUnity<GameController>.Instance.ForTest)
        {
            // The T key triggers a cut only in test mode.
            if (Input.GetKeyDown(KeyCode.T))
            {
                CutTo();
            }
        }

        if (isCutTo)
        {
            // When the timer reaches zero, both the local flag and the UI manager's IsCutTo are
            // cleared, which lets SkinMenuUIRoot show queued popups again.
            cutToTimer -= Time.deltaTime;

            if (cutToTimer <= 0)
            {
                isCutTo = false;
                SingletonUnity<UIManager>.Instance.IsCutTo = false;
            }
        }

        #region 展示像素烤肠流出特效

        for (int i = 0; i < lifeTime.Length; i++)
        {
            if (lifeTime[i] > 0)
            {
                lifeTime[i] -= Time.deltaTime;
            }
        }

      
        #endregion


        #region 冒烟油状特效

        if (hasSmokeFX)
        {
            smokeFXTimer -= Time.deltaTime;

            if (smokeFXTimer <= 0f)
            {
                // After the 0.3 s set on collision, emission stops; 0.5 s later the objects are
                // hidden, so particles already emitted can fade first.
                hasSmokeFX = false;

                StopSmokeFXState();

                waitSmokeFadeAway = true;
                waitSmokeFadeTimer = 0.5f;
            }
        }

        if (waitSmokeFadeAway)
        {
            waitSmokeFadeTimer -= Time.deltaTime;
            if (waitSmokeFadeTimer <= 0f)
            {
                waitSmokeFadeAway = false;

                ChangeSmokeFXState(false);
            }
        }
        #endregion


        #region 闪电更换背景特效

        if (hasElectricFX)
        {
            electricFXTimer -= Time.deltaTime;

            if (electricFXTimer <= 0f)
            {
                hasElectricFX = false;

                ChangeElectricFXState(false);
            }
        }

        #endregion

    }

    void OnBlockCollided(Block block, float interval)
    {
        if (!hasFX)
        {
            return;
        }

        // Only DeathBlock collisions matter; other blocks, and the Cold and Shrink types, do
        // nothing.
        DeathBlock deathBlock = block as DeathBlock;

        if (deathBlock == null)
        {
            return;
        }

        switch (deathBlock.type)
        {
            case DeathBlockType.Cold:           //骨头
                break;

            case DeathBlockType.Heat:           //冒烟特效
                
                // Another heat hit restarts the 0.3 s timer and cancels any pending hide, so smoke
                // continues while hits keep coming.
                hasSmokeFX = true;

                waitSmokeFadeAway = false;
                smokeFXTimer = 0.3f;

                ChangeSmokeFXState(true);
                
                break;

            case DeathBlockType.Electric:       //切换显示界面
                              
                hasElectricFX = true;
                // Lightning shows for 0.2 s; a new hit restarts that time.
                electricFXTimer = 0.2f;

                ChangeElectricFXState(true);
                break;

            case DeathBlockType.Shrink:         //拿药吃
                break;

            default:
                break;
        }
    }

    // 停止冒烟粒子
    void StopSmokeFXState()
    {
        for (int i = 0; i < smokeFX.Length; i++)
        {
            smokeFX[i].Stop();
        }
    }

    // 改变冒烟粒子状态
    void ChangeSmokeFXState(bool state)
    {
        // 隐藏所有冒烟
        for (int i = 0; i < smokeFXGO.Length; i++)
        {
            // SetActive is called only when the state differs from the current one.
            if (smokeFXGO[i].activeSelf != state)
            {
                smokeFXGO[i].SetActive(state);
            }

            if (state)
            {
                // A stopped system restarts when smoke turns on, including one stopped by
                // StopSmokeFXState during a fade; a system still playing is left alone.
                if (smokeFX[i].isStopped)
                {
                    smokeFX[i].Play();
                }
            }
        }
    }

    // 改变闪电状态
    void ChangeElectricFXState(bool state)
    {
        for (int i = 0; i < electricFXGO.Length; i++)
        {
            electricFXGO[i].SetActive(state);
        }
    }

    void SetCutToPosition()
    {
        UITexture texture = LineGO.GetComponent<UITexture>();
        float height = texture.height;

        float width = 108;           // 每跟线间距108

        // For example, a 1000-high line gives len ≈ 707; realWidth = 108 × √2 ≈ 152.7, and spacing
        // ≈ 3207.
        float len = height / Mathf.Sqrt(2);     // 线长
        float realWidth = width * Mathf.Sqrt(2);
        float spacing = realWidth * 21;          // 一边加起来的间距

        float scrHeight = this.GetComponent<UIWidget>().height;
        float scrWidth = this.GetComponent<UIWidget>().width;
        float startOffset = 30;          // 起始偏移量
        // 左下
        Vector3 leftPos = new Vector3(0f, 0f, 0f);
        // The left group starts off the left edge by half a line plus 30.
        leftPos.x = -scrWidth / 2f - len / 2f - startOffset;
        leftPos.y = scrHeight / 2f - spacing / 2f;

        CutToLeft.localPosition = leftPos;

        // 右上
        Vector3 rightPos = new Vector3(0f, 0f, 0f);
        // The right group sits spacingX along both axes from the left group, i.e. up a 45°
        // diagonal; e.g. width 1080 and len 707 give 60 + 1080 + 707 = 1847.
        float spacingX = startOffset * 2f + scrWidth + len;
        rightPos.x = leftPos.x + spacingX;
        rightPos.y = leftPos.y + spacingX;

        CutToRight.localPosition = rightPos;

        // 设置动画位置
        cutToLeftTween.from = leftPos;
        cutToLeftTween.to = rightPos;

        cutToRightTween.from = rightPos;
        cutToRightTween.to = leftPos;
    }

    int GetNextSceneID()
    {
        if (Singleton<Game>.Instance.GetGameMode() == GameMode.Level)
        {
            return SingletonUnity<SceneManager>.Instance.LevelModeSceneID;
        }

        return SingletonUnity<SceneManager>.Instance.EndlessModeSceneID;
    }

    public void CutTo()
    {
        SingletonUnity<UIManager>.Instance.IsCutTo = true;
        isCutTo = true;

        int nextSceneID = GetNextSceneID();

        // The clamp makes IDs past the end use the last colour and negative IDs the first; e.g. ID
        // 5 with 3 colours uses index 2.
        Color color = leftCutToLineColor[Mathf.Clamp(nextSceneID, 0, leftCutToLineColor.Length - 1)];

 
        for (int i = 0; i < leftLineTex.Length; i++)
        {
            leftLineTex[i].color = color;
        }

        color = rightCutToLineColor[Mathf.Clamp(nextSceneID, 0, rightCutToLineColor.Length - 1)];

        for (int i = 0; i < rightLineTex.Length; i++)
        {
            rightLineTex[i].color = color;
        }

        // ResetToBeginning before Play restarts a tween even if it is mid-run.
        cutToLeftTween.ResetToBeginning();
        cutToLeftTween.Play();

        cutToRightTween.ResetToBeginning();
        cutToRightTween.Play();

        // Uses the left tween's duration plus 0.2 s, e.g. a 1 s tween keeps IsCutTo set for 1.2 s.
        cutToTimer = cutToLeftTween.duration + 0.2f;
    }

    public void ShowCompleteInfo()
    {
        Play();
    }
    // 播放动画
    void Play()
    {
        // Activated here and hidden again by OnPassLevelAnimFinish; each tween restarts from its
        // beginning.
        CompleteInfoGO.SetActive(true);
       

        // 把动画参数设置好
        for (int i = 0; i < alphaTweener.Length; i++)
        {
            alphaTweener[i].ResetToBeginning();
            alphaTweener[i].Play();
        }

        for (int i = 0; i < scaleTweener.Length; i++)
        {
            scaleTweener[i].ResetToBeginning();
            scaleTweener[i].Play();
        }

        for (int i = 0; i < rotateTweener.Length; i++)
        {
            rotateTweener[i].ResetToBeginning();
            rotateTweener[i].Play();
        }
    }

    /// <summary>
    /// Editor context-menu helper that builds 20 copies of LineGO. Odd i goes to CutToRight and
    /// even i to CutToLeft, with one copy 108·i below and one 108·i above its parent, matching the
    /// 108 spacing in SetCutToPosition.
    /// </summary>
    [ContextMenu("SetLinePosition")]
    public void SetLinePosition()
    {
        for (int i = 1; i <= 10; ++i)
        {
            #region 右边

            GameObject leftGO = Instantiate(LineGO);
            Transform leftTS = leftGO.transform;

            if (i % 2 == 1)
            {
                leftTS.SetParent(CutToRight);
            }
            else
            {
                leftTS.SetParent(CutToLeft);
            }

            leftTS.gameObject.name = "Line-" + i.ToString();

            leftTS.localPosition = new Vector3(0, -108 * i, 0);
            leftTS.localRotation = LineGO.transform.localRotation;
          
            leftTS.localScale = Vector3.one;

            #endregion

            #region 左边

            GameObject rightGO = Instantiate(LineGO);
            Transform rightTS = rightGO.transform;

            if (i % 2 == 1)
            {
                rightTS.SetParent(CutToRight);
            }
            else
            {
                rightTS.SetParent(CutToLeft);
            }

            rightTS.gameObject.name = "Line" + i.ToString();

            rightTS.localPosition = new Vector3(0, 108 * i, 0);
            rightTS.localRotation = LineGO.transform.localRotation;
            
            rightTS.localScale = Vector3.one;

            #endregion

        }
    }
}
