using UnityEngine;

public class ParticleSystemUnScalePlay : MonoBehaviour {
    public ParticleSystem ps;
    private void Update()
    {
        // Away from normal time scale, the particles advance by real time so slow motion or pause
        // does not hold them back.
        if (Time.timeScale != 1)
        {
            ps.Simulate(Time.unscaledDeltaTime, false, false);
            ps.Play();
        }
    }
}
