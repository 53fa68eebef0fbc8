/*
 * Controls the level-select screen. Start makes sure "Level" is at least 1 and copies it into
 * "currentLevel", so Play starts the highest unlocked level unless a tile selection changes it.
 * Back and Play load the scene one build index below or above.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLevel : MonoBehaviour {
	public currentLevel[] currentLevels;
	public GameObject selection;
	public Image imageLevelBoard;
	public Button m_btnPlay;
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt ("Level") <= 0) {
			PlayerPrefs.SetInt ("Level", 1);
		}
		PlayerPrefs.SetInt ("currentLevel", PlayerPrefs.GetInt ("Level", 1));
	}

	public void btnBack()
	{
		Application.LoadLevel (Application.loadedLevel-1);
	}

	public void btnPlay()
	{
		Application.LoadLevel (Application.loadedLevel + 1);
	}
}
