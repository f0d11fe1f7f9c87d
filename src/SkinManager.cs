/*
 * Keeps per-skin state in PlayerPrefs integer flags, where each key is a prefix plus the skin ID
 * and 1 means set. The flags cover unlocked, first used, needs a notice, and achievement unlock
 * not yet noticed. skinItemDic, filled elsewhere, drives the loops that unlock achievement skins,
 * refresh item displays, and clear or query notices. The current skin ID is stored under a single
 * key and defaults to 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinManager : SingletonUnity<SkinManager> {

    public List<int> NeedToShowSkinItem = new List<int>();
    public Dictionary<int, UISkinItem> skinItemDic = new Dictionary<int, UISkinItem>();

    private static string SkinLock_Key = "SkinLock_";
    private static string CurrentSkin_Key = "CurrentSkinID";
    private static string UnlockButNotUse_Key = "SkinUnLockButNotUse_";
    private static string SkinNeedNotice_Key = "SkinNeedNotice_";

    private static string SkinNotUse_Key = "SkinNotUse_";


    /// <summary>
    /// Missing keys read as 0, so every skin starts locked.
    /// </summary>
    public bool IsUnLock(int SkinID){
        int result = PlayerPrefs.GetInt(SkinLock_Key + SkinID.ToString(), 0);
        return result == 1;
    }

    public void UnLockSkin(int SkinID){
        if (!IsUnLock(SkinID))
        {
            PlayerPrefs.SetInt(SkinLock_Key + SkinID.ToString(), 1);
            // The event is recorded only on the change from locked to unlocked.
            FlurryManager.RecordFlurry(Event_Resource.Resource_Skin, SkinID.ToString());
        }
    }

    public int GetCurrentSkinID(){
        return PlayerPrefs.GetInt(CurrentSkin_Key, 0);
    }

    public void SetCurrentSkinID(int skinID){
        PlayerPrefs.SetInt(CurrentSkin_Key, skinID);
       // The first selection of a skin marks it used and records a first-use event; later
       // selections only save the ID.
       if(!SkinAlreadyUse(skinID)){
            SetSkinUseState(skinID);
            FlurryManager.RecordFlurry(Event_Resource.Resource_FirstUseSkin, skinID.ToString());
        }
    }

    public UISkinItem GetSkinItemByID(int skinID)
    {
        // The indexer throws KeyNotFoundException for an ID not in skinItemDic.
        return skinItemDic[skinID];
    }

    public void ClearBuySkinNotice()
    {
        foreach (KeyValuePair<int, UISkinItem> kv in skinItemDic)
        {
            int skinID = kv.Key;
            UISkinItem item = kv.Value;
            // Only skins gained by buying have their notice flag cleared; the separate achievement
            // notice flag is left alone.
            if (item.GainWay == SkinGainWay.Buy)
            {
                CancelNotice(skinID);
            }
        }
    }

    public void ClearSkinNotice()
    {
        foreach (KeyValuePair<int, UISkinItem> kv in skinItemDic)
        {
            int skinID = kv.Key;
            UISkinItem item = kv.Value;
            CancelNotice(skinID);
        }
    }

    /// <summary>
    /// 更新通过成就解锁的皮肤
    /// </summary>
    public void UpdateAchievementSkinItem()
    {
        foreach (KeyValuePair<int, UISkinItem> kv in skinItemDic)
        {
            int skinID = kv.Key;
            UISkinItem item = kv.Value;
            if (item.GainWay == SkinGainWay.Achievement && item.IsUnLock() == false)
            { //判断皮肤是通过成就解锁的，且并没有解锁
                if (item.CanUnLock == true)
                {
                    // A newly unlocked achievement skin is queued in NeedToShowSkinItem and gets
                    // both the general notice flag and the achievement notice flag.
                    item.UnLock();
                    NeedToShowSkinItem.Add(skinID);
                    SetNotice(skinID);
                    SetAchievementSkinNeedNotice(skinID);
                }
            }
        }
    }

    public void UpdateAllSkinItemShow()
    {
        foreach(UISkinItem item in skinItemDic.Values){
            item.UpdateShow();
        }
    }

    /// <summary>
    /// 是否需要显示成就皮肤已解锁的通知
    /// </summary>
    public bool AchievementSkinNeedNotice(int skinID)
    {
        // GetInt without a default reads a missing key as 0, so the notice is off until it is set.
        return 1 == PlayerPrefs.GetInt(UnlockButNotUse_Key + skinID.ToString());
    }
    /// <summary>
    /// 设置成就皮肤已解锁的提示
    /// </summary>
    public void SetAchievementSkinNeedNotice(int skinID)
    {
        PlayerPrefs.SetInt(UnlockButNotUse_Key + skinID.ToString(), 1);
    }
    /// <summary>
    /// 取消成就皮肤已解锁的提示
    /// </summary>
    public void CancelAchievementSkinNeedNotice(int skinID)
    {
        PlayerPrefs.SetInt(UnlockButNotUse_Key + skinID.ToString(), 0);
    }

    public bool NeedNotice(int skinID)
    {
        return 1 == PlayerPrefs.GetInt(SkinNeedNotice_Key + skinID.ToString(), 0);
    }

    public void SetNotice(int skinID)
    {
        PlayerPrefs.SetInt(SkinNeedNotice_Key + skinID.ToString(), 1);
    }

    public void CancelNotice(int skinID)
    {
        PlayerPrefs.SetInt(SkinNeedNotice_Key + skinID.ToString(), 0);
    }
    /// <summary>
    /// 判断所有的皮肤，是否有需求要提醒玩家
    /// </summary>
    public bool AnySkinNeedNotice()
    {
        // Stops at the first skin whose notice flag is set.
        foreach(int skinKey in skinItemDic.Keys){
            if (NeedNotice(skinKey))
            {
                return true;
            }
        }
        return false;
    }

    public bool SkinAlreadyUse(int skinID)
    {
        return 1 == PlayerPrefs.GetInt(SkinNotUse_Key + skinID.ToString(), 0);
    }

    public void SetSkinUseState(int skinID)
    {
        // Skin 0 is never marked, so SkinAlreadyUse(0) stays false.
        if (skinID == 0)
            return;
        PlayerPrefs.SetInt(SkinNotUse_Key + skinID.ToString(), 1);
    }

}
