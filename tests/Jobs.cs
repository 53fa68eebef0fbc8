// One test for each job the game does, driving it through the example's scenes and
// commands. The tests share one game world, as the game does, and move with its own scene loads.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Every test drives one shared game world, and the assembly attribute above turns off parallel
/// runs so tests cannot interleave their scene loads or console redirection. State such as
/// PlayerPrefs and persistent objects carries from test to test. A test that depends on a pref sets
/// or deletes it before loading its scene.
/// </summary>
public class Jobs {
	/// <summary>
	/// A static constructor runs once before the class is first used, so Game.Start runs once for
	/// the whole run, not once per test instance.
	/// </summary>
	static Jobs () {
		Game.Start ();
	}

	/// <summary>
	/// Output is collected only while act runs. The finally block puts the old writer back even
	/// when act throws, so a failed assertion cannot leave later tests writing into this buffer.
	/// </summary>
	static string Capture (Action act) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try {
			act ();
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}

	/// <summary>
	/// Commands go to Game.Command in the given order, and their combined console text is returned
	/// for tests to search, for example for ad callback lines.
	/// </summary>
	static string Run (params string [] commands) => Capture (() => Array.ForEach (commands, Game.Command));

	// Loads the scene and runs the frame in which its scripts start.
	static string Load (int scene, params string [] commands) {
		// The short wait goes before the caller's commands, so clicks and presses reach objects
		// that the scene's start-up scripts set up. The returned text covers the wait as well as
		// the commands.
		Application.LoadLevel (scene);
		return Run (new [] { "wait 0.04" }.Concat (commands).ToArray ());
	}

	/// <summary>
	/// Keys are written in order, so a repeated key keeps its last value. Only int prefs are
	/// written.
	/// </summary>
	static void Prefs (params (string key, int value) [] prefs) {
		foreach (var (key, value) in prefs) {
			PlayerPrefs.SetInt (key, value);
		}
	}

	/// <summary>
	/// GameObject.Find returns null when no active object has the name, which the Null and NotNull
	/// checks rely on. Text, Sprite and Locked throw instead.
	/// </summary>
	static GameObject Find (string name) => GameObject.Find (name);
	static string Text (string name) => Find (name).GetComponent<Text> ().text;
	static string Sprite (string name) => Find (name).GetComponent<Image> ().sprite.name;
	/// <summary>
	/// A car or level counts as locked while its first child is active.
	/// </summary>
	static bool Locked (string name) => Find (name).transform.GetChild (0).gameObject.activeSelf;
	static bool Playable => Find ("Play").GetComponent<Button> ().interactable;
	/// <summary>
	/// Counts the objects in PlayerLoop.all that carry a T component.
	/// </summary>
	static int Count<T> () where T : class => PlayerLoop.all.Count (g => g.GetComponent<T> () != null);

