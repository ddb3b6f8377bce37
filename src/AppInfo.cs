using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The app catalogue: this free app, its full version and the sister apps the AdBlocks show. The
/// links are placeholders that point at no real store page.
/// </summary>
public class AppInfo {
	public enum ID { PuzzleFree, PuzzleFull, KidsColoring, KidsMemory, KidsPiano }

	const string StoreURL = "https://play.google.com/store/apps/details?id=";

	public ID id;
	public string appNameExt;
	public string bundleId;
	public string websiteLink = "https://example.com/";
	public string googleAnalyticsTrackingCode = "UA-00000000-1";
	public AppInfo fullVersionAppInfo;

	static Dictionary<ID, AppInfo> apps = new Dictionary<ID, AppInfo>();

	static AppInfo() {
		Add(ID.PuzzleFull, "puzzle_full", null);
		Add(ID.PuzzleFree, "puzzle_free", Get(ID.PuzzleFull));
		Add(ID.KidsColoring, "kids_coloring", null);
		Add(ID.KidsMemory, "kids_memory", null);
		Add(ID.KidsPiano, "kids_piano", null);
	}

	static void Add(ID id, string appNameExt, AppInfo fullVersionAppInfo) {
		apps[id] = new AppInfo { id = id, appNameExt = appNameExt, bundleId = "com.example." + appNameExt, fullVersionAppInfo = fullVersionAppInfo };
	}

	public static AppInfo Get(ID id) {
		return apps[id];
	}

	public static AppInfo CurrentAppInfo {
		get { return Get(ID.PuzzleFree); }
	}

	/// <summary>
	/// The store page with the referrer parameters that tell which app sent the user.
	/// </summary>
	public string appDownloadURL {
		get { return StoreURL + bundleId + GA.GetGooglePlayParamString("AdBlock"); }
	}

	/// <summary>
	/// No other app can be asked for or started from here, so none counts as installed.
	/// </summary>
	public bool isAppInstalled {
		get { return false; }
	}

	public bool StartAppIfInstalled() {
		Debug.Log("* StartAppIfInstalled: " + bundleId + ", installed: " + isAppInstalled);
		return isAppInstalled;
	}

	public static bool StartAppIfInstalled(AppInfo appInfo) {
		return appInfo.StartAppIfInstalled();
	}

	public static string AllAppsUrl {
		get { return "https://example.com/apps"; }
	}

	public static string LongAppNameStr {
		get { return MyLang.Get(CurrentAppInfo.id.ToString()); }
	}

	public static string AppRateURL {
		get { return StoreURL + CurrentAppInfo.bundleId; }
	}

	public static string AppPurchaseURL {
		get { return StoreURL + CurrentAppInfo.fullVersionAppInfo.bundleId + GA.GetGooglePlayParamString("Purchase"); }
	}

	public static string AppNameExt {
		get { return CurrentAppInfo.appNameExt; }
	}

	/// <summary>
	/// Only the full app's own build is the full version; this build is the free app.
	/// </summary>
	public static bool IsFullVersion {
		get { return CurrentAppInfo.id == ID.PuzzleFull; }
	}

	public static bool IsInAppPurchaseSupported {
		get { return false; }
	}

	public static bool IsProfilerOn { get; set; }
}
