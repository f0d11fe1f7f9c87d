/*
 * Builds one achievement object per entry of DataManager's achievement data when the singleton
 * wakes, then serves those objects by ID. Each entry's Type picks an AchievementBase subclass
 * through a switch. The new object is initialised with its data row and stored under the ID it
 * reports. Lookups only work after Awake has run.
 */
using System.Collections.Generic;

public class AchievementManager : SingletonUnity<AchievementManager> {
    private Dictionary<int, Achievement.AchievementBase> achievementDic = new Dictionary<int, Achievement.AchievementBase>();
    private Dictionary<int, AchievementItemData> achievementDataDic;

    protected override void Awake() {
        base.Awake();

        achievementDataDic = DataManager.GetAchievementDataDic();

        foreach(KeyValuePair<int,AchievementItemData> data in achievementDataDic)
        {
            AchievementItemData itemData = data.Value;
            Achievement.AchievementBase achievementItem = null;
            // A Type with no case here leaves achievementItem null, so that entry gets no
            // achievement object.
            switch(itemData.Type)
            {
                case AchievementType.Challenge:
                    achievementItem = new Achievement.AchievementItem_Challenge();
                    break;
                case AchievementType.HighScore:
                    achievementItem = new Achievement.AchievementItem_HighScore();
                    break;
                case AchievementType.Play:
                    achievementItem = new Achievement.AchievementItem_Play();
                    break;
                case AchievementType.Point:
                    achievementItem = new Achievement.AchievementItem_Point();
                    break;
                case AchievementType.Revive:
                    achievementItem = new Achievement.AchievementItem_Revive();
                    break;
                case AchievementType.PassLevel:
                    achievementItem = new Achievement.AchievementItem_PassLevel();
                    break;
            }

            if(achievementItem != null)
            {
                // Init must run first because the key is read from the object's ID afterwards. Add
                // throws if two entries report the same ID.
                achievementItem.Init(itemData);
                achievementDic.Add(achievementItem.ID, achievementItem);
            }
        }
    }

    public Achievement.AchievementBase GetAchievementByID(int id)
    {
        // The indexer throws KeyNotFoundException for any ID that Awake did not build.
        return achievementDic[id];
    }
}
