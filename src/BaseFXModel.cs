using UnityEngine;


/// <summary>
/// FXModel
/// support for using the same prefab
/// </summary>
public class BaseFXModel : PoolInstanceWithType {


    [HideInInspector]
    public Transform mTransform;

    [HideInInspector]
    public Rigidbody mRigidbody;

    /// <summary>
    /// 生命周期计时器
    /// </summary>
    private float lifeTimer = 0;

    /// <summary>
    /// 种类游戏物体
    /// </summary>
    public GameObject[] TypeGO;
    /// <summary>
    /// typeCount is static and set once, from TypeGO on the first model of any subclass that wakes;
    /// later models never change it.
    /// </summary>
    private static bool initCount = false;

    /// <summary>
    /// 自动销毁开关
    /// </summary>
    public bool AutoDestroy = true;

    /// <summary>
    /// 生命周期
    /// </summary>
    public float LifeTime = 2f;

    /// <summary>
    /// 若需要在死亡后做出相关操作
    /// </summary>
    public bool needDoActionAfterSnakeDeath = false;

    /// <summary>
    /// 在死亡后是否销毁
    /// </summary>
    public bool disableAfterSnakeDeath = false;

    /// <summary>
    /// 在死亡后，移动速度加成或减成
    /// </summary>
    public float speedUpAfterSnakeDeath = 1f;

    public static int typeCount = 0;
    protected virtual void Awake() {
        mTransform = GetComponent<Transform>();
        mRigidbody = GetComponent<Rigidbody>();
        if (!initCount) {
            typeCount = TypeGO.Length;
            initCount = true;
        }
    }

    // OnEnable is called when each time created
    protected virtual void OnEnable() {
        // Each time the model is enabled it starts a new life at rest, so no timer or speed
        // carries over from before.
        lifeTimer = 0;
        mRigidbody.velocity = Vector3.zero;
        if (SingletonUnity<BaseFXModelManager>.Instance != null) {
            // Registering can make the manager destroy its oldest model when the screen limit is
            // reached.
            SingletonUnity<BaseFXModelManager>.Instance.Register(this);
        }
    }

    protected virtual void OnDisable() {
        if (SingletonUnity<BaseFXModelManager>.Instance != null) {
            SingletonUnity<BaseFXModelManager>.Instance.UnRegister(this);
        }
    }

    // Update is called once per frame
    protected virtual void Update() {
        if (AutoDestroy) {
            lifeTimer += Time.deltaTime;
            // With LifeTime 2 at 60 frames per second, the model is destroyed after about 120
            // frames.
            if (lifeTimer >= LifeTime) {
                Destroy();
            }
        }

    }

    /// <summary>
    /// 设置特效的种类
    /// </summary>
    /// <param name="type"></param>
    public void SetShowType(int type) {
        for (int i = 0; i < TypeGO.Length; i++) {
            if (TypeGO[i].activeSelf) {
                TypeGO[i].SetActive(false);
            }
        }
        // An out-of-range type shows the nearest valid look: with three entries, 5 shows entry 2
        // and -1 shows entry 0.
        type = Mathf.Clamp(type, 0, TypeGO.Length - 1);
        TypeGO[type].SetActive(true);
    }

    /// <summary>
    /// 死亡后执行动作
    /// </summary>
    public void DoAfterSnakeDeath() {
        //不需要执行就返回
        if (!needDoActionAfterSnakeDeath) {
            return;
        }
        if (disableAfterSnakeDeath) {
            Destroy();
        } else {
            // Scales the current velocity: 1 leaves it as is, 0.5 halves it and 0 stops the model.
            mRigidbody.velocity *= speedUpAfterSnakeDeath;
        }
        
    }
}
