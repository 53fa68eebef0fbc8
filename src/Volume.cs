/*
 * Switches sound on or off. PlayerPrefs "Volume" stores 1 for muted and 0 for sound on.
 * ChangeVolume turns it into on (0 or 1), which is used both as AudioListener.volume and as the
 * index into the volume sprites.
 */
using UnityEngine;
using UnityEngine.UI;


public class Volume : MonoBehaviour {

    [SerializeField]
    Sprite[] volume;

    /// <summary>
    /// 1 means sound on; it is also a sprite index, so volume needs at least two sprites.
    /// </summary>
    int on = 1;
	// Use this for initialization
	void Start () {
	
        GetComponent< Image > ().sprite = volume [on];

        if (!PlayerPrefs.HasKey("Volume"))
        {
			// On the first run sound defaults to on.
			PlayerPrefs.SetInt ("Volume", 0);
		}
        ChangeVolume();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ChangeVolume()
    {
		// Any stored value other than 0 or 1 leaves on unchanged.
		if (PlayerPrefs.GetInt("Volume") == 1)	{

			on = 0;

        }
        else if (PlayerPrefs.GetInt("Volume") == 0)  
        {
        
            on = 1;

        }

        AudioListener.volume = on;
        GetComponent<Image>().sprite = volume[on];
    }

    public void ChangeKeyVoulume()
    {
        if (PlayerPrefs.GetInt("Volume") == 1)
        {

            PlayerPrefs.SetInt("Volume", 0);

        }
        else if (PlayerPrefs.GetInt("Volume") == 0)
        {

            PlayerPrefs.SetInt("Volume", 1);

        }
        ChangeVolume();
    }
}
