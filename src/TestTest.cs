/*
 * Drives a startup sequence from Update using static flags, so each step runs once per process
 * even if the component is recreated. Once Platform.GetTimeLeft drops below zero, an interstitial
 * is shown, and the daily-bonus dialog appears when GetBonusCount allows a claim. Keys D and R
 * open the bonus and rate dialogs by hand. Escape closes whichever of them is open or otherwise
 * opens the exit dialog.
 */
using Doodle;
using UnityEngine;

/// <summary>
/// 测试
/// </summary>
public class TestTest : MonoBehaviour
{
    private DialogRate dialogRate = null;
    private DialogDailyBonus dialogDailyBonus = null;

    void Update()
    {
        // GetTimeLeft returns -1 with no activity, so this check passes on the first frame in that
        // case.
        if (!isFakeLoadingHided && Platform.GetTimeLeft() < 0)
        {
            isFakeLoadingHided = true;
        }
        if (isFakeLoadingHided && !isFullScreeShowed)
        {
            isFullScreeShowed = true;
            Platform.ShowAdsInterstitial();
        }

        // GetBonusCount is polled every frame, querying server time each time, until it returns 0
        // or more.
        if (isFakeLoadingHided && !isDailyBonusShowed && Platform.GetBonusCount() >= 0)
        {
            isDailyBonusShowed = true;
            dialogDailyBonus = UIWindowBase.ShowStatic("DoodleHelper/dialogDailyBonus") as DialogDailyBonus;
            dialogDailyBonus.SetOnDestroyAction(delegate ()
            {
                dialogDailyBonus = null;
                Debug.Log("dialogDailyBonus onDestroy action callback!");
            });
        }

        if (Input.GetKeyUp(KeyCode.D))
        {
            dialogDailyBonus = UIWindowBase.ShowStatic("DoodleHelper/dialogDailyBonus") as DialogDailyBonus;
            // The destroy callback clears the field, so once this dialog is gone Escape falls
            // through to the next choice.
            dialogDailyBonus.SetOnDestroyAction(delegate ()
            {
                dialogDailyBonus = null;
                Debug.Log("dialogDailyBonus onDestroy action callback!");
            });
        }

        if (Input.GetKeyUp(KeyCode.R))
        {
            dialogRate = UIWindowBase.ShowStatic("DoodleHelper/dialogRate") as DialogRate;
            dialogRate.SetOnDestroyAction(delegate ()
            {
                dialogRate = null;
                Debug.Log("dialograte onDestroy action callback!");
            });
        }

        if(Input.GetKeyUp(KeyCode.Escape))
        {
            // The daily-bonus dialog takes priority over the rate dialog. Only when neither is
            // open does Escape show the exit dialog.
            if (dialogDailyBonus != null)
            {
                dialogDailyBonus.Dismiss();
            }
            else if (dialogRate != null)
            {
                dialogRate.Dismiss();
            }
            else
            {
                UIWindowBase.ShowStatic("DoodleHelper/dialogExit");
            }
        }
    }

    private static bool isDailyBonusShowed = false;
    private static bool isFullScreeShowed = false;
    private static bool isFakeLoadingHided = false;
}
