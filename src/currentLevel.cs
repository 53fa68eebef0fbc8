/*
 * Drives one level tile. Start unlocks every tile numbered up to the saved "Level", and the tile
 * equal to it selects itself. chooseLevel on a locked tile shows the clock and disables Play; on
 * an unlocked tile it stores the level as currentLevel. Example with Level 3: tiles 1–3 are
 * unlocked, tile 3 is selected, and tiles 4 and above are locked.
 */
using UnityEngine;
using UnityEngine.UI;


public class currentLevel : MonoBehaviour {
	public SelectLevel m_SelectLevel;
	public int m_currentLevel;
	public bool keyClock;
	[SerializeField]
	private GameObject clock;
	[SerializeField]
	private Sprite imageLevel;
	// Use this for initialization
	void Start () {
		int lvl = PlayerPrefs.GetInt ("Level", 1);
		if (m_currentLevel <= lvl) {
			keyClock = false;
			clock.SetActive (false);
			if (m_currentLevel == lvl) {
				SelectThis ();
				PlayerPrefs.SetInt ("currentLevel", m_currentLevel);
				m_SelectLevel.m_btnPlay.interactable = true;
				clock.SetActive (false);
			}

		} else {
			// keyClock true marks this tile as locked; chooseLevel reads it.
			keyClock = true;
		}

	}
	public void chooseLevel()
	{
		SelectThis ();
		if (!keyClock) {
			
				PlayerPrefs.SetInt ("currentLevel", m_currentLevel);
				m_SelectLevel.m_btnPlay.interactable = true;

				clock.SetActive (false);
		
		} else {
			m_SelectLevel.m_btnPlay.interactable = false;
			clock.SetActive (true);
		}
	}
	void SelectThis()
	{
		// The highlight moves to this tile and the board shows its image even when the tile is
		// locked.
		m_SelectLevel.selection.transform.localPosition = transform.localPosition;
		m_SelectLevel.imageLevelBoard.sprite = imageLevel;
	}
}
