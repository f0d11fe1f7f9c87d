/*
 * Keeps persistent play counters in PlayerPrefs and decides when the rating prompt may be shown.
 * Awake subscribes to the game-over, challenge-over and level-over messages; each of them runs
 * NumberOfGameAdd, which raises the total game count. Games played outside Challenge mode also
 * raise a counter that sets the challenge notice once it reaches 5 and unfinished challenges
 * remain. RateUsCanAppear compares the total game count with the threshold picked by
 * CurrentNumberOfRateIndex, and AddRateNumberLevel moves on to the next threshold.
 */
using UnityEngine;

public class GameStatistics : SingletonUnity<GameStatistics> {

    private int mTotalGameTime = 0;
    private int mCurrentGameTime = 0;
    /// <summary>
    /// Ascending total-game thresholds for the rating prompt, indexed by CurrentNumberOfRateIndex;
    /// an index past the end turns the prompt off.
    /// </summary>
    private int[] mNumberOfRateAppear = new int[] { 5, 25, 100, 200, 500 }; 

    private static string currentNumberOfRateIndex_Key = "CurrentNumberOfRateIndex";
    /// <summary>
    /// Position in mNumberOfRateAppear, stored in PlayerPrefs and starting at 0.
    /// </summary>
    public int CurrentNumberOfRateIndex {
        get {
            return PlayerPrefs.GetInt(currentNumberOfRateIndex_Key, 0);
        }
        set {
            PlayerPrefs.SetInt(currentNumberOfRateIndex_Key, value);
        }
    }

    private static string totalNumberOfGame_Key = "TotalNumberOfGame";
    
    private static string totalGamePlayTime_Key = "TotalGamePlayTime";
    
    private static string numberOfGameFromLastChallenge_Key = "NumberOfGameFromLastChallenge";
    

    private static string isAlreadyRate_key = "IsAlreadyRate";
    public bool HaveRate {
        get {
            // Stored as an int flag where 1 means rated and anything else means not rated.
            return PlayerPrefs.GetInt(isAlreadyRate_key, 0) == 1 ? true : false;
        }
    }

    public void ChangeRateState(bool isRate = true) {
        PlayerPrefs.SetInt(isAlreadyRate_key, isRate ? 1 : 0);
    }

    /// <summary>
    /// Example: at index 1 the prompt may appear once TotalNumberOfGame is 25 or more; after five
    /// AddRateNumberLevel calls the index is 5 and this stays false.
    /// </summary>
    public bool RateUsCanAppear {
        get { 
            if (HaveRate) {
                return false;
            }
            if (CurrentNumberOfRateIndex >= mNumberOfRateAppear.Length) {
                return false;
            } else {
                return TotalNumberOfGame >= mNumberOfRateAppear[CurrentNumberOfRateIndex];
            }
        }
    }
    
    public int TotalNumberOfGame {
        get {
            return PlayerPrefs.GetInt(totalNumberOfGame_Key, 0);
        }
        set {
            PlayerPrefs.SetInt(totalNumberOfGame_Key, value);
        }
    }
    
    public float TotalGamePlayTime {
        get {
            return PlayerPrefs.GetFloat(totalGamePlayTime_Key, 0);
        }
        set {
            PlayerPrefs.SetFloat(totalGamePlayTime_Key, value);
        }
    }
    
    public int NumberOfGameFromLastChallenge {
        get {
            return PlayerPrefs.GetInt(numberOfGameFromLastChallenge_Key, 0);
        }
        set {
            PlayerPrefs.SetInt(numberOfGameFromLastChallenge_Key, value);
        }
    }
    
    protected override void Awake() {
        base.Awake();
        Messenger.AddListener(MsgType.OnGameOver, OnGameOver);
        Messenger.AddListener(MsgType.OnChallengeOver, OnChallengeOver);
        Messenger.AddListener(MsgType.OnLevelOver, OnLevelOver);
    }

    /// <summary>
    /// Removes the three subscriptions made in Awake so the messenger stops calling into this
    /// object while it is disabled.
    /// </summary>
    void OnDisable() {
        Messenger.RemoveListener(MsgType.OnGameOver, OnGameOver);
        Messenger.RemoveListener(MsgType.OnChallengeOver, OnChallengeOver);
        Messenger.RemoveListener(MsgType.OnLevelOver, OnLevelOver);
    }
    
    void NumberOfGameAdd() {
        TotalNumberOfGame++;
        // Challenge games only raise the total, so the counter since the last challenge measures
        // non-challenge play.
        if (Game.Instance.GetGameMode() != GameMode.Challenge) {
            NumberOfGameFromLastChallenge++;
            // The notice is set on every qualifying game from the fifth one on, not only once.
            if (NumberOfGameFromLastChallenge >= 5 
                && ChallengeManager.FinishChallengeCount < ChallengeManager.ChallengeCount) {
                ChallengeManager.Instance.SetNotice();
            }
        }
    }

    public void AddRateNumberLevel() {
        CurrentNumberOfRateIndex ++;
    }

    public void OnGameOver(){
        NumberOfGameAdd();
    }

    public void OnChallengeOver() {
        NumberOfGameAdd();
    }

    public void OnLevelOver() {
        NumberOfGameAdd();
    }
}
