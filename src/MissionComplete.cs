using UnityEngine;


/// <summary>
/// Sets a flag once the car enters a trigger tagged "finish"; the flag is never cleared.
/// </summary>
public class MissionComplete : MonoBehaviour {
	private bool keyMissionComplete;
	Mission m_mission;
	// Use this for initialization
	void Start () {
		// m_mission is created here but nothing in this class reads it.
		m_mission = new Mission();
		keyMissionComplete = false;//this is checking variable for game's end
		
	}
	
	// Update is called once per frame
	void Update () {
		

	}
	void OnTriggerEnter(Collider col)
	{
		//this function will check when the car get to the finish line
		if (col.gameObject.tag == "finish") {
			keyMissionComplete = true;
			Debug.Log (col.gameObject.tag);
		}
	}
	public bool getKeyComplete()//function to get key when the mission is complete
	{
		return keyMissionComplete;
	}
}
