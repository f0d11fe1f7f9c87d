using UnityEngine;

namespace Doodle
{
    /// <summary>
    /// Asks the player to rate the game. Rate opens the store's rating through Platform; Later
    /// just closes. Destroyed when hidden, so each showing starts fresh.
    /// </summary>
    public class DialogRate : Dialog
    {
        public override int Key()
        {
            return (int)WindowID.Dialog_Rating;
        }

        public override void OnAwakeInit()
        {
            windowData.destroyAfterHide = true;
        }

        public void Rate()
        {
            if (!Enable)
            {
                return;
            }

            SoundManager.PlaySound(SoundManager.SOUND_BUTTON);
            Platform.Rating();
            Dismiss();
        }

        public void Later()
        {
            if (!Enable)
            {
                return;
            }

            SoundManager.PlaySound(SoundManager.SOUND_BUTTON);
            Dismiss();
        }
    }
}
