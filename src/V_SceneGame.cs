/*
 * Runs a timed mission whose countdown starts once missionBoard is destroyed. When the countdown
 * reaches zero, the mission fails through both OnZeroSecond methods. UI pointer handlers write
 * steering, gear and throttle flags into the car's CarUserControl and drain a nitro bar that
 * pushes the car forward. Win, loss and time-out each show a board and disable this component,
 * which stops the FixedUpdate loop.
 */
using UnityEngine;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;


public class V_SceneGame : MonoBehaviour,I_Game
{
	public V_CarPlayer v_CarPlayer;
	public GameObject pauseBoard;

	public GameObject missionBoard;

	public GameObject missionFailedBoard;

	public Text m_txtTime;

	public float m_fTotalTime;

	public AutoCam m_AutoCam;
	public Transform m_trfCamera1;
	public Camera m_CameraMain;
	public RectTransform m_rtfNitro;
	[SerializeField]private bool m_bNitro;

	public GameObject missionCompletedBoard;
	public Text txt_completed;

	/// <summary>
	/// Sets the time limit from the stored level: levels 4 and 7 get 90 seconds, level 8 gets 30,
	/// and every other level (default 1) gets 60.
	/// </summary>
	void Start(){


		int current = PlayerPrefs.GetInt ("currentLevel",1);

		if (current == 4 || current == 7) {
			m_fTotalTime = 90;
		} else if(current == 8) {
			m_fTotalTime = 30;
		} else {
			m_fTotalTime = 60;
		}

	}


	public void ButtonChangeCamera_OnClick()
	{
		// Toggles the camera between m_trfCamera1 and the car's own mount. Passing false for
		// worldPositionStays snaps it to its local pose under the new parent.
		if (m_CameraMain.transform.parent==m_trfCamera1) {
			m_CameraMain.transform.SetParent(v_CarPlayer.m_trfCamera,false);
		} else {
			m_CameraMain.transform.SetParent(m_trfCamera1,false);
		}
	}

	public void ButtonLeft_OnPointerDown(BaseEventData pBaseEventData)
	{
		v_CarPlayer.m_CarUserControl.m_isLeft=true;
	}

	/// <summary>
	/// Releasing either steering button clears both directions.
	/// </summary>
	public void ButtonLeft_OnPointerUp(BaseEventData pBaseEventData)
	{
		v_CarPlayer.m_CarUserControl.m_isLeft=false;
		v_CarPlayer.m_CarUserControl.m_isRight=false;
	}

	public void ButtonRight_OnPointerDown(BaseEventData pBaseEventData)
	{
		v_CarPlayer.m_CarUserControl.m_isRight=true;
	}

	public void ButtonRight_OnPointerUp(BaseEventData pBaseEventData)
	{
		v_CarPlayer.m_CarUserControl.m_isLeft=false;
		v_CarPlayer.m_CarUserControl.m_isRight=false;
	}

	public void Nitro_OnPointerUp(BaseEventData pBaseEventData)
	{
		m_bNitro=false;
	}

	public void Nitro_OnPointerDown(BaseEventData pBaseEventData)
	{
		// Nitro arms only while the bar still has height left.
		m_bNitro=m_rtfNitro.sizeDelta.y>0.01f;
	}

