// Stand-ins for the Standard Assets car and camera rigs: the fields src/ reads and writes. The car
// physics and the camera's following are the engine's and are not rebuilt.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car {
	public class CarController : MonoBehaviour {
		public WheelCollider [] m_WheelColliders;
		public GameObject [] m_WheelMeshes;
	}

	public class CarUserControl : MonoBehaviour {
		public bool m_isLeft, m_isRight, m_isThrottle;
		public int m_iGear;
	}

	public class CarAudio : MonoBehaviour {
		public AudioSource m_LowAccel, m_LowDecel, m_HighAccel, m_HighDecel;
	}
}

namespace UnityStandardAssets.Cameras {
	public class AutoCam : MonoBehaviour {
		public Transform m_Target;
		public Rigidbody m_TargetRigidbody;
	}
}
