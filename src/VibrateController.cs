/*
 * Offers three vibration strengths as preset durations passed to the platform call, and only
 * vibrates while the user's shake setting is on.
 */
using UnityEngine;

public class VibrateController : SingletonUnity<VibrateController> {

    private long lightVibrateTime = 20;
    private long middleVibrateTime = 50;
    private long heavyVibrateTime = 100;

    public void Vibrate() {
        LightVibrate();
    }

    public void LightVibrate() {
        Vibrate(lightVibrateTime);
    }

    public void MiddleVibrate() {
        Vibrate(middleVibrateTime);
    }

    public void HeavyVibrate() {
        Vibrate(heavyVibrateTime);
    }

    private void Vibrate(long time) {
        // The setting is read on every call, so a change applies to the next vibration.
        bool isVibrate = UserLocalData.Instance.GetSetting(UserLocalDataType.ShakeOn);
        if (isVibrate) {
            Platform.Vibrate(time);
        }
    }
}
