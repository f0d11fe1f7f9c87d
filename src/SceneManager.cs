/*
 * Tracks which scene is active: CurrentSceneID is persisted and ChangeScene stores a new ID and
 * resets the game. Awake takes the level-mode scene from the stored ID unless that ID is the
 * endless-mode scene, in which case it uses 1.
 */
using UnityEngine;

public class SceneManager : SingletonUnity<SceneManager> {

	private static string CurrentSceneID_Key = "CurrentSceneID";
	public static int CurrentSceneID {
		get {
			return PlayerPrefs.GetInt(CurrentSceneID_Key, 0);
		}
		set {
			PlayerPrefs.SetInt(CurrentSceneID_Key, value);
		}
	}

    public int EndlessModeSceneID = 0;
    private int mLevelModeSceneID = 1;
    private int mLevelModeSceneIDMax = 5;

    protected override void Awake() {
		base.Awake();
		mLevelModeSceneID = 1;
		if (CurrentSceneID != EndlessModeSceneID) {
			mLevelModeSceneID = CurrentSceneID;
		}
    }

    public int LevelModeSceneID {
        get {
			return mLevelModeSceneID;
        }
        set {
            mLevelModeSceneID = value;
            // Values above the maximum wrap to 1, e.g. setting 6 with a maximum of 5 gives 1;
            // values below 1 are kept as given.
            if (mLevelModeSceneID > mLevelModeSceneIDMax) {
                mLevelModeSceneID = 1;
            }
		}
	}

    public void ChangeScene(int sceneID) {
        // The ID is stored before the reset so that code run by ResetGame reads the new scene.
        CurrentSceneID = sceneID;
        GameController.Instance.ResetGame();
    }
}
