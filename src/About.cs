/*
 * Backs an About dialog. Start fills a version label, and each click handler logs an event through
 * GA and then sends a link through OpenURL. OpenURL either opens the link directly or, when
 * useParentalGate is set, passes it to a ParentalGateOpenURL component on the same object.
 * ParentalGateAccept and ParentalGateCancel are message targets reached by name, and an accept
 * closes the dialog's MyPopup after closeDialogDelay seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class About : MonoBehaviour {
	public Text labelVersion;
	public bool useParentalGate;
	public float closeDialogDelay = 0.4f;

	// Use this for initialization
	void Start () {
		if (labelVersion) {
			// The localized VERSION_NO string is used as a format string, where {0} receives
			// AppVersion.Version and {1} the full or free label.
			string splvl = AppInfo.IsFullVersion ? MyLang.Get("FULL") : MyLang.Get("FREE");
			labelVersion.text = String.Format (MyLang.Get ("VERSION_NO"), AppVersion.Version, splvl);
		}
	}


	public void OnWebsiteClick() {
		GA.LogEvent ("About", "OnWebsiteClick", AppInfo.CurrentAppInfo.websiteLink);
		OpenURL (AppInfo.CurrentAppInfo.websiteLink);
	}
	
	public void OnAllApplicationsClick() {
		GA.LogEvent ("About", "OnAllApplicationsClick", AppInfo.AllAppsUrl);
		OpenURL (AppInfo.AllAppsUrl);
	}
	
	public void OnVKontakteClick() {
		GA.LogEvent ("About", "OnVKontakteClick", "https://vk.com/torvotor");
		OpenURL ("https://vk.com/torvotor");
	}
	
	public void OnEmailClick() {
		GA.LogEvent ("About", "OnEmailClick", "");
		OpenURL("mailto:support@torvotor.net?subject=[" + AppInfo.LongAppNameStr + "]");
	}
	
	public void OnRateClick() {
		GA.LogEvent ("About", "OnRateClick", AppInfo.AppRateURL);
		OpenURL (AppInfo.AppRateURL);
	}
	
	public void OnPurchaseClick() {
		GA.LogEvent ("About", "OnPurchaseClick", ""); 
		// Without in-app purchase, an installed full-version app is launched; if that app is not
		// set or not installed, the purchase URL is opened instead.
		if (!AppInfo.IsInAppPurchaseSupported) {
			AppInfo purchaseApp = AppInfo.CurrentAppInfo.fullVersionAppInfo;
			if (purchaseApp != null && purchaseApp.isAppInstalled) {
				purchaseApp.StartAppIfInstalled();
			} else {
				OpenURL (AppInfo.AppPurchaseURL);
			}	
		} else {
			// The purchase is skipped silently when no Purchaser instance exists.
			if (Purchaser.purchaser) {
				Purchaser.purchaser.BuyFullVersion(); 
			}
		}
	}

	public void OpenURL(string url) {
		if (!useParentalGate) {
			Application.OpenURL (url);
		} else {
			GetComponent<ParentalGateOpenURL>().OpenParentalGateURL(url);
		}
	}
	
	private void ParentalGateAccept() {
		GA.LogEvent ("ParentalGate", "ACCEPT", "About");
		// Invoke finds CloseDialog by name, so renaming that method silently breaks the delayed
		// close.
		Invoke ("CloseDialog", closeDialogDelay);
	}
	
	private void ParentalGateCancel() {
		GA.LogEvent ("ParentalGate", "CANCEL", "About");
	}


	private void CloseDialog() {
		MyPopup popup = GetComponent<MyPopup> ();
		if (popup) {
			popup.Close ();
		}
	}
}
