/*
 * Each frame that a downward raycast finds a collider within 1.5 units, the camera is raised 1
 * unit and copies the car's rotation with the yaw negated, so repeated hits keep lifting it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraControl : MonoBehaviour {
	[SerializeField]
	private GameObject m_car;

	void Start () {

	}
	
	void Update () {
		ControlCam ();
	}

	void ControlCam()
	{
		if (Physics.Raycast (this.transform.position, Vector3.down, 1.5f)) {
			
			Vector3 m_Pos = this.transform.position;
			m_Pos.y = m_Pos.y + 1f;
			this.transform.position = m_Pos;
			
			this.transform.eulerAngles = new Vector3 (m_car.transform.eulerAngles.x, (-m_car.transform.eulerAngles.y), m_car.transform.eulerAngles.z);
			
		}
	}
}
