// Stand-ins for two ad services, Unity Ads (UnityEngine.Advertisements) and the AdMob plug-in
// (AdmobAd, AdmobAdAgent): no ad is fetched or shown. The Unity Ads service is initialized and
// has a video ready, which plays to its end at once; an AdMob interstitial loads at once and
// closes as soon as it is shown.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool isInitialized => true;
		public static bool IsReady (string zoneId) => true;
		public static void Show (string zoneId, ShowOptions options) => options.resultCallback?.Invoke (ShowResult.Finished);
	}
}

public class AdmobAd {
	static AdmobAd instance;
	bool loaded;

	public static AdmobAd Instance () => instance ??= new AdmobAd ();

	public void LoadInterstitialAd (bool isTest) {
		loaded = true;
		AdmobAdAgent.OnReceiveAdInterstitial?.Invoke ();
	}

	public void ShowInterstitialAd () {
		if (loaded) {
			loaded = false;
			AdmobAdAgent.OnPresentScreenInterstitial?.Invoke ();
			AdmobAdAgent.OnDismissScreenInterstitial?.Invoke ();
		}
	}
}

public static class AdmobAdAgent {
	public static Action OnReceiveAd, OnPresentScreen, OnDismissScreen, OnLeaveApplication, OnReceiveAdInterstitial,
		OnPresentScreenInterstitial, OnDismissScreenInterstitial, OnLeaveApplicationInterstitial, OnAdShown, OnAdHidden;
	public static Action<string> OnFailedToReceiveAd, OnFailedToReceiveAdInterstitial;

	// The first listener is kept across scene loads; any later one is destroyed.
	public static void RetainGameObject (ref bool found, GameObject go) {
		if (found) {
			UnityEngine.Object.Destroy (go);
		} else {
			found = true;
			UnityEngine.Object.DontDestroyOnLoad (go);
		}
	}
}
