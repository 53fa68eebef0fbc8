/*
 * Keeps a single looping background track on a persistent object named "bgSound", which every
 * instance finds by name, and plays button clicks on new throwaway objects.
 */
using UnityEngine;


public class AudioSound : MonoBehaviour
{
	[SerializeField]private AudioClip bgSound;
	[SerializeField]private AudioClip buttonClickSound;

	void Start ()
	{

	}
	
	void Update ()
	{
		
	}

	void Awake () {

		// Scenes indexed above 3 remove the music object after one second. Earlier scenes create
		// it only when it is absent, so returning to them does not double the track.
		if (Application.loadedLevel > 3) {
			
			if (GameObject.Find ("bgSound")) {
				Destroy (GameObject.Find ("bgSound"), 1f);
			}
		} else {
			
			if (!GameObject.Find ("bgSound")) {
				if (bgSound) {				
					GameObject bgSounds = new GameObject ("bgSound");
					DontDestroyOnLoad (bgSounds);
					bgSounds.AddComponent<AudioSource> ().clip = bgSound;
					bgSounds.GetComponent<AudioSource> ().Play ();
					bgSounds.GetComponent<AudioSource> ().loop = true;
				}
			}
		}
		
	}

	public void ButtonClickSound ()
	{
		AudioSource clickSource=new GameObject ().AddComponent<AudioSource> ();
		clickSource.gameObject.AddComponent<DestroyAfterSecond> ();

		if (buttonClickSound) {
			clickSource.PlayOneShot (buttonClickSound);
		}
	
		DontDestroyOnLoad (clickSource);
	}
}
