/*
 * Keeps a single listener object through AdmobAdAgent.RetainGameObject, starts AdmobAd, and while
 * enabled subscribes to the agent's static banner and interstitial events. Most handlers only log
 * when debug is set. The interstitial failure and dismiss handlers also ask AdmobAd for a new
 * interstitial, so the ad chain keeps going without other code. Each subscription in OnEnable has
 * a matching removal in OnDisable.
 */
using UnityEngine;

public class AdmobAdListener : MonoBehaviour {

	/// <summary>
	/// Static, so every instance sees the same value; passed by reference so RetainGameObject can
	/// read and update it when deciding whether this object is the one to keep.
	/// </summary>
	private static bool _instanceFound;

	/// <summary>
	/// Only gates the Debug.Log calls; the interstitial reload requests run whether this is true or
	/// false.
	/// </summary>
	public bool debug=true;
	
	// Ensure that only one listener exists at any time.
	void Awake(){
	AdmobAdAgent.RetainGameObject(ref _instanceFound, this.gameObject);
	//Also init the ad integration system
	AdmobAd.Instance(); 
	}

    void OnEnable() {
        // These events are static on AdmobAdAgent, so each handler added here stays in the
        // invocation list until OnDisable removes it, even after this object is disabled.
        AdmobAdAgent.OnReceiveAd += OnReceiveAd;
        AdmobAdAgent.OnFailedToReceiveAd += OnFailedToReceiveAd;
        AdmobAdAgent.OnPresentScreen += OnPresentScreen;
        AdmobAdAgent.OnDismissScreen += OnDismissScreen;
        AdmobAdAgent.OnLeaveApplication += OnLeaveApplication;
        AdmobAdAgent.OnReceiveAdInterstitial += OnReceiveAdInterstitial;
        AdmobAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
        AdmobAdAgent.OnPresentScreenInterstitial += OnPresentScreenInterstitial;
        AdmobAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;
        AdmobAdAgent.OnLeaveApplicationInterstitial += OnLeaveApplicationInterstitial;
		AdmobAdAgent.OnAdShown += OnAdShown;
		AdmobAdAgent.OnAdHidden += OnAdHidden;
    }

    void OnDisable() {
        // This list must mirror OnEnable entry for entry; an event added there without a removal
        // here keeps calling a disabled listener.
        AdmobAdAgent.OnReceiveAd -= OnReceiveAd;
        AdmobAdAgent.OnFailedToReceiveAd -= OnFailedToReceiveAd;
        AdmobAdAgent.OnPresentScreen -= OnPresentScreen;
        AdmobAdAgent.OnDismissScreen -= OnDismissScreen;
        AdmobAdAgent.OnLeaveApplication -= OnLeaveApplication;
        AdmobAdAgent.OnReceiveAdInterstitial -= OnReceiveAdInterstitial;
        AdmobAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
        AdmobAdAgent.OnPresentScreenInterstitial -= OnPresentScreenInterstitial;
        AdmobAdAgent.OnDismissScreenInterstitial -= OnDismissScreenInterstitial;
        AdmobAdAgent.OnLeaveApplicationInterstitial -= OnLeaveApplicationInterstitial;
		AdmobAdAgent.OnAdShown -= OnAdShown;
		AdmobAdAgent.OnAdHidden -= OnAdHidden;
    }

    void OnReceiveAd() {
        if(debug) Debug.Log(GetType() + " - OnReceiveAd() Fired.");
    }
    
	void OnFailedToReceiveAd(string err) {
        if(debug) Debug.Log(GetType() + " - OnFailedToReceiveAd() Fired. Error: " + err);
    }
    
	void OnPresentScreen() {
        if(debug) Debug.Log(GetType() + " - OnPresentScreen() Fired.");
    }
    
	void OnDismissScreen() {
        if(debug) Debug.Log(GetType() + " - OnDismissScreen() Fired.");
    }
    
	void OnLeaveApplication() {
        if(debug) Debug.Log(GetType() + " - OnLeaveApplication() Fired.");
    }
    
	void OnReceiveAdInterstitial() {
        if(debug) Debug.Log(GetType() + " - OnReceiveAdInterstitial() Fired.");
    }
    
	void OnFailedToReceiveAdInterstitial( string err) {
        if(debug) Debug.Log(GetType() + " - OnFailedToReceiveAdInterstitial() Fired. Error: " + err);
		// After a failed interstitial load, a new load is requested at once, so every failure
		// leads straight to another try.
		AdmobAd.Instance().LoadInterstitialAd(true);
    }
    
	void OnPresentScreenInterstitial() {
        if(debug) Debug.Log(GetType() + " - OnPresentScreenInterstitial() Fired.");
    }
    
	void OnDismissScreenInterstitial() {
        if(debug) Debug.Log(GetType() + " - OnDismissScreenInterstitial() Fired.");
		// Once the interstitial closes, the next one is requested so a later show has an ad to
		// use.
		AdmobAd.Instance().LoadInterstitialAd(true);
    }
    
	void OnLeaveApplicationInterstitial() {
        if(debug) Debug.Log(GetType() + " - OnLeaveApplicationInterstitial() Fired.");
    }

	void OnAdShown() {
		if(debug) Debug.Log(GetType() + " - OnAdShown() Fired.");
	}

	void OnAdHidden() {
		if(debug) Debug.Log(GetType() + " - OnAdHidden() Fired.");
	}


}
