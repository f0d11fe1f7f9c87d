using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A global sound manager that play all sound of the game.
/// You can access it from everywhere by calling SoundManager.GetInstance()
/// All sounds need for the game must be registry at Awake()
/// </summary>
public class SoundManager : DDSingleton<SoundManager>
{
    /// <summary>
    /// stored all audioSource at runtime;
    /// </summary>
    private Dictionary<string, AudioSource> audioDic = new Dictionary<string, AudioSource>();

    public bool dontDestroy = true;
    public static string SOUND_BUTTON = "button";
    public static string SOUND_FAIL = "fail";

    /// <summary>
    /// play Sound by Name
    /// </summary>
    public static void PlaySound(string soundName, bool play=true, bool loop = false)
    {
        // Skipped when there is no instance or the "IsSoundOn" preference is off (default on);
        // stop requests are skipped too in that case.
        if (DDSingleton<SoundManager>.Instance == null || !DoodlePref.GetBoolValue("IsSoundOn", true)) return;
        DDSingleton<SoundManager>.Instance.playSound(soundName, play, loop);

    }

    protected override void InitOnAwake()
    {
        audioDic.Clear();
        // The key is each child's GameObject name; children without an AudioSource are skipped.
        for (var i = 0; i < transform.childCount; i++)
        {
            var childTransform = transform.GetChild(i);
            var childAudio = childTransform.GetComponent<AudioSource>();
            if (childAudio == null) continue;
            // On a duplicate name the first child keeps the key and later ones are only logged.
            if (audioDic.ContainsKey(childTransform.name))
            {
                Debug.LogError("two child have same name as :" + childTransform.name);
            }
            else
            {
                //registry a Sound
                audioDic.Add(childTransform.name, childAudio);
            }
        }
        if (dontDestroy)
            DontDestroyOnLoad(gameObject);
    }


    private void playSound(string soundKey, bool play, bool loop = false)
    {
        // Unknown keys are ignored without a log.
        if (!audioDic.ContainsKey(soundKey)) return;
        var audioSource = audioDic[soundKey];
        if (play)
        {
            // Set on every play, so a later non-looping play ends the looping of that source.
            audioSource.loop = loop;
            audioSource.Play();
        }
        else
        {
            audioSource.Stop();
        }
    }
}
