/*
 * Settings page that loads the stored music, sound and vibration values into its toggles when it
 * is created, and writes each toggle change back to UserLocalData and into GameController. The
 * isInit flags let the first change call per setting apply silently; later calls give click,
 * vibration or music feedback.
 */
using UnityEngine;
using Prime31;

public class SettingMenuUIRoot : BaseView {
    private bool isInitVibrate;
    private bool isInitSound;
    private bool isInitMusic;

    public UIToggle MusicToggle;
    public UIToggle SoundToggle;
    public UIToggle ShakeToggle;

    void Awake() {
        isInitMusic = true;
        isInitSound = true;
        isInitVibrate = true;

        // Copies a setting's stored value into a toggle; applied once to each of the three
        // toggles.
        System.Action<UIToggle, UserLocalDataType> setting = (UIToggle toggle, UserLocalDataType aSetting) => {
            bool isSettingOn = Singleton<UserLocalData>.Instance.GetSetting(aSetting);
            toggle.value = isSettingOn;
        };

        setting(MusicToggle, UserLocalDataType.MusicOn);
        setting(SoundToggle, UserLocalDataType.SoundOn);
        setting(ShakeToggle, UserLocalDataType.ShakeOn);
    }

    public void SoundSettingChange() {
        SettingChange(UserLocalDataType.SoundOn);
        // GameController gets the value just saved, read back from UserLocalData.
        SingletonUnity<GameController>.Instance.SoundOn = Singleton<UserLocalData>.Instance.GetSetting(UserLocalDataType.SoundOn);
        if (isInitSound) {
            isInitSound = false;
            return;
        }
        else {
            SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);
        }
    }

    public void ShakeSettingChange() {
        SettingChange(UserLocalDataType.ShakeOn);
        SingletonUnity<GameController>.Instance.VibrateOn = Singleton<UserLocalData>.Instance.GetSetting(UserLocalDataType.ShakeOn);
        if (isInitVibrate) {
            isInitVibrate = false;
            return;
        }
        else {
            // Vibration feedback only when the setting was just turned on.
            if (SingletonUnity<GameController>.Instance.VibrateOn) {
                SingletonUnity<VibrateController>.Instance.LightVibrate();
            }
            SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);
        }
    }

    public void MusicSettingChange() {
        SettingChange(UserLocalDataType.MusicOn);
        SingletonUnity<GameController>.Instance.MusicOn = Singleton<UserLocalData>.Instance.GetSetting(UserLocalDataType.MusicOn);
        if (isInitMusic) {
            isInitMusic = false;
            return;
        }
        else {
            // Music starts or stops to match the new value, but not on the first call.
            if (SingletonUnity<GameController>.Instance.MusicOn) {
                SingletonUnity<Audio.AudioManager>.Instance.PlayBG();
            }
            else {
                SingletonUnity<Audio.AudioManager>.Instance.StopBG();
            }
            SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);
        }
    }

    /// <summary>
    /// Reads UIToggle.current, so it gives the intended value only inside a toggle change callback.
    /// </summary>
    void SettingChange(UserLocalDataType setting) {
        bool isSettingOn = UIToggle.current.value;

        Singleton<UserLocalData>.Instance.SetSetting(setting, isSettingOn);
    }

    /// <summary>
    /// Closes with a click sound; each change has already been saved, so nothing is written here.
    /// </summary>
    public void Quit() {
        SingletonUnity<Audio.AudioManager>.Instance.ButtonClick(false);
        CloseUI();
    }
}
