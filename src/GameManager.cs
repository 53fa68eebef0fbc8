/*
 * At scene start, shows the mission text for the level saved under "currentLevel" (default 1). It
 * also keeps only the car at the index saved under "currentCar" (default 0) and destroys the rest.
 * The two settings are read separately, and the same mission texts also appear in Mission.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameManager : MonoBehaviour {
	public Text txt_mission;
	public GameObject[] carArr;
	// Use this for initialization
	void Start () {
		updateMissionInfo();
		updateCar ();
	}

	private void updateCar()
	{
		// Example with four cars and currentCar 2: index 2 is activated and kept, and 0, 1 and 3
		// are destroyed. An index outside the array destroys every car.
		int currentCar = PlayerPrefs.GetInt ("currentCar", 0);
		for (int i = 0; i < carArr.Length; i++) {
			if (i == currentCar) {
				carArr [i].SetActive (true);
				// Detaching from its parent puts the kept car at the scene root.
				carArr [i].transform.parent = null;
			} else {
				Destroy (carArr [i]);
			}
		
		}
	}

	private void updateMissionInfo()
	{
		int currentLevel = PlayerPrefs.GetInt ("currentLevel", 1);
		// Levels outside 1..10 match no case, so txt_mission keeps whatever text it already had.
		switch (currentLevel) {
		case 1:
			txt_mission.text = "You have to conquer and finish the steep terrain in 60 seconds.";
			break;
		case 2:
			txt_mission.text = "You have to overcome the sloping road and some obstacles. Make sure that you finish stage ahead in 60 seconds.";
			break;
		case 3:
			txt_mission.text = "You have 60 second to overcome and finish the sloping roads. Use Nitro to speed up faster.";
			break;
		case 4:
			txt_mission.text = "In 90 seconds, you have to run across the slope and conquer a required height. Do not forget to use Nitro to speed up your mision.";
			break;
		case 5:
			txt_mission.text = "Overcome the slopes, avoid burning places and finish your mission in 60 seconds.";
			break;
		case 6:
			txt_mission.text = "You have 60 seconds to pass a strait road, because the two roadsides is abyss. Be careful, or you'll fall down";
			break;
		case 7:
			txt_mission.text = "Your mission is overcome the terrain with flowing waterfall in 90 seconds.";
			break;
		case 8:
			txt_mission.text = "You just have 30 seconds to conquer and safely finish the terrain as quickly as possible.";
			break;
		case 9:
			txt_mission.text = "With slanting terrain and numerous obstacles, you have to overcome all and finish in 60 seconds. ";
			break;
		case 10:
			txt_mission.text = "You must conquer a required height, pass the slopes and avoid the obstacles on the road. You have 60 seconds to finish all.";
			break;
	}
}
}
