using UnityEngine;

namespace Doodle
{
    /// <summary>
    /// The daily bonus: shows which day of the playing streak today's bonus is, and Claim stores
    /// it through Platform.SetBonusCount, the only place the bonus is claimed. Destroyed when
    /// hidden.
    /// </summary>
    public class DialogDailyBonus : Dialog
    {
        public UILabel DayLabel;

        public override int Key()
        {
            return (int)WindowID.Dialog_DailyBonus;
        }

        public override void OnAwakeInit()
        {
            windowData.destroyAfterHide = true;
        }

        /// <summary>
        /// GetBonusCount is the bonus count this claim would store (0 for the first ever), or -1
        /// when today's bonus is already taken.
        /// </summary>
        public override void OnShowWindow(WindowCoreData data = null)
        {
            base.OnShowWindow(data);

            int bonusCount = Platform.GetBonusCount();
            if (bonusCount >= 0)
            {
                DayLabel.text = string.Format("Day {0}", bonusCount + 1);
            }
            else
            {
                DayLabel.text = "Come back tomorrow";
            }
        }

        /// <summary>
        /// SetBonusCount keeps to one claim a day by itself, so a second claim on the same day
        /// changes nothing.
        /// </summary>
        public void Claim()
        {
            if (!Enable)
            {
                return;
            }

            SoundManager.PlaySound(SoundManager.SOUND_BUTTON);
            Platform.SetBonusCount();
            Dismiss();
        }
    }
}
