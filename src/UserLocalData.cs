/*
 * Persists player settings, best score, challenge results and a game count in PlayerPrefs. Each
 * setting type maps through mDataInfoDic to a key, and to a default used when nothing is stored.
 * Booleans are written as 1 or 0, and every write calls PlayerPrefs.Save at once. The first
 * GetSetting call may switch the music and sound defaults to off.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs a PlayerPrefs key with the value returned when that key has never been written.
/// </summary>
public class DataInfo
{
    public string Key;
    public int DefaultValue;
    public DataInfo(string _key, int _default)
    {
        Key = _key;
        DefaultValue = _default;
    }
}

public class UserLocalData : Singleton<UserLocalData>
{
    private int mUnDeathDefault = 0;
    private int mBestScoreDefault = 0;
    private Dictionary<UserLocalDataType, string> mTypeName = new Dictionary<UserLocalDataType, string>()
    {
        {UserLocalDataType.BestScore, "BestScore" },
        {UserLocalDataType.UnDeath , "UnDeath" },
    };
    private Dictionary<UserLocalDataType, DataInfo> mDataInfoDic = new Dictionary<UserLocalDataType, DataInfo>(){
        {UserLocalDataType.BestScore, new DataInfo("BestScore", 0)},
        {UserLocalDataType.UnDeath, new DataInfo("UnDeath" , 0)},
        {UserLocalDataType.MusicOn, new DataInfo("MusicOn", 1)},
        {UserLocalDataType.SoundOn , new DataInfo("SoundOn" , 1)},
        {UserLocalDataType.ShakeOn, new DataInfo("ShakeOn" , 1)},
        {UserLocalDataType.ChellengeLevel, new DataInfo("ChallengeLevel", 0)},
    };

    /// <summary>
    /// Set by the first GetSetting call, so the default adjustment runs once per instance.
    /// </summary>
    private bool initDefaultSetting = false;

    /// <summary>
    /// An unlisted type logs a warning and falls back to a single shared key, so writes for it
    /// still land in PlayerPrefs.
    /// </summary>
    private string CheckAndGetKey(UserLocalDataType type)
    {
        if (!mDataInfoDic.ContainsKey(type))
        {
            Debug.LogWarning("do not contains data info : " + type.ToString());
            return "__NOKEY";
        }
        return mDataInfoDic[type].Key;
    }

    public bool GetSetting(UserLocalDataType setting)
    {
        if (!initDefaultSetting)
        {
            // Only when the current quality compares at or below AppStore do MusicOn and SoundOn
            // default to 0, meaning off.
            if (QualityManager.CurrentQuality <= SpecialVersion.AppStore)
            {
                if (mDataInfoDic.ContainsKey(UserLocalDataType.MusicOn))
                {
                    mDataInfoDic[UserLocalDataType.MusicOn].DefaultValue = 0;
                }
                if (mDataInfoDic.ContainsKey(UserLocalDataType.SoundOn))
                {
                    mDataInfoDic[UserLocalDataType.SoundOn].DefaultValue = 0;
                }
            }
            initDefaultSetting = true;
        }
        DataInfo info = mDataInfoDic[setting];
        if (info != null)
        {
            // Only a stored 1 counts as true. Before any write, MusicOn reads its default of 1 and
            // so returns true, unless the adjustment above set that default to 0.
            return PlayerPrefs.GetInt(info.Key, info.DefaultValue) == 1;
        }
        else
        {
            Debug.LogWarning("do not contains data info : " + setting.ToString());
            return false;
        }
    }

    public void SetSetting(UserLocalDataType setting, bool value)
    {
        if (value)
        {
            SetSetting(setting, 1);
        }
        else
        {
            SetSetting(setting, 0);
        }
    }
    private void SetSetting(UserLocalDataType setting, int value)
    {
        PlayerPrefs.SetInt(CheckAndGetKey(setting), value);
        PlayerPrefs.Save();
    }

    public void SetChallengeState(int level, bool result)
    {
        if(result)
        {
            SetChallengeState(level, 1);
        }
        else
        {
            SetChallengeState(level, 0);
        }
    }
    public void SetChallengeState(int level, int result)
    {
        var info = mDataInfoDic[UserLocalDataType.ChellengeLevel];
        // Each level gets its own key, so level 3 is stored under "ChallengeLevel3". Unwritten
        // levels read the default 0, which means false.
        PlayerPrefs.SetInt(info.Key + level.ToString(), result);
        PlayerPrefs.Save();
    }
    public bool GetChallengeState(int level)
    {
        var info = mDataInfoDic[UserLocalDataType.ChellengeLevel];
        var state = PlayerPrefs.GetInt(info.Key + level.ToString(), info.DefaultValue);

        return state == 1;
    }


    public int GetBestScore()
    {
        string key = CheckAndGetKey(UserLocalDataType.BestScore);
        // Reads with mBestScoreDefault rather than the table's default; both are 0.
        return PlayerPrefs.GetInt(key, mBestScoreDefault);
    }
    public void SetBestScore(int score)
    {
        PlayerPrefs.SetInt(CheckAndGetKey(UserLocalDataType.BestScore), score);
        PlayerPrefs.Save();
    }

    public int GetNumberOfGame()
    {
        return PlayerPrefs.GetInt("NumberOfGame", 0);
    }
    public void AddNumberOfGame()
    {
        // Reads, increments, then writes: a stored 4 becomes 5, and a first call stores 1.
        int num = GetNumberOfGame();
        PlayerPrefs.SetInt("NumberOfGame", ++num);
        PlayerPrefs.Save();
    }
}
