/*
 * Keeps install age and run counters in PlayerPrefs, all measured in whole days since a fixed
 * reference date from GetToday. Start touches each counter once. The static caches make the run
 * counters go up only once per process, because later calls return the cached value. GetDaysStr
 * and IntToStrRange turn counts into coarse bucket labels.
 */
using UnityEngine;
using System;

public class DaysFromInstall : MonoBehaviour {

	static int runVersionCount = -1;
	static int runTotalCount = -1;
	static int runDayCount = -1;
	static int lastRunDate = -1;

	// Use this for initialization
	void Start () {
		GetDays ();
		GetRunVersionCount ();
		GetRunTotalCount ();
		GetRunDayCount ();
	}
	
	public static int GetToday() {
		DateTime dt0 = new DateTime (2016, 1, 1);
		int val = (DateTime.Now - dt0).Days;
		return val;
	}


	public static int GetDays(string paramName = "InstallDay") {
		int today = GetToday ();
		int installDay = PlayerPrefs.GetInt (paramName, -1);
		// A missing key reads as -1, so the first call stores today and reports 0 days; a stored 0
		// is also treated as unset.
		if (installDay <= 0) {
			installDay = today;
			PlayerPrefs.SetInt (paramName, installDay);
		}
		return today - installDay;
	}

	public static int GetRunVersionCount() {
		// The -1 sentinel means not yet loaded: the first call reads the stored count, adds one
		// and saves it, so a stored 4 gives 5 for every later call.
		if (runVersionCount < 0) {
			// Keyed per app version, so a version never seen before starts again at 1.
			string key = "RCNT_" + AppVersion.Version;
			runVersionCount = PlayerPrefs.GetInt (key, 0);
			runVersionCount++;
			PlayerPrefs.SetInt (key, runVersionCount);
		}
		return runVersionCount;
	}

	public static int GetRunTotalCount() {
		if (runTotalCount < 0) {
			string key = "RCNT";
			runTotalCount = PlayerPrefs.GetInt (key, 0);
			runTotalCount++;
			PlayerPrefs.SetInt (key, runTotalCount);
		}
		return runTotalCount;
	}

	public static int GetRunDayCount() {
		int today = GetToday ();
		if (runDayCount < 0) {
			runDayCount = PlayerPrefs.GetInt ("RDCNT", 0);
			lastRunDate = PlayerPrefs.GetInt ("LASTD", 0);
		}

		// Counts distinct days with a run: two calls on the same day add only one, and a clock set
		// backwards adds nothing.
		if (today > lastRunDate) {
			runDayCount++;
			lastRunDate = today;
			PlayerPrefs.SetInt ("RDCNT", runDayCount);
			PlayerPrefs.SetInt ("LASTD", lastRunDate);
		}

		return runDayCount;
	}

	public static string GetDaysStr() {
		string sdays = string.Empty;
		int days = GetDays ();
		// Upper bounds are exclusive: 7 days gives day_5-9, 364 gives day_180-365, and 365 or more
		// gives day_366.
		if (days < 5) {
			sdays = string.Empty + days;
		} else if (days < 10) {
			sdays = "5-9";
		} else if (days < 20) {
			sdays = "10-19";
		} else if (days < 30) {
			sdays = "20-29";
		} else if (days < 60) {
			sdays = "30-60";
		} else if (days < 90) {
			sdays = "60-90";
		} else if (days < 180) {
			sdays = "90-180";
		} else if (days < 365) {
			sdays = "180-365";
		} else {
			sdays = "366";
		}
		return "day_" + sdays;
	}

	/// <summary>
	/// 42 gives 20-50 and 500 or more gives 500-9999, while values below 5, negatives included,
	/// come back as their own digits.
	/// </summary>
	public static string IntToStrRange(int value) {
		string res = string.Empty;
		if (value < 5) {
			res = string.Empty + value;
		} else if (value < 10) {
			res = "5-9";
		} else if (value < 20) {
			res = "10-20";
		} else if (value < 50) {
			res = "20-50";
		} else if (value < 100) {
			res = "50-100";
		} else if (value < 500) {
			res = "100-500";
		} else {
			res = "500-9999";
		}
		return res;
	}
}
