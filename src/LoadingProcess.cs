/*
 * Shows a loading percentage while the level saved under "currentLevel" loads. Start runs a
 * coroutine that waits one second and then starts an asynchronous load of scene index level + 3.
 * Meanwhile Update raises the shown percentage to 90 and jumps to 100 once no object named
 * "bgSound" can be found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingProcess : MonoBehaviour {

	private float m_Percent;
	[SerializeField] Text txtPersent;
	[SerializeField] Image m_Light;
	// Use this for initialization
	void Start () {
		StartCoroutine (LoadCurrentLevel());
	}

	IEnumerator LoadCurrentLevel()
	{
		yield return new WaitForSeconds (1f);
		// Levels 1..10 map to build indexes 4..13. There is no default case, so any other value,
		// including 0 for a missing key, starts no load.
		switch(PlayerPrefs.GetInt("currentLevel"))
		{
		case 1:
			Application.LoadLevelAsync(4);
			break;
		case 2:
			Application.LoadLevelAsync(5);
			break;
		case 3:
			Application.LoadLevelAsync(6);
			break;
		case 4:
			Application.LoadLevelAsync(7);
			break;
		case 5:
			Application.LoadLevelAsync(8);
			break;
		case 6:
			Application.LoadLevelAsync(9);
			break;
		case 7:
			Application.LoadLevelAsync(10);
			break;
		case 8:
			Application.LoadLevelAsync(11);
			break;
		case 9:
			Application.LoadLevelAsync(12);
			break;
		case 10:
			Application.LoadLevelAsync(13);
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (m_Percent >= 100) {
			return;
		}
		if (m_Percent < 90) {
			// Rises by 100 per second, so 90 is reached in about 0.9 s, inside the coroutine's
			// one-second wait. A large frame can overshoot, for example 89 + 3 = 92.
			m_Percent += Time.deltaTime *100;
		}

		// Completion is judged only by whether an object named "bgSound" is absent.
		if (!GameObject.Find ("bgSound")) {
			m_Percent = 100;
		}
		if (m_Percent >= 100) {
			m_Percent = 100;
		}
		txtPersent.text = m_Percent.ToString ("f0")+"%";

		// fillAmount takes 0..1, so the percentage is divided by 100.
		m_Light.fillAmount = m_Percent/100;
	}
	void FixedUpdate()
	{
	}
}
