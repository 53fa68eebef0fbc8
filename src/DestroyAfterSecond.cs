using UnityEngine;

/// <summary>
/// Removes its own GameObject one second after it starts.
/// </summary>
public class DestroyAfterSecond : MonoBehaviour {
	private float destroyAfter = 1;
	// Use this for initialization
	void Start () {
		Destroy (gameObject, destroyAfter);

	}
	

}
