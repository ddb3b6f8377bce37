/*
 * Shows a localized caption for another app chosen by appId. On tap it launches that app if it is
 * installed, or else opens its download URL, and logs an analytics event either way. Display
 * events are logged from Awake only until the first Start of any instance, because isLogged is
 * static and shared by all instances.
 */
using UnityEngine;
using UnityEngine.UI;
using JALMENIA.GoogleDoc;

[ExecuteInEditMode]
public class AdBlock : MonoBehaviour {
	static bool isLogged = false;

	#region Private variables
	public AppInfo.ID appId;
	public Text appLabel;
	public Image appIcon;
	public Image freeImage;
	#endregion

	#region Private Methods
	public void Awake () {
		Localize();
		Localization.OnLanguageChanged += Localization_OnLanguageChanged;

		if(!isLogged) {
			if(AppInfo.Get(appId).isAppInstalled) {
				GA.LogEvent("About Apps", appId.ToString(), "Installed", 0);
			} else {
				GA.LogEvent("About Apps", appId.ToString(), "Show Ad", 0);
			}
		}
	}

	public void Start() {
		isLogged = true;
	}

	public void OpenAppUrl() {
		if(AppInfo.Get(appId).isAppInstalled) {
			GA.LogEvent("About Click", appId.ToString(), "Open App", 0);
			AppInfo.StartAppIfInstalled(AppInfo.Get(appId));
		} else {
			GA.LogEvent("About Click", appId.ToString(), "Click Ad", 0);
			Application.OpenURL(AppInfo.Get(appId).appDownloadURL);
		}
	}
	#endregion

	#region Localization
	LangCode? mLanguage = null;

	public void Localize() {
		// A null cache, as on the first call, never matches, so the caption is always set at least
		// once.
		if(mLanguage == MyLang.CurrentLanguage() && mLanguage != null) {
			return;
		}
		mLanguage = MyLang.CurrentLanguage();

		string caption = MyLang.Get(appId.ToString());
		if(appLabel) {
			appLabel.text = caption;
		} else {
			Debug.LogError("AppLabel == null, appId:" + appId);
		}
	}//Localize

	void Localization_OnLanguageChanged()
	{
		Debug.Log("Localization Chnaged: " + Localization.CurrentLanguage);
		Localize();
	}

	void OnEnable() {
		Localize();
	}
	void OnDestroy() {
		Localization.OnLanguageChanged -= Localization_OnLanguageChanged;
	}
	#endregion
}//class