	void FixedUpdate()
	{
		//GUI
		if (!missionBoard) {
			// Reached only after okMission destroys missionBoard. For example, 75.4 seconds left
			// gives minute 1 and second 15, shown as "1: 15", while 8.2 seconds shows "08".
			m_fTotalTime-=Time.deltaTime;
			if (m_fTotalTime<0) {
				m_fTotalTime=0;
			}
			byte iMinute=(byte)(m_fTotalTime/60);
			byte iSecond=(byte)(m_fTotalTime%60);

			StringBuilder sb=new StringBuilder();

			if (iMinute>0) {
				sb.Append(iMinute);
				sb.Append(": ");
			}
			
			if (iSecond<10) {
				sb.Append("0");
			}
			sb.Append(iSecond);
			m_txtTime.text=sb.ToString();

			if (m_fTotalTime==0) {
				v_CarPlayer.OnZeroSecond();
				OnZeroSecond();
			}
		}

		if (m_bNitro) 
		{
			// The bar drains 100 units per second. Each physics step while nitro is held adds a
			// 25000 forward force, and an empty bar switches nitro off.
			float fNitro=m_rtfNitro.sizeDelta.y;
			fNitro-=Time.deltaTime*100;
			if (fNitro<0) {
				fNitro=0;
				m_bNitro=false;
			}
			m_rtfNitro.sizeDelta=new Vector2(m_rtfNitro.sizeDelta.x,fNitro);

			// Force is along the car's forward axis.
			v_CarPlayer.m_Rigidbody.AddForce(v_CarPlayer.transform.forward * 25000.0f);
			v_CarPlayer.m_goNitroParticles.SetActive(true);
		} else {
			v_CarPlayer.m_goNitroParticles.SetActive(false);
		}
	}

	public void Throttle_OnPointerDown(BaseEventData pBaseEventData)
	{
		v_CarPlayer.m_CarUserControl.m_iGear=1;
		v_CarPlayer.m_CarUserControl.m_isThrottle=true;
	}

	public void Throttle_OnPointerUp(BaseEventData pBaseEventData)
	{
		v_CarPlayer.m_CarUserControl.m_isThrottle=false;
	}

	/// <summary>
	/// Brake uses the throttle flag with gear -1 instead of a separate brake flag.
	/// </summary>
	public void Brake_OnPointerDown(BaseEventData pBaseEventData)
	{
		v_CarPlayer.m_CarUserControl.m_iGear=-1;
		v_CarPlayer.m_CarUserControl.m_isThrottle=true;
	}

	public void Brake_OnPointerUp(BaseEventData pBaseEventData)
	{
		v_CarPlayer.m_CarUserControl.m_isThrottle=false;
	}

	public void OnZeroSecond()
	{
		missionFailedBoard.SetActive(true);
		this.enabled=false;
	}

	public void OnGameLose()
	{
		missionFailedBoard.SetActive(true);
		this.enabled=false;
	}

	/// <summary>
	/// The guards ignore a win after a failure or a repeated call. The reward is 400 plus 100 per
	/// level, so level 3 pays 700. The next level unlocks only when this one was the highest
	/// unlocked and below 10.
	/// </summary>
	public void OnGameWin()
	{
		if (missionFailedBoard) {
			if (missionFailedBoard.activeSelf) {
				return;
			}
		}
		
		if (missionCompletedBoard.activeSelf) {
			return;
		}

		missionCompletedBoard.SetActive (true);

		int current = PlayerPrefs.GetInt ("currentLevel", 1);

		int money = 400 + 100*current;

		txt_completed.text = "Get $" + money;


		PlayerPrefs.SetInt("money", (money + PlayerPrefs.GetInt("money")));

		if (PlayerPrefs.GetInt ("Level", 1) == current && current < 10) {
			PlayerPrefs.SetInt ("Level", current + 1);
		}

		this.enabled=false;
	}

	public void MissionSoundCompleted()
	{

	}

	public void MissionSoundFailed()
	{

	}

	public bool getKeyFailed ()
	{
		return true;
	}


	public void pauseClick () {
		pauseBoard.SetActive (true);
		// A zero timeScale also halts FixedUpdate, which freezes the countdown and the nitro.
		Time.timeScale = 0;
	}

	public void resumeClick () {
		pauseBoard.SetActive (false);
		Time.timeScale = 1;
	}


	public void AgainClick () {
		AdmobAd.Instance().ShowInterstitialAd();

		// timeScale carries over scene loads, so it is reset before reloading.
		Time.timeScale = 1;
		Application.LoadLevel (Application.loadedLevel);	
	}

	public void MenuClick () {
		Time.timeScale = 1;
		Application.LoadLevel (0);
	}

	public void okMission(){
		Destroy (missionBoard);
	}

	public void okMissionCompleted () {
		AdmobAd.Instance().ShowInterstitialAd();
		Application.LoadLevel (2);	
	}

}
