/*
 * Reports TotalNumberOfGame from the GameStatistics singleton as this achievement's current value,
 * unchanged.
 */
using UnityEngine;

namespace Achievement
{
    public class AchievementItem_Play : AchievementBase
    {
        public override int Current
        {
            get
            {
                return SingletonUnity<GameStatistics>.Instance.TotalNumberOfGame;
            }
        }
    }
}
