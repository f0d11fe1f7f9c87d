/*
 * Reports GameController.TotalReviveCount as this achievement's current value, unchanged.
 */
using UnityEngine;

namespace Achievement {
    public class AchievementItem_Revive : AchievementBase {
        public override int Current
        {
            get
            {
                return GameController.TotalReviveCount;
            }
        }
    }
}
