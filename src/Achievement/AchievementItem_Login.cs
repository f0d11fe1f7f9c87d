/*
 * Reports LoginManager.LoginNumberOfDay as this achievement's current value, unchanged.
 */
using UnityEngine;

namespace Achievement
{
    public class AchievementItem_Login : AchievementBase
    {
        public override int Current
        {
            get
            {
                return LoginManager.LoginNumberOfDay;
            }
        }
    }
}
