/*
 * When this trigger touches an object tagged "road", the car is treated as wrecked. Fire particles
 * turn on and both driving components are disabled. The four wheel meshes get their colliders
 * enabled and a Rigidbody each, and the wheel parents drop their children so the wheels fall free.
 * getKeyFailed lets other code poll for this state.
 */
using UnityEngine;

public class EventFailed : MonoBehaviour {
	[SerializeField]
	private GameObject car,wheel_Collider, particalFire, Whell_Mesh;
	[SerializeField]
	private GameObject [] MeshWheel;
	private bool keyFailed;

	// Use this for initialization
	void Start () {
		keyFailed = false;
	}
	
	// Update is called once per frame
	void Update () {

	}
	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "road") {
			particalFire.SetActive (true);
			car.GetComponent<UnityStandardAssets.Vehicles.Car.CarController> ().enabled = false;
			car.GetComponent<UnityStandardAssets.Vehicles.Car.CarUserControl> ().enabled = false;
			// The loop count is fixed at four, so MeshWheel must hold at least four entries.
			for (int i = 0; i<4; i++)
			{
				MeshWheel[i].GetComponent<MeshCollider>().enabled=true;
				MeshWheel[i].AddComponent<Rigidbody>();
			}
			// Detaching after the rigidbodies are added leaves the wheels as separate physics
			// objects that no longer follow the car body.
			Whell_Mesh.transform.DetachChildren ();
			wheel_Collider.transform.DetachChildren ();
			keyFailed = true;

		}
	}
	public bool getKeyFailed()
	{
		return keyFailed;
	}
}
