using UnityEngine;

/// <summary>
/// Asks for an interstitial ad in Start, so one is loading by the time the menu shows.
/// </summary>
public class MainMenu : MonoBehaviour {
	public string PlayStoreLink;
	// Use this for initialization
	void Start () {
		AdmobAd.Instance().LoadInterstitialAd(true);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void MoreGame()
	{
		Application.OpenURL (PlayStoreLink);
	}

	public void Website()
	{
		Application.OpenURL (PlayStoreLink);

	}

	public void RateGame()
	{
		Application.OpenURL (PlayStoreLink);
	}

	public void btnNext()
	{
		// Depends on the next scene index in the build order.
		Application.LoadLevel (Application.loadedLevel + 1);
	}
}
