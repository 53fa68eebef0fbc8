/*
 * Runs a car-selection screen where four CurrentImage cards rotate between the mid, left, right
 * and behind slots, and the card under parentMid is the one bought or started. Money, purchases
 * and the chosen car persist in the PlayerPrefs keys "money", "car2" to "car4" and "currentCar",
 * and the money label is refreshed after each change. The rotation buttons do nothing while any
 * card reports a left or right flag. A rewarded ad button, visible only when an ad is ready, adds
 * 1000 money.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class ChooseCar : MonoBehaviour {


	[SerializeField]
	private GameObject mid,left,right,behind;

	[SerializeField]
	private Image[] image;

	[SerializeField]
	private GameObject parentLeft,parentMid,parentRight,parentBehind;

	[SerializeField]
	private GameObject dialogBuycar;
	[SerializeField]
	private GameObject dialoginformation;

	[SerializeField]
	private Text money;

	private GameObject imageCenter;

	private bool keyLeft;

	/// <summary>
	/// Ad placement id. An empty value is turned into null before any Advertisement call.
	/// </summary>
	public string m_sZoneID;
	public UnityEngine.UI.Button m_btnViewAds;

	/// <summary>
	/// Runs before any rotation, so updateCarClockList reads the slots in their starting
	/// arrangement.
	/// </summary>
	void Start () {
		money.text = PlayerPrefs.GetInt ("money").ToString();		
		updateCarClockList ();
	}



	/// <summary>
	/// Expects at least four entries in image. The first loop only checks whether any card is still
	/// moving, and the rotation and flag update happen only when none is.
	/// </summary>
	public void btnLeft () {

		bool key = true;

		for (int i = 0; i < 4; i++) {
			if (image [i].GetComponent<CurrentImage> ().getKeyLeft () || image [i].GetComponent<CurrentImage> ().getKeyRight ()) {
				key = false;
			}

		}


		if(key){

			SetParentLeft ()	;
			keyLeft=true;
			for (int i = 0; i < 4; i++) {
				image [i].GetComponent<CurrentImage> ().setKeyLeft (true);
				image [i].GetComponent<CurrentImage> ().setKeyRight (false);
			}

		}


	}

	public void btnRight () {

		bool key = true;

		for (int i = 0; i < 4; i++) {
			if (image [i].GetComponent<CurrentImage> ().getKeyLeft () || image [i].GetComponent<CurrentImage> ().getKeyRight ()) {
				key = false;
			}

		}
		
		
		if(key){

			SetParentRight ()	;
			for (int i = 0; i < 4; i++) {
				
				image [i].GetComponent<CurrentImage> ().setKeyLeft (false);
				image [i].GetComponent<CurrentImage> ().setKeyRight (true);
			}


	
		}



	}


	/// <summary>
	/// An unlocked mid card stores its car number and loads the next scene by build index. A locked
	/// card causes no scene change, and buying goes through btnUnClock.
	/// </summary>
	public void btnCenter () {

		imageCenter = parentMid.transform.GetChild (0).gameObject;

		bool keyClock = imageCenter.GetComponent<CurrentImage> ().getKeyClock ();

		if (!keyClock) {
			PlayerPrefs.SetInt ("currentCar", imageCenter.GetComponent<CurrentImage> ().getCurrentCar ());
			Application.LoadLevel (Application.loadedLevel + 1);
		} else {
			
			if (imageCenter.GetComponent<CurrentImage> ().getCurrentCar () == 2) {
			
			} else if (imageCenter.GetComponent<CurrentImage> ().getCurrentCar () == 3) {
				
			}
		}

	
	}

	/// <summary>
	/// Maps car2 to parentLeft, car3 to parentBehind and car4 to parentRight, and clears the lock
	/// on each slot's first child. A missing key reads as 0, so that card stays locked.
	/// </summary>
	void updateCarClockList () {
		if (PlayerPrefs.GetInt ("car2", 0) == 1) {
			parentLeft.transform.GetChild(0).gameObject.GetComponent<CurrentImage>().setKeyclock(false);

		} 
		if (PlayerPrefs.GetInt ("car3", 0) == 1) {
			parentBehind.transform.GetChild(0).gameObject.GetComponent<CurrentImage>().setKeyclock(false);
		}

		if (PlayerPrefs.GetInt ("car4", 0) == 1) {
			parentRight.transform.GetChild(0).gameObject.GetComponent<CurrentImage>().setKeyclock(false);
		}
	}

	/// <summary>
	/// The price depends on the mid card's currentCar: 1 costs 5000 and sets car2, 2 costs 10000
	/// and sets car3, 3 costs 15000 and sets car4. For example, 12000 money on card 2 leaves 2000
	/// and unlocks it; with too little money nothing changes.
	/// </summary>
	public void btnUnClock () {
		if (parentMid.transform.GetChild (0).gameObject.GetComponent<CurrentImage> ().currentCar == 1) {
			

			if (PlayerPrefs.GetInt ("money", 0) >= 5000) {
				PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") - 5000);
				PlayerPrefs.SetInt ("car2", 1);
				parentMid.transform.GetChild (0).gameObject.GetComponent<CurrentImage> ().setKeyclock (false);
				money.text = PlayerPrefs.GetInt ("money").ToString();
			}

		} else if (parentMid.transform.GetChild (0).gameObject.GetComponent<CurrentImage> ().currentCar == 2) {

			if (PlayerPrefs.GetInt ("money", 0) >= 10000) {
				PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") - 10000);
				PlayerPrefs.SetInt ("car3", 1);
				parentMid.transform.GetChild (0).gameObject.GetComponent<CurrentImage> ().setKeyclock (false);
				money.text = PlayerPrefs.GetInt ("money").ToString();
			}


		} else if(parentMid.transform.GetChild (0).gameObject.GetComponent<CurrentImage> ().currentCar == 3) {

			if (PlayerPrefs.GetInt ("money", 0) >= 15000) {
				PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") - 15000);
				PlayerPrefs.SetInt ("car4", 1);
				parentMid.transform.GetChild (0).gameObject.GetComponent<CurrentImage> ().setKeyclock (false);
				money.text = PlayerPrefs.GetInt ("money").ToString();
			}
		}

	}


	public void btnClose () {
		dialogBuycar.SetActive (false);
	}

	public void btnNext(){
		Application.LoadLevel (Application.loadedLevel + 1);	
	}

	public void btnback () {
		Application.LoadLevel (Application.loadedLevel - 1);	
	}


	/// <summary>
	/// Moves each card by its getCurrent value: 1 to mid, 2 to right, 3 to behind, 4 to left. A
	/// value outside 1 to 4 leaves the card where it is.
	/// </summary>
	public void SetParentLeft () {
		for (int i = 0; i < 4; i++) {

			if(image [i].GetComponent<CurrentImage> ().getCurrent () == 1) {
				image [i].transform.SetParent (parentMid.transform);
			} else if(image [i].GetComponent<CurrentImage> ().getCurrent () == 2) {
				image [i].transform.SetParent (parentRight.transform);
			}else if(image [i].GetComponent<CurrentImage> ().getCurrent () == 3) {
				image [i].transform.SetParent (parentBehind.transform);
			}else if(image [i].GetComponent<CurrentImage> ().getCurrent () == 4) {
				image [i].transform.SetParent (parentLeft.transform);
			}


		}

		

	}

	/// <summary>
	/// Mirror of SetParentLeft with the mapping 1 to behind, 2 to left, 3 to mid and 4 to right.
	/// </summary>
	public void SetParentRight () {
		for (int i = 0; i < 4; i++) {

			if(image [i].GetComponent<CurrentImage> ().getCurrent () == 1) {
				image [i].transform.SetParent (parentBehind.transform);
			} else if(image [i].GetComponent<CurrentImage> ().getCurrent () == 2) {
				image [i].transform.SetParent (parentLeft.transform);
			}else if(image [i].GetComponent<CurrentImage> ().getCurrent () == 3) {
				image [i].transform.SetParent (parentMid.transform);
			}else if(image [i].GetComponent<CurrentImage> ().getCurrent () == 4) {
				image [i].transform.SetParent (parentRight.transform);
			}

		}

	}

	/// <summary>
	/// Checked every frame, so the ad button appears once connectivity, initialisation and
	/// readiness all hold, and hides as soon as any of them fails.
	/// </summary>
	void Update()
	{
		if(m_btnViewAds)
		{
			if(string.IsNullOrEmpty(m_sZoneID))
			{
				m_sZoneID=null;
			}
			
			if(Application.internetReachability!=NetworkReachability.NotReachable&&Advertisement.isInitialized)
			{
				m_btnViewAds.gameObject.SetActive(Advertisement.IsReady(m_sZoneID));
			}
			else
			{
				m_btnViewAds.gameObject.SetActive(false);
			}
		}
	}
	
	public void ButtonViewAds_OnClick()
	{
		if(string.IsNullOrEmpty(m_sZoneID))
		{
			m_sZoneID=null;
		}
		
		// Check if the rewarded ad is ready to show
		// If it is, setup a ShowOptions and a callback for when we receive the result of the ad playback
		// Then call Advertisement.Show() to show the ad
		if(Advertisement.IsReady(m_sZoneID))
		{
			ShowOptions _showOptions=new ShowOptions();
			_showOptions.resultCallback=ButtonViewAds_OnCallback;
			Advertisement.Show(m_sZoneID,_showOptions);
		}
	}
	
	/// <summary>
	/// Only a finished view pays out: 1000 is added to the stored money, so 3500 becomes 4500, and
	/// the label shows the total. The audio listener is unpaused and set to full volume after every
	/// result.
	/// </summary>
	public void ButtonViewAds_OnCallback(ShowResult pShowResult)
	{
		switch (pShowResult)
		{
		case ShowResult.Finished:
			Debug.Log("Video completed. Offer a reward to the player.");
			int iMoney = PlayerPrefs.GetInt ("money") + 1000;
			money.text = string.Empty + iMoney;
			PlayerPrefs.SetInt ("money", iMoney);
			break;
		case ShowResult.Skipped:
			Debug.LogWarning("Video was skipped.");
			break;
		case ShowResult.Failed:
			Debug.LogError("Video failed to show.");
			break;
		}
		AudioListener.pause=false;
		AudioListener.volume=1;
	}

}
