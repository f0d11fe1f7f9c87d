/*
 * Holds the player's point balance and the total points spent in PlayerPrefs. Gain adds points,
 * and Consume subtracts them only when enough are held. Each change to the balance broadcasts the
 * new total, with separate messages for the amount gained or spent.
 */
using UnityEngine;

public class PointManager : SingletonUnity<PointManager> {

	public static string gamePoint_Key = "GamePoint";
	public static int GamePoint {
		get {
			return PlayerPrefs.GetInt(gamePoint_Key, 0);
		}
		set {
			PlayerPrefs.SetInt(gamePoint_Key, value);
			// The new value is read back from PlayerPrefs, so listeners get the stored total.
			Messenger.Broadcast<int>(MsgType.OnGamePointChange, GamePoint);
		}
	}

	public static string gamePointConsume_Key = "GamePointConsume";
	public static int GamePointConsume {
		get {
			return PlayerPrefs.GetInt(gamePointConsume_Key, 0);
		}
		set {
			PlayerPrefs.SetInt(gamePointConsume_Key, value);
		}
	}

	public void Gain(int point) {
		// Two messages follow: OnGamePointChange from the setter with the total, then OnGainPoint
		// with the amount.
		GamePoint += point;
        Messenger.Broadcast<int>(MsgType.OnGainPoint, point);
	}

	public void GainPointByScore(int score) {
        int point = score;

        Gain(point);
	}

    public bool Consume(int point) {
        // Example: with 10 points, Consume(15) returns false and changes nothing; Consume(4)
        // leaves 6 and adds 4 to GamePointConsume.
        if (GamePoint < point) {
            return false;
        } else {
            GamePoint -= point;
            GamePointConsume += point;
            Messenger.Broadcast<int>(MsgType.OnConsumePoint, point);
            return true;
        }
    }
}
