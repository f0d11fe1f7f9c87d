/*
 * Reports one less than LevelManager.CurrentLevel as the current value, so a current level of 5
 * gives 4.
 */
using UnityEngine;

namespace Achievement {
    public class AchievementItem_PassLevel : AchievementBase {
        public override int Current
        {
            get
            {
                return LevelManager.CurrentLevel-1;
            }
        }
    }
}
