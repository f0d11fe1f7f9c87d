/*
 * Reports PointManager.GamePointConsume as this achievement's current value, unchanged.
 */
using UnityEngine;

namespace Achievement
{
    public class AchievementItem_Point : AchievementBase
    {
        public override int Current
        {
            get
            {
                return PointManager.GamePointConsume;
            }
        }
    }
}
