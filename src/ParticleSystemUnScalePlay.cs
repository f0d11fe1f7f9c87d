using UnityEngine;

public class ParticleSystemUnScalePlay : MonoBehaviour {
    public ParticleSystem ps;
    private void Update()
    {
        // Away from normal time scale, the particles advance by real time so slow motion or pause
        // does not hold them back: the playing system advances by scaled time, and the rest is
        // stepped here.
        if (Time.timeScale != 1)
        {
            ps.Simulate(Time.unscaledDeltaTime - Time.deltaTime, false, false);
            ps.Play();
        }
    }
}
