/*
 * Represents the player car, which registers itself with V_SceneGame and the AutoCam when enabled
 * and destroys any other car registered there. On a time-out it strips its driving, audio, nitro
 * and lose-trigger components so it can no longer be driven. On a loss it first sets the car on
 * fire and turns the wheels into loose physics bodies.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;


public class V_CarPlayer : MonoBehaviour,I_Game
{
	public V_SceneGame v_SceneGame;
	public CarAudio m_CarAudio;
	public CarController m_CarController;
	public CarUserControl m_CarUserControl;
	public Transform m_trfCamera;

	[SerializeField]private AudioSource m_asCollision;

	[SerializeField]private GameObject m_goCarOnFire;

	public V_CarPlayerColliderLose[] v_CarPlayerColliderLoses;

	public Rigidbody m_Rigidbody;
	public GameObject m_goNitroParticles;

	void OnEnable()
	{
		V_CarPlayer v_CarPlayer=v_SceneGame.v_CarPlayer;
		if (v_CarPlayer && v_CarPlayer!=this) {
			Destroy(v_CarPlayer.gameObject);
		}
		v_SceneGame.v_CarPlayer=this;
		v_SceneGame.m_AutoCam.m_Target=this.transform;
		v_SceneGame.m_AutoCam.m_TargetRigidbody=m_Rigidbody;
	}

	void OnCollisionEnter(Collision col)
	{
		if (m_asCollision.enabled) {
			m_asCollision.Play();
		}
	}

	public void OnZeroSecond()
	{
		foreach (V_CarPlayerColliderLose v_CarPlayerColliderLose in v_CarPlayerColliderLoses) {
			Destroy(v_CarPlayerColliderLose);
		}
		Destroy(m_goNitroParticles);

		Destroy(m_CarAudio.m_LowAccel);
		Destroy(m_CarAudio.m_HighAccel);
		Destroy(m_CarAudio.m_LowDecel);
		Destroy(m_CarAudio.m_HighDecel);
		Destroy(m_CarAudio);

		Destroy(m_CarUserControl);
		Destroy(m_CarController);

		this.enabled=false;
	}

	public void OnGameLose()
	{
		m_goCarOnFire.SetActive(true);

		// The wheel meshes are read from m_CarController before OnZeroSecond queues that
		// controller for destruction. Each mesh gets its own Rigidbody and an enabled
		// MeshCollider, then the mesh parent is emptied with DetachChildren and removed so the
		// wheels fall freely.
		Destroy(m_CarController.m_WheelColliders[0].transform.parent.gameObject);
		foreach (GameObject goWheelMesh in m_CarController.m_WheelMeshes) {
			goWheelMesh.AddComponent<Rigidbody>();
			MeshCollider meshCollider=goWheelMesh.GetComponent<MeshCollider>();
			if (meshCollider) {
				meshCollider.enabled=true;
			}
		}
		Transform trfWheelMeshes=m_CarController.m_WheelMeshes[0].transform.parent;
		trfWheelMeshes.DetachChildren();
		Destroy(trfWheelMeshes.gameObject);

		OnZeroSecond();
	}

	public void OnGameWin()
	{
		m_Rigidbody.velocity=Vector3.zero;
		m_Rigidbody.angularVelocity=Vector3.zero;
	}
}
