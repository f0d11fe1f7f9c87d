/*
 * Tracks daily logins in PlayerPrefs: the last login time is kept as a string and compared by
 * calendar day with the current local time, and each LoginToday call adds one to the day count.
 */
using UnityEngine;

public class LoginManager : SingletonUnity<LoginManager> {

	private static string mLoginDays_Key = "LoginDays";
	public static int LoginNumberOfDay {
		get {
			return PlayerPrefs.GetInt(mLoginDays_Key, 0);
		}
		set {
			PlayerPrefs.SetInt(mLoginDays_Key, value);
		}
	}

	private static string mLastLoginTime_Key = "LastLoginTime";
	private static string LastLoginTimeStr {
		get {
			return PlayerPrefs.GetString(mLastLoginTime_Key, string.Empty);
		}
		set {
			PlayerPrefs.SetString(mLastLoginTime_Key, value);
		}
	}
	
	private bool CheckIsOneDay(System.DateTime time1, System.DateTime time2) {
		// Only year, month and day are compared, so 23:59 and 00:01 the next day count as
		// different days.
		return System.DateTime.Compare(new System.DateTime(time1.Year, time1.Month, time1.Day),
		                               new System.DateTime(time2.Year, time2.Month, time2.Day)) == 0;
	}
	
	public bool IsFirstLoginToday() {
		// No stored time counts as a first login, and so does a stored string that cannot be
		// parsed.
		if (LastLoginTimeStr == string.Empty) {
			return true;
		}
		System.DateTime lastTime;
		if (System.DateTime.TryParse(LastLoginTimeStr, out lastTime)) {
			return !CheckIsOneDay(lastTime, System.DateTime.Now);
		} else {
			return true;
		}
	}

	/// <summary>
	/// LoginToday does not check IsFirstLoginToday itself, so callers that call it twice in a day
	/// add two to the count.
	/// </summary>
	public void LoginToday() {
		LastLoginTimeStr = System.DateTime.Now.ToString();
		LoginNumberOfDay ++;
	}
}
