/*
 * Moves this image around a four-slot carousel (1 left, 2 mid, 3 right, 4 behind) when outside
 * code sets keyLeft or keyRight. Each frame Update steps position and scale toward the next slot's
 * transform. Once both match, it sets currentImage to that slot and clears the flag, so one flag
 * moves the image one slot. keyLeft cycles 1→2→3→4→1 and keyRight runs the reverse. clockCar
 * copies keyClock onto clockImage every frame.
 */
using UnityEngine;

public class CurrentImage : MonoBehaviour {
	/// <summary>
	/// Expected to be 1..4; with any other value Update moves nothing and the flag stays set.
	/// </summary>
	public int currentImage;
	public bool keyLeft, keyRight;
	/// <summary>
	/// mid, left, right and behind are the target slots whose position and scale the image moves
	/// toward.
	/// </summary>
	[SerializeField] GameObject mid, left, right, behind, parentLeft, parentMid, parentRight, parentBehind, clockImage;
	public bool keyClock;
	/// <summary>
	/// Only read through getCurrentCar; nothing in this class sets it.
	/// </summary>
	public int currentCar;

	// Use this for initialization
	void Start () {
		keyLeft = false;
		keyRight = false;
	}
	
	// Update is called once per frame
	void Update () {
		clockCar ();
		// keyLeft takes priority: keyRight is handled only after keyLeft has been cleared.
		if (keyLeft) {

			if (currentImage == 1) {
				// Each frame moves at most 16 units and 0.09 scale, with no Time.deltaTime factor,
				// so speed depends on frame rate; for example, 80 units away takes 5 frames. Moves
				// to or from the behind slot use 20 and 0.12 instead.
				transform.position = Vector3.MoveTowards (transform.position, mid.transform.position, 16);
				transform.localScale = Vector3.MoveTowards (transform.localScale, mid.transform.localScale, 0.09f);
				// Exact equality is reached because MoveTowards returns the target itself once it
				// is within one step; position and scale must both arrive before the slot changes.
				if (transform.position == mid.transform.position && transform.localScale == mid.transform.localScale) {
					keyLeft = false;
					currentImage = 2;
				}
			} else if (currentImage == 2) {
				transform.position = Vector3.MoveTowards (transform.position, right.transform.position, 16);
				transform.localScale = Vector3.MoveTowards (transform.localScale, right.transform.localScale, 0.09f);
				if (transform.position == right.transform.position && transform.localScale == right.transform.localScale) {
					currentImage = 3;
					keyLeft = false;
				}
			} else if (currentImage == 3) {
				transform.position = Vector3.MoveTowards (transform.position, behind.transform.position, 20);
				transform.localScale = Vector3.MoveTowards (transform.localScale, behind.transform.localScale, 0.12f);
				if (transform.position == behind.transform.position && transform.localScale == behind.transform.localScale) {
					currentImage = 4;
					keyLeft = false;
				}
			} else if (currentImage == 4) {
				transform.position = Vector3.MoveTowards (transform.position, left.transform.position, 20);
				transform.localScale = Vector3.MoveTowards (transform.localScale, left.transform.localScale, 0.12f);
				if (transform.position == left.transform.position && transform.localScale == left.transform.localScale) {
					currentImage = 1;
					keyLeft = false;

				}
			}
		} else if (keyRight) {

			if (currentImage == 1) {
				transform.position = Vector3.MoveTowards (transform.position, behind.transform.position, 20);
				transform.localScale = Vector3.MoveTowards (transform.localScale, behind.transform.localScale, 0.12f);
				if (transform.position == behind.transform.position && transform.localScale == behind.transform.localScale) {
					keyRight = false;
					currentImage = 4;
				}
			} else if (currentImage == 2) {
				transform.position = Vector3.MoveTowards (transform.position, left.transform.position, 16);
				transform.localScale = Vector3.MoveTowards (transform.localScale, left.transform.localScale, 0.09f);
				if (transform.position == left.transform.position && transform.localScale == left.transform.localScale) {
					currentImage = 1;
					keyRight = false;
				}
			} else if (currentImage == 3) {
				transform.position = Vector3.MoveTowards (transform.position, mid.transform.position, 16);
				transform.localScale = Vector3.MoveTowards (transform.localScale, mid.transform.localScale, 0.09f);
				if (transform.position == mid.transform.position && transform.localScale == mid.transform.localScale) {
					keyRight = false;
					currentImage = 2;
				}
			} else if (currentImage == 4) {
				transform.position = Vector3.MoveTowards (transform.position, right.transform.position, 16);
				transform.localScale = Vector3.MoveTowards (transform.localScale, right.transform.localScale, 0.09f);
				if (transform.position == right.transform.position && transform.localScale == right.transform.localScale) {
					
					keyRight = false;
					currentImage = 3;
				}
			}

		}
	}
	void clockCar()
	{
		// Runs every frame, so clockImage's active state always follows keyClock.
		if (keyClock) {
			clockImage.SetActive (true);
		} else if(clockImage!=null){
			clockImage.SetActive (false);
		}

	}
	public void setKeyLeft(bool key)
	{
		// Only sets the flag; Update does the move, and the flag clears itself on arrival.
		keyLeft = key;

	}
	public void setKeyRight(bool key)
	{
		keyRight = key;
	}
	public bool getKeyLeft()
	{
		return keyLeft;
	}
	public bool getKeyRight()
	{
		return keyRight;
	}
	public int getCurrent()
	{
		return currentImage;
	}
	public int getCurrentCar()
	{
		return currentCar;
	}
	public void setKeyclock(bool key)
	{
		keyClock = key;
	}
	public bool getKeyClock()
	{
		return keyClock;
	}
}