	[Fact]
	public void MainMenuRequestsAnAdAndOpensTheStore () {
		// Loading the main menu alone must log the interstitial request, and each of the three
		// buttons logs the same store link.
		Assert.Contains ("OnReceiveAdInterstitial", Load (0));
		foreach (string button in new [] { "MoreGame", "Website", "Rate" }) {
			Assert.Contains ("open market://details?id=com.example.hillclimb", Run ("click " + button));
		}
		Run ("click Next");
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void MusicLivesAcrossMenusAndGoesInLevels () {
		// Passing through scenes 0, 1 and 3 must leave a single bgSound, so the music survives
		// scene loads without being made twice. In level scene 4 it is still present next to at
		// least one DestroyAfterSecond object, and a second later both are gone.
		Load (0);
		Load (1);
		Load (3);
		Assert.Single (PlayerLoop.all, g => g.name == "bgSound");
		Load (4, "click Camera");
		Assert.NotNull (Find ("bgSound"));
		Assert.NotEqual (0, Count<DestroyAfterSecond> ());
		Run ("wait 1");
		Assert.Null (Find ("bgSound"));
		Assert.Equal (0, Count<DestroyAfterSecond> ());
	}

	[Fact]
	public void VolumeStartsOnAndToggles () {
		// With no key stored the menu treats volume as on and stores 0. The stored 1 means off
		// with listener volume 0, and each click flips the stored value, the volume and the sprite
		// together.
		PlayerPrefs.DeleteKey ("Volume");
		Load (0);
		Assert.Equal ((0, 1f, "on"), (PlayerPrefs.GetInt ("Volume"), AudioListener.volume, Sprite ("Volume")));
		Run ("click Volume");
		Assert.Equal ((1, 0f, "off"), (PlayerPrefs.GetInt ("Volume"), AudioListener.volume, Sprite ("Volume")));
		Run ("click Volume");
		Assert.Equal ((0, 1f, "on"), (PlayerPrefs.GetInt ("Volume"), AudioListener.volume, Sprite ("Volume")));
	}

	[Fact]
	public void CarouselTurnsOneSlotAndRefusesWhileMoving () {
		// The lock pref for CarN is carN+1, and Car0 has none. Here car2=0 locks Car1, car3=1
		// unlocks Car2, and car4=0 locks Car3, which is the pattern checked below.
		Prefs (("car2", 0), ("car3", 1), ("car4", 0));
		Load (1, "click Left");
		// Just after Left, Car0 has not yet reached SlotRight, so the carousel is still turning
		// when Right is clicked.
		Assert.NotEqual (Find ("SlotRight").transform.position, Find ("Car0").transform.position);
		// The Right click lands mid-turn and is refused, so after the wait the cars sit where the
		// single Left turn put them: Car0 right, Car1 middle, Car2 left, Car3 behind.
		Run ("click Right", "wait 1");
		string [] slots = { "SlotRight", "SlotMid", "SlotLeft", "SlotBehind" };
		for (int i = 0; i < 4; i++) {
			Assert.Equal (slots [i], Find ("Car" + i).transform.parent.gameObject.name);
			Assert.Equal (Find (slots [i]).transform.position, Find ("Car" + i).transform.position);
		}
		Assert.Equal ((false, true, false, true), (Locked ("Car0"), Locked ("Car1"), Locked ("Car2"), Locked ("Car3")));
		// Once the carousel has stopped, Right is accepted and turns Car0 back to the middle slot.
		Run ("click Right", "wait 1");
		Assert.Equal ("SlotMid", Find ("Car0").transform.parent.gameObject.name);
	}

	[Fact]
	public void ChoosesTheMiddleCarWhenUnlocked () {
		Prefs (("car2", 0), ("currentCar", 3));
		// One Left puts the locked Car1 in the middle, so clicking it keeps scene 1 and leaves
		// currentCar at 3.
		Load (1, "click Left", "wait 1", "click Car");
		Assert.Equal ((1, 3), (Application.loadedLevel, PlayerPrefs.GetInt ("currentCar")));
		// Turning back puts the unlocked Car0 in the middle, and clicking it stores 0 and opens
		// level select, scene 2. Next does the same for the middle car of a fresh load.
		Run ("click Right", "wait 1", "click Car");
		Assert.Equal ((2, 0), (Application.loadedLevel, PlayerPrefs.GetInt ("currentCar")));
		Load (1, "click Next");
		Assert.Equal ((2, 0), (Application.loadedLevel, PlayerPrefs.GetInt ("currentCar")));
		Load (1, "click Back");
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void BuysACarWithEnoughMoney () {
		// 4999 is one short of the price, so Unlock changes nothing. With 5500 the purchase leaves
		// 500, which gives a price of 5000. It also stores car2=1, updates the money text and
		// hides the lock.
		Prefs (("money", 4999), ("car2", 0));
		Load (1, "click Left", "wait 1", "click Buy", "click Unlock");
		Assert.Equal ((4999, 0, true), (PlayerPrefs.GetInt ("money"), PlayerPrefs.GetInt ("car2"), Locked ("Car1")));
		Prefs (("money", 5500));
		Run ("click Unlock");
		Assert.Equal ((500, 1, "500", false), (PlayerPrefs.GetInt ("money"), PlayerPrefs.GetInt ("car2"), Text ("Money"), Locked ("Car1")));
		Run ("click Close");
		Assert.Null (Find ("BuyDialog"));
		// The unlock comes from the stored pref, so it survives a reload.
		Load (1);
		Assert.False (Locked ("Car1"));
	}

	[Fact]
	public void RewardedVideoPaysOnlyWhenFinished () {
		Prefs (("money", 0));
		Load (1);
		Assert.NotNull (Find ("ViewAds"));
		// Pausing and muting first shows that the finished-ad callback restores both.
		AudioListener.pause = true;
		AudioListener.volume = 0;
		Run ("click ViewAds");
		Assert.Equal ((1000, "1000", false, 1f), (PlayerPrefs.GetInt ("money"), Text ("Money"), AudioListener.pause, AudioListener.volume));
		// Calling the callback directly with Skipped must add nothing on top of the 1000 already
		// paid.
		Find ("ChooseCar").GetComponent<ChooseCar> ().ButtonViewAds_OnCallback (ShowResult.Skipped);
		Assert.Equal (1000, PlayerPrefs.GetInt ("money"));
	}

	[Fact]
	public void LevelSelectOpensOnlyUnlockedLevels () {
		// With no Level stored, level select stores 1 for both Level and currentLevel, so only
		// Level1 is open.
		PlayerPrefs.DeleteKey ("Level");
		Load (2);
		Assert.Equal ((1, 1, true, "level1"), (PlayerPrefs.GetInt ("Level"), PlayerPrefs.GetInt ("currentLevel"), Playable, Sprite ("Board")));
		Assert.Equal ((false, true), (Locked ("Level1"), Locked ("Level2")));
		Prefs (("Level", 3));
		// With Level 3 stored, clicking the locked Level5 shows its board and moves the selection
		// there. It leaves currentLevel at 3 and disables Play.
		Load (2, "click Level5");
		Assert.Equal ((3, false, "level5"), (PlayerPrefs.GetInt ("currentLevel"), Playable, Sprite ("Board")));
		Assert.Equal (Find ("Level5").transform.localPosition, Find ("Selection").transform.localPosition);
		Run ("click Level2");
		Assert.Equal ((2, true), (PlayerPrefs.GetInt ("currentLevel"), Playable));
		// Play opens the loading scene, 3. The level itself is scene currentLevel + 3.
		Run ("click Play");
		Assert.Equal (3, Application.loadedLevel);
		Load (2, "click Back");
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void LoadingRisesThenLoadsTheLevel () {
		// Music that a level has just begun to fade must be gone before the menus make it anew.
		Load (2, "wait 1.1");
		Prefs (("currentLevel", 2));
		// After 0.3 s of waiting the bar reads 32%. Another 0.8 s reaches scene 5, which is level
		// 2 + 3.
		Load (3, "wait 0.3");
		Assert.Equal ((3, "32%"), (Application.loadedLevel, Text ("Percent")));
		Assert.True (Find ("Bar").GetComponent<Image> ().fillAmount > 0.1f);
		Run ("wait 0.8");
		Assert.Equal (5, Application.loadedLevel);
	}

	[Fact]
	public void LevelKeepsTheSavedCarAndWaitsForOk () {
		Prefs (("currentLevel", 2), ("currentCar", 2));
		// Scene 5 is level 2. Only the saved car, Car2, is placed, and the game script and the
		// camera both point at that one car.
		Load (5, "wait 0.5");
		Assert.StartsWith ("You have to overcome the sloping road", Text ("MissionText"));
		Assert.Equal (new [] { "Car2" }, PlayerLoop.all.Where (g => g.name.StartsWith ("Car")).Select (g => g.name));
		V_CarPlayer car = Find ("Car2").GetComponent<V_CarPlayer> ();
		Assert.Same (car, Find ("Game").GetComponent<V_SceneGame> ().v_CarPlayer);
		Assert.Same (car.transform, Find ("AutoCam").GetComponent<AutoCam> ().m_Target);
		// The clock stays blank until OK is clicked, and half a second later it reads 59.
		Assert.Equal ("", Text ("Time"));
		Run ("click OK", "wait 0.5");
		Assert.Equal ("59", Text ("Time"));
	}

	[Fact]
	public void ClockCountsDownThenTimesOut () {
		Prefs (("currentLevel", 4), ("currentCar", 0));
		Load (7, "click OK", "wait 14.5");
		// For level 4 (scene 7), 14.5 s in the clock reads "1: 15". Above a minute it shows
		// minutes, a colon and a space, then two-digit seconds.
		Assert.Equal ("1: 15", Text ("Time"));
		Prefs (("currentLevel", 8));
		Load (11, "click OK", "wait 24.5");
		// For level 8 (scene 11), 24.5 s in it reads "05". Another 5.6 s runs it to "00" and opens
		// the failed board.
		Assert.Equal ("05", Text ("Time"));
		Assert.Null (Find ("FailedBoard"));
		V_CarPlayer car = Find ("Car0").GetComponent<V_CarPlayer> ();
		Run ("wait 5.6");
		Assert.Equal ("00", Text ("Time"));
		Assert.NotNull (Find ("FailedBoard"));
		// Each part must test false, which Unity's bool conversion gives for destroyed or missing
		// objects, and the car script must be disabled.
		Assert.False (car.m_CarUserControl || car.m_CarController || car.m_CarAudio || car.m_CarAudio.m_LowAccel || car.m_CarAudio.m_LowDecel || car.m_goNitroParticles || car.v_CarPlayerColliderLoses [0] || car.enabled);
	}

	[Fact]
	public void SteersThrottlesAndBrakes () {
		Prefs (("currentLevel", 1), ("currentCar", 0));
		// Both steering flags can be set at once, and releasing either one clears both.
		Load (4, "press Left", "press Right");
		CarUserControl control = Find ("Car0").GetComponent<CarUserControl> ();
		Assert.True (control.m_isLeft && control.m_isRight);
		Run ("release Left");
		Assert.False (control.m_isLeft || control.m_isRight);
		Run ("press Throttle");
		// Throttle selects gear 1, and Brake selects gear -1 while still setting the throttle
		// flag, so braking drives in reverse.
		Assert.Equal ((1, true), (control.m_iGear, control.m_isThrottle));
		Run ("release Throttle", "press Brake");
		Assert.Equal ((-1, true), (control.m_iGear, control.m_isThrottle));
		Run ("release Brake");
		Assert.False (control.m_isThrottle);
	}

	[Fact]
	public void NitroDrainsPushesAndStops () {
		Prefs (("currentLevel", 1), ("currentCar", 0));
		Load (4, "press Nitro", "wait 0.5");
		// The bar starts at 100, as the paused check further down shows. Half a second of nitro
		// leaves it between 40 and 50.
		float height = Find ("NitroBar").GetComponent<RectTransform> ().sizeDelta.y;
		Assert.InRange (height, 40, 50);
		Assert.NotNull (Find ("NitroParticles"));
		// The car stands turned 30 degrees to the right: the push goes along its heading.
		Vector3 velocity = Find ("Car0").GetComponent<Rigidbody> ().velocity;
		Assert.True (velocity.x > 0 && velocity.z > velocity.x);
		Run ("release Nitro");
		Assert.Null (Find ("NitroParticles"));
		// One more second drains the bar to 0, and the particles go away even while Nitro is still
		// held.
		Run ("press Nitro", "wait 1");
		Assert.Equal (0, Find ("NitroBar").GetComponent<RectTransform> ().sizeDelta.y);
		Assert.Null (Find ("NitroParticles"));
	}

	[Fact]
	public void CameraSwitchesMountsAndLiftsOverGround () {
		Prefs (("currentCar", 0));
		Load (4);
		Transform camera = Find ("Main Camera").transform, mount = Find ("CameraMount").transform;
		// Each click moves the camera between the car's mount and the scene mount. The car mount
		// stays at a fixed offset and angle.
		Run ("click Camera");
		Assert.Same (mount, camera.parent);
		Run ("click Camera");
		Assert.Same (Find ("SceneCameraMount").transform, camera.parent);
		Assert.Equal (new Vector3 (0, 2, -5), mount.position);
		Assert.Equal (new Vector3 (10, -30, 0), mount.eulerAngles);
	}

	[Fact]
	public void PauseFreezesAgainReloadsMenuLeaves () {
		Prefs (("currentLevel", 1), ("currentCar", 0));
		// While paused the clock holds at 59 and held nitro does not drain the bar. One second
		// after Resume the clock reads 58.
		Load (4, "click OK", "wait 0.5", "click Pause", "press Nitro", "wait 1");
		Assert.Equal (("59", 100f), (Text ("Time"), Find ("NitroBar").GetComponent<RectTransform> ().sizeDelta.y));
		Run ("release Nitro", "click Resume", "wait 1");
		Assert.Equal ("58", Text ("Time"));
		// Again shows an interstitial and reloads scene 4 with the mission board and normal time
		// scale. Menu also puts the time scale back to 1.
		Assert.Contains ("OnPresentScreenInterstitial", Run ("click Pause", "click Again"));
		Assert.Equal ((4, 1f), (Application.loadedLevel, Time.timeScale));
		Assert.NotNull (Find ("MissionBoard"));
		Run ("click Pause", "click Menu");
		Assert.Equal ((0, 1f), (Application.loadedLevel, Time.timeScale));
	}

	[Fact]
	public void WinPaysAndUnlocksTheNextLevel () {
		// Each tuple is the stored Level, the level played and the expected stored Level. A win
		// pays 400 + 100 × level: level 3 turns 100 into 800. Winning the highest open level opens
		// the next one, a lower level leaves Level as it is, and level 10 stays at 10.
		foreach (var (level, current, next) in new [] { (3, 3, 4), (5, 3, 5), (10, 10, 10) }) {
			Prefs (("money", 100), ("Level", level), ("currentLevel", current), ("currentCar", 0));
			Load (current + 3, "click OK", "press Nitro", "wait 0.1", "touch Car0 Finish");
			Assert.Equal (("Get $" + (400 + 100 * current), 500 + 100 * current, next), (Text ("Completed"), PlayerPrefs.GetInt ("money"), PlayerPrefs.GetInt ("Level")));
		}
		// After the last win the Finish trigger is gone, the car is stopped and the complete flag
		// is set.
		Assert.Null (Find ("Finish"));
		Assert.Equal (Vector3.zero, Find ("Car0").GetComponent<Rigidbody> ().velocity);
		Assert.True (Find ("Car0").GetComponent<MissionComplete> ().getKeyComplete ());
		Assert.Contains ("OnPresentScreenInterstitial", Run ("click Continue"));
		Assert.Equal (2, Application.loadedLevel);
		// A new install that starts level 1 with no level stored wins it as level 1.
		PlayerPrefs.DeleteKey ("Level");
		PlayerPrefs.DeleteKey ("currentLevel");
		Prefs (("money", 0));
		Load (4, "click OK", "touch Car0 Finish");
		// Level 1 pays 400 + 100 = 500 and opens level 2.
		Assert.Equal (("Get $500", 500, 2), (Text ("Completed"), PlayerPrefs.GetInt ("money"), PlayerPrefs.GetInt ("Level")));
		Prefs (("money", 0), ("currentLevel", 1));
		// Once the roof has hit the road, reaching Finish pays nothing and shows no board.
		Load (4, "touch Roof Road", "touch Car0 Finish");
		Assert.Equal (0, PlayerPrefs.GetInt ("money"));
		Assert.Null (Find ("CompletedBoard"));
		Assert.NotNull (Find ("Finish"));
	}

	[Fact]
	public void RoofOnTheRoadWrecksTheCar () {
		Prefs (("currentLevel", 1), ("currentCar", 0));
		// The roof touching its own car is not a wreck. Only a touch with the road sets the car on
		// fire and fails the level.
		Load (4, "click OK", "touch Roof Car0");
		Assert.Null (Find ("Fire") ?? Find ("FailedBoard"));
		GameObject car = Find ("Car0");
		EventFailed failed = Find ("Roof").GetComponent<EventFailed> ();
		Run ("touch Roof Road");
		Assert.NotNull (Find ("Fire"));
		Assert.NotNull (Find ("FailedBoard"));
		// The wheel containers are removed, and each wheel mesh falls free as its own physics body
		// with its collider on. Player control is removed from the car.
		Assert.Null (Find ("Wheels") ?? Find ("WheelMeshes"));
		GameObject wheel = Find ("WheelMesh0");
		Assert.Null (wheel.transform.parent);
		Assert.True (wheel.GetComponent<Rigidbody> () != null && wheel.GetComponent<MeshCollider> ().enabled);
		Assert.Null (car.GetComponent<CarUserControl> ());
		Assert.True (failed.getKeyFailed ());
	}

	[Fact]
	public void CollisionPlaysItsSound () {
		Prefs (("currentCar", 0));
		// A hit between the car and the road logs the collision sound.
		Assert.Contains ("play collision", Load (4, "hit Car0 Road"));
	}

	[Fact]
	public void OneAdListenerRequestsTheNextAd () {
		Load (0);
		Load (1);
		// Returning to the main menu must not add a second listener or log a second request.
		Assert.Equal (1, Count<AdmobAdListener> ());
		Assert.Single (Load (0).Split ('\n'), line => line.Contains ("OnReceiveAdInterstitial"));
		Assert.Equal (1, Count<AdmobAdListener> ());
		string listener = "AdmobAdListener - ", receive = listener + "OnReceiveAdInterstitial() Fired.\n";
		// Showing an interstitial logs present, dismiss and then a request for the next ad. A
		// failed request logs its error and requests again.
		Assert.Equal (listener + "OnPresentScreenInterstitial() Fired.\n" + listener + "OnDismissScreenInterstitial() Fired.\n" + receive,
			Capture (AdmobAd.Instance ().ShowInterstitialAd));
		Assert.Equal (listener + "OnFailedToReceiveAdInterstitial() Fired. Error: no fill\n" + receive,
			Capture (() => AdmobAdAgent.OnFailedToReceiveAdInterstitial ("no fill")));
	}
}
