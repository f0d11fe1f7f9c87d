using UnityEngine;

/// <summary>
/// Pooled effect that tracks itself in FXManager while enabled and, if AutoDestroy is set, returns
/// itself after LifeTime seconds.
/// </summary>
public class BaseFX : PoolInstanceWithType
{
    public ParticleSystem ps;

    private float lifeTimer = 0f;

    public Transform mTransform;

    public bool AutoDestroy = true;
    public float LifeTime = 2;

    public bool useRealTime;

    public BaseFX() { }

    void Awake()
    {
        mTransform = GetComponent<Transform>();
    }

    protected virtual void OnEnable()
    {
        // Pooled instances are re-enabled, so each use restarts the timer.
        lifeTimer = 0f;
        if (FXManager.Instance != null)
            FXManager.Instance.Register(this);
    }

    void OnDisable()
    {
        if (FXManager.Instance != null)
            FXManager.Instance.UnRegister(this);
    }

    protected virtual void Update()
    {
        if (AutoDestroy)
        {
            // This is scaled time, even when useRealTime is set, so at timeScale 0 the effect
            // never expires.
            lifeTimer += Time.deltaTime;
            if (lifeTimer >= LifeTime)
            {
                Destroy();
                return;
            }
        }

        if (useRealTime && ps != null && ps.isPlaying)
        {
            // The playing system also advances by scaled time, so only the real time that scaled
            // time misses is stepped here. Simulate pauses the system after stepping it, so Play
            // must follow to keep isPlaying true next frame.
            ps.Simulate(Time.unscaledDeltaTime - Time.deltaTime, restart: false, fixedTimeStep: false);
            ps.Play();
        }
    }

    public void DestroyAfterSeconds(float second)
    {
        // Invoke finds the method by name, so renaming Destroy breaks this.
        Invoke("Destroy", second);
    }

    public void SetFXRate(int rate)
    {
        ps.emissionRate = rate;
    }
}
