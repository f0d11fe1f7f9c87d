/*
 * Reports the player's best score, read from the UserLocalData singleton, as this achievement's
 * current value.
 */
using UnityEngine;

namespace Achievement {
    public class AchievementItem_HighScore : AchievementBase {
        public override int Current
        {
            get
            {
                return Singleton<UserLocalData>.Instance.GetBestScore();
            }
        }
    }
}
