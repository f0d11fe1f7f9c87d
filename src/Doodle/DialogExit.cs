using UnityEngine;

namespace Doodle
{
    /// <summary>
    /// Asks whether to leave the game: Quit quits, Cancel closes the dialog. Destroyed when hidden.
    /// </summary>
    public class DialogExit : Dialog
    {
        public override int Key()
        {
            return (int)WindowID.Dialog_Exit;
        }

        public override void OnAwakeInit()
        {
            windowData.destroyAfterHide = true;
        }

        public void Quit()
        {
            SoundManager.PlaySound(SoundManager.SOUND_BUTTON);
            Application.Quit();
        }

        public void Cancel()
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
