// Plays the engine's part for the scripts of src/: builds each scene's objects and wires their
// fields as a scene file would (art is blank placeholders), runs frames and takes typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Vehicles.Car;

public static class Game {
	/// <summary>
	/// Each clickable object's callback. Clickable fills this while a scene is built, and the next
	/// Build empties it, since the old scene's objects are gone by then. Find skips keys whose
	/// objects were destroyed.
	/// </summary>
	static readonly Dictionary<GameObject, Action> clicks = new Dictionary<GameObject, Action> ();
	/// <summary>
	/// Each held control has a pair of pointer handlers, as Command picks them: index 0 runs on
	/// press and index 1 on release.
	/// </summary>
	static readonly Dictionary<GameObject, Action<BaseEventData> []> holds = new Dictionary<GameObject, Action<BaseEventData> []> ();
	/// <summary>
	/// The PlayerPrefs keys that Show prints, in this order, and only those that are set.
	/// </summary>
	static readonly string [] keys = { "money", "Level", "currentLevel", "currentCar", "car2", "car3", "car4", "Volume" };
	/// <summary>
	/// The AudioSound on the current scene's root, replaced by each Build. Click plays its click
	/// sound before a button's own callback.
	/// </summary>
	static AudioSound sound;

	/// <summary>
	/// Commands are read one per line until the input ends. ReadLine then gives null and the
	/// program returns.
	/// </summary>
	public static void Main () {
		Start ();
		for (string line; (line = Console.ReadLine ()) != null;) {
			Command (line);
		}
	}

	/// <summary>
	/// Build must be registered before LoadLevel, because LoadLevel only records scene 0. The Frame
	/// that Step runs then calls Build, and the following frame starts the new scripts.
	/// </summary>
	public static void Start () {
		PlayerLoop.SceneBuilder = Build;
		Application.LoadLevel (0);
		Step ();
	}

	// One frame, and one more after each scene load, so that the new scene's scripts have started.
	static void Step () {
		// Frame returns true after loading a scene, so this repeats until a frame loads none. If a
		// new scene's Start loads yet another scene, that one is built and started too before Step
		// returns.
		while (PlayerLoop.Frame ()) {
		}
	}

	public static void Command (string line) {
		// RemoveEmptyEntries keeps doubled spaces from making empty words. A blank line gives no
		// words, so verb is "" and no branch prints anything.
		string [] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		string verb = w.Length > 0 ? w [0] : "";
		bool done = false;
		// The invariant culture reads "0.5" the same way on every machine. Run has already run its
		// frames, so done stays false and no Step follows; for example "wait 1" rounds 1 / 0.02 to
		// 50 frames.
		if (verb == "wait" && w.Length == 2 && float.TryParse (w [1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
			PlayerLoop.Run (seconds);
		} else if (verb == "click" && w.Length == 2) {
			done = Click (w [1]);
		} else if ((verb == "press" || verb == "release") && w.Length == 2) {
			GameObject g = Find (holds.Keys, w [1]);
			// The assignment uses the GameObject's bool conversion, so done is true only when Find
			// returned a live, active object.
			if (done = g) {
				holds [g] [verb == "press" ? 0 : 1] (new BaseEventData ());
			}
		} else if ((verb == "touch" || verb == "hit") && w.Length == 3) {
			// The second name is looked up only when the first was found, so at most one "no ...
			// here" or "not active" line is printed.
			GameObject a = Find (PlayerLoop.all, w [1]), b = a ? Find (PlayerLoop.all, w [2]) : null;
			if (done = b && a.GetComponent<Collider> () && b.GetComponent<Collider> ()) {
				PlayerLoop.Touch (a, b, verb == "hit");
			} else if (b) {
				Console.WriteLine ("both need a collider");
			}
		} else if (verb == "show" && w.Length == 1) {
			Show ();
			done = true;
		} else if (w.Length > 0) {
			Console.WriteLine ("unknown command: " + line + " (click, press, release, wait, touch, hit, show)");
		}
		// Only a command that acted runs Step. The frames after a click or touch let its effects,
		// including a scene load, happen before the next command is read.
		if (done) {
			Step ();
		}
	}

	/// <summary>
	/// Among the live objects with this name, the first active one in the given order wins. An
	/// inactive match prints "not active", no match at all prints "no NAME here", and both cases
	/// return null.
	/// </summary>
	static GameObject Find (IEnumerable<GameObject> from, string name) {
		List<GameObject> named = from.Where (g => g && g.name == name).ToList ();
		GameObject found = named.FirstOrDefault (g => g.activeInHierarchy);
		if (!found) {
			Console.WriteLine (named.Count > 0 ? name + " is not active" : "no " + name + " here");
		}
		return found;
	}

	// The scene's buttons play the click sound, then do their own work.
	static bool Click (string name) {
		GameObject g = Find (clicks.Keys, name);
		// A button that is not interactable is refused before any sound plays. Returning false
		// keeps Command from running frames.
		if (g && !g.GetComponent<Button> ().interactable) {
			Console.WriteLine (name + " is not interactable");
			return false;
		} else if (g) {
			sound.ButtonClickSound ();
			clicks [g] ();
		}
		// Converts to true only when a live, active button was found and its callback ran.
		return g;
	}

	/// <summary>
	/// Lists every active object with only the values that differ from their defaults, then the
	/// listener state and the prefs that are set. Vector3 comparison has a 1e-5 tolerance, so tiny
	/// drifts print nothing.
	/// </summary>
	static void Show () {
		Console.WriteLine ("scene " + Application.loadedLevel);
		foreach (GameObject g in PlayerLoop.all.Where (g => g.activeInHierarchy)) {
			List<string> s = new List<string> ();
			if (g.transform.localPosition != Vector3.zero) {
				s.Add ("at " + g.transform.localPosition);
			}
			if (g.transform.eulerAngles != Vector3.zero) {
				s.Add ("turned " + g.transform.eulerAngles);
			}
			if (g.GetComponent<Text> () is Text t) {
				s.Add ("\"" + t.text + "\"");
			}
			if (g.GetComponent<Image> () is Image i) {
				s.Add ("sprite " + (i.sprite ? i.sprite.name : "none") + (i.fillAmount < 1 ? ", fill " + i.fillAmount : ""));
			}
			if (g.GetComponent<Button> () is Button b && !b.interactable) {
				s.Add ("not interactable");
			}
			// Only objects whose transform was replaced by a RectTransform, such as the nitro bar,
			// report a height.
			if (g.transform is RectTransform r) {
				s.Add ("height " + r.sizeDelta.y);
			}
			if (g.GetComponent<CarUserControl> () is CarUserControl c) {
				s.Add ($"left {c.m_isLeft}, right {c.m_isRight}, throttle {c.m_isThrottle}, gear {c.m_iGear}");
			}
			if (g.GetComponent<Rigidbody> () is Rigidbody body) {
				s.Add ("velocity " + body.velocity);
			}
			string path = g.name;
			// The path is built by prefixing each ancestor's name, so a car's roof prints as
			// Car0/Roof.
			for (Transform p = g.transform.parent; p; p = p.parent) {
				path = p.gameObject.name + "/" + path;
			}
			Console.WriteLine (path + (s.Count > 0 ? ": " + string.Join (", ", s) : ""));
		}
		Console.WriteLine ("listener volume " + AudioListener.volume + (AudioListener.pause ? ", paused" : ""));
		Console.WriteLine ("prefs " + string.Join (" ", keys.Where (PlayerPrefs.HasKey).Select (k => k + "=" + PlayerPrefs.GetInt (k))));
	}

	// The scenes in build order: 0 main menu, 1 choose car, 2 select level, 3 loading, 4-13 levels 1-10.
	static void Build (int scene) {
		// Frame calls this with building set, so none of the components added here wake until it
		// returns. Every field is therefore set before any Awake, OnEnable or Start runs.
		Console.WriteLine ("scene " + scene);
		clicks.Clear ();
		holds.Clear ();
		// Every scene above 3 gets a root named Game, while scenes 0 to 3 index the name array.
		// For example, scene 7 gives Game and scene 2 gives SelectLevel.
		GameObject root = Obj (scene > 3 ? "Game" : new [] { "MainMenu", "ChooseCar", "SelectLevel", "Loading" } [scene]);
		// Its private clip fields are filled by Set, so the field names passed must exist on the
		// AudioSound class as written.
		sound = root.AddComponent<AudioSound> ();
		Set (sound, "bgSound", new AudioClip { name = "music" });
		Set (sound, "buttonClickSound", new AudioClip { name = "click" });
		if (scene == 0) {
			Menu (root);
		} else if (scene == 1) {
			Garage (root.AddComponent<ChooseCar> ());
		} else if (scene == 2) {
			Levels (root.AddComponent<SelectLevel> ());
		} else if (scene == 3) {
			LoadingProcess loading = root.AddComponent<LoadingProcess> ();
			Set (loading, "txtPersent", Add<Text> ("Percent"));
			Set (loading, "m_Light", Add<Image> ("Bar"));
		} else {
			Level (root.AddComponent<V_SceneGame> (), root.AddComponent<GameManager> ());
		}
	}

	static void Menu (GameObject root) {
		MainMenu menu = root.AddComponent<MainMenu> ();
		menu.PlayStoreLink = "market://details?id=com.example.hillclimb";
		Obj ("AdmobAdListener").AddComponent<AdmobAdListener> ();
		Clickable (Obj ("Next"), menu.btnNext);
		Clickable (Obj ("MoreGame"), menu.MoreGame);
		Clickable (Obj ("Website"), menu.Website);
		Clickable (Obj ("Rate"), menu.RateGame);
		GameObject volume = Obj ("Volume");
		volume.AddComponent<Image> ();
		Volume v = volume.AddComponent<Volume> ();
		// Index 0 holds the sprite named off and index 1 the one named on.
		Set (v, "volume", new [] { new Sprite { name = "off" }, new Sprite { name = "on" } });
		Clickable (volume, v.ChangeKeyVoulume);
	}

	static void Garage (ChooseCar choose) {
		// The Obj arguments are x, y, z in that order. Left and Right sit at x -300 and 300, and
		// Behind sits at y 100.
		GameObject [] slots = { Obj ("SlotLeft", null, -300), Obj ("SlotMid"), Obj ("SlotRight", null, 300), Obj ("SlotBehind", null, 0, 100) };
		float [] scales = { 0.7f, 1, 0.7f, 0.4f };
		// Slot numbers 1 left, 2 mid, 3 right, 4 behind; cars 1-3 stand where updateCarClockList looks.
		int [] start = { 2, 1, 4, 3 };
		Image [] cars = new Image [4];
		for (int i = 0; i < 4; i++) {
			slots [i].transform.localScale = new Vector3 (scales [i], scales [i], 1);
			// Car i goes into slot start[i] - 1: car0 to Mid, car1 to Left, car2 to Behind and
			// car3 to Right. Its scale copies that slot's, so car2 gets 0.4.
			cars [i] = Add<Image> ("Car" + i, slots [start [i] - 1]);
			cars [i].sprite = new Sprite { name = "car" + i };
			cars [i].transform.localScale = slots [start [i] - 1].transform.localScale;
			CurrentImage image = cars [i].gameObject.AddComponent<CurrentImage> ();
			// currentImage holds the 1-based slot number and currentCar the car index. keyClock is
			// set for every car except car0.
			image.currentImage = start [i];
			image.currentCar = i;
			image.keyClock = i > 0;
			Slots (image, slots);
			// Each car gets an inactive Lock child, which is handed to its script as clockImage.
			GameObject locked = Obj ("Lock", cars [i].gameObject);
			locked.SetActive (false);
			Set (image, "clockImage", locked);
		}
		Slots (choose, slots);
		Set (choose, "image", cars);
		Set (choose, "money", Add<Text> ("Money"));
		GameObject dialog = Obj ("BuyDialog");
		dialog.SetActive (false);
		Set (choose, "dialogBuycar", dialog);
		Clickable (Obj ("Unlock", dialog), choose.btnUnClock);
		Clickable (Obj ("Close", dialog), choose.btnClose);
		choose.m_sZoneID = "rewardedVideo";
		// Clickable returns the Button it adds, so the script keeps a reference to the ViewAds
		// button.
		choose.m_btnViewAds = Clickable (Obj ("ViewAds"), choose.ButtonViewAds_OnClick);
		Clickable (Obj ("Left"), choose.btnLeft);
		Clickable (Obj ("Right"), choose.btnRight);
		Clickable (Obj ("Car"), choose.btnCenter);
		// Buy has no script method; its callback only shows the dialog.
		Clickable (Obj ("Buy"), () => dialog.SetActive (true));
		Clickable (Obj ("Next"), choose.btnNext);
		Clickable (Obj ("Back"), choose.btnback);
	}

	/// <summary>
	/// Sets two fields per slot to the same object, for example left and parentLeft. Each field
	/// must exist on the script's type, because GetField otherwise gives null and SetValue throws.
	/// </summary>
	static void Slots (object script, GameObject [] slots) {
		string [] names = { "Left", "Mid", "Right", "Behind" };
		for (int i = 0; i < 4; i++) {
			Set (script, names [i].ToLower (), slots [i]);
			Set (script, "parent" + names [i], slots [i]);
		}
	}

	static void Levels (SelectLevel select) {
		select.selection = Obj ("Selection");
		select.imageLevelBoard = Add<Image> ("Board");
		select.m_btnPlay = Clickable (Obj ("Play"), select.btnPlay);
		// Play starts non-interactable, so clicking it prints "not interactable" until a script
		// turns it on.
		select.m_btnPlay.interactable = false;
		select.currentLevels = new currentLevel [10];
		for (int i = 0; i < 10; i++) {
			// The levels form rows of five, 100 apart. Level1 stands at (100, 200), Level5 at
			// (500, 200), Level6 at (100, 100) and Level10 at (500, 100).
			currentLevel level = select.currentLevels [i] = Obj ("Level" + (i + 1), null, 100 + i % 5 * 100, 200 - i / 5 * 100).AddComponent<currentLevel> ();
			level.m_SelectLevel = select;
			level.m_currentLevel = i + 1;
			Set (level, "clock", Obj ("Lock", level.gameObject));
			Set (level, "imageLevel", new Sprite { name = "level" + (i + 1) });
			Clickable (level.gameObject, level.chooseLevel);
		}
		Clickable (Obj ("Back"), select.btnBack);
	}

	static void Level (V_SceneGame game, GameManager manager) {
		game.missionBoard = Obj ("MissionBoard");
		manager.txt_mission = Add<Text> ("MissionText", game.missionBoard);
		Clickable (Obj ("OK", game.missionBoard), game.okMission);
		game.pauseBoard = Board ("PauseBoard", game);
		Clickable (Obj ("Resume", game.pauseBoard), game.resumeClick);
		game.missionFailedBoard = Board ("FailedBoard", game);
		game.missionCompletedBoard = Obj ("CompletedBoard");
		game.missionCompletedBoard.SetActive (false);
		game.txt_completed = Add<Text> ("Completed", game.missionCompletedBoard);
		Clickable (Obj ("Continue", game.missionCompletedBoard), game.okMissionCompleted);
		game.m_txtTime = Add<Text> ("Time");
		// Adding a RectTransform replaces the object's Transform, which gives the bar a sizeDelta.
		// Its height starts at 100 and its width at 20.
		game.m_rtfNitro = Obj ("NitroBar").AddComponent<RectTransform> ();
		game.m_rtfNitro.sizeDelta = new Vector2 (20, 100);
		game.m_AutoCam = Add<AutoCam> ("AutoCam");
		game.m_trfCamera1 = Obj ("SceneCameraMount", null, 0, 5, -10).transform;
		game.m_CameraMain = Add<Camera> ("Main Camera", game.m_trfCamera1.gameObject);
		// The road is a box 1 high, centred at y -0.5, so it spans y -1 to 0. Its top is half a
		// unit below the cars' centres at 0.5, and it is 1000 wide in x and z.
		GameObject road = Obj ("Road", null, 0, -0.5f);
		road.tag = "road";
		road.transform.localScale = new Vector3 (1000, 1, 1000);
		road.AddComponent<Collider> ();
		// The finish box sits 500 along z, at the cars' height.
		GameObject finish = Obj ("Finish", null, 0, 0.5f, 500);
		finish.tag = "finish";
		finish.AddComponent<Collider> ();
		finish.AddComponent<checkWin> ().v_SceneGame = game;
		holds [Obj ("Left")] = new Action<BaseEventData> [] { game.ButtonLeft_OnPointerDown, game.ButtonLeft_OnPointerUp };
		holds [Obj ("Right")] = new Action<BaseEventData> [] { game.ButtonRight_OnPointerDown, game.ButtonRight_OnPointerUp };
		holds [Obj ("Throttle")] = new Action<BaseEventData> [] { game.Throttle_OnPointerDown, game.Throttle_OnPointerUp };
		holds [Obj ("Brake")] = new Action<BaseEventData> [] { game.Brake_OnPointerDown, game.Brake_OnPointerUp };
		holds [Obj ("Nitro")] = new Action<BaseEventData> [] { game.Nitro_OnPointerDown, game.Nitro_OnPointerUp };
		Clickable (Obj ("Camera"), game.ButtonChangeCamera_OnClick);
		Clickable (Obj ("Pause"), game.pauseClick);
		// All four cars are inactive, so none of their scripts wake with the scene. A later
		// SetActive(true) sends them Awake and OnEnable through Toggle.
		manager.carArr = new GameObject [4];
		for (int i = 0; i < 4; i++) {
			manager.carArr [i] = Car ("Car" + i, game);
		}
	}

	// Pause and failed boards, inactive, with Again and Menu.
	static GameObject Board (string name, V_SceneGame game) {
		GameObject board = Obj (name);
		board.SetActive (false);
		Clickable (Obj ("Again", board), game.AgainClick);
		Clickable (Obj ("Menu", board), game.MenuClick);
		return board;
	}

	static GameObject Car (string name, V_SceneGame game) {
		GameObject car = Obj (name, null, 0, 0.5f);
		car.tag = "Player";
		car.transform.eulerAngles = new Vector3 (10, 30, 0);
		// Because the car is inactive from the start, the Enable loop after Build skips it and its
		// whole hierarchy.
		car.SetActive (false);
		V_CarPlayer player = car.AddComponent<V_CarPlayer> ();
		player.v_SceneGame = game;
		CarController controller = player.m_CarController = car.AddComponent<CarController> ();
		player.m_CarUserControl = car.AddComponent<CarUserControl> ();
		player.m_CarAudio = car.AddComponent<CarAudio> ();
		// There are four engine sources plus the collision source below, five AudioSources in all.
		// GetComponent<AudioSource> would find only the first, so each one is handed over by
		// field.
		player.m_CarAudio.m_LowAccel = car.AddComponent<AudioSource> ();
		player.m_CarAudio.m_LowDecel = car.AddComponent<AudioSource> ();
		player.m_CarAudio.m_HighAccel = car.AddComponent<AudioSource> ();
		player.m_CarAudio.m_HighDecel = car.AddComponent<AudioSource> ();
		player.m_Rigidbody = car.AddComponent<Rigidbody> ();
		AudioSource collision = car.AddComponent<AudioSource> ();
		collision.clip = new AudioClip { name = "collision" };
		Set (player, "m_asCollision", collision);
		car.AddComponent<MissionComplete> ();
		car.AddComponent<Collider> ();
		GameObject wheels = Obj ("Wheels", car), meshes = Obj ("WheelMeshes", car);
		controller.m_WheelColliders = new WheelCollider [4];
		controller.m_WheelMeshes = new GameObject [4];
		for (int i = 0; i < 4; i++) {
			controller.m_WheelColliders [i] = Add<WheelCollider> ("Wheel" + i, wheels);
			controller.m_WheelMeshes [i] = Obj ("WheelMesh" + i, meshes);
			// Disabled, so Raycast ignores the wheel meshes, though GetComponent<Collider> still
			// finds them for touch and hit.
			controller.m_WheelMeshes [i].AddComponent<MeshCollider> ().enabled = false;
		}
		player.m_trfCamera = Obj ("CameraMount", car, 0, 0.5f, -5).transform;
		Set (player.m_trfCamera.gameObject.AddComponent<CameraControl> (), "m_car", car);
		player.m_goNitroParticles = Obj ("NitroParticles", car);
		player.m_goNitroParticles.SetActive (false);
		GameObject fire = Obj ("Fire", car);
		fire.SetActive (false);
		Set (player, "m_goCarOnFire", fire);
		// The roof has its own Collider, so "touch Roof Road" sends the trigger message to both
		// V_CarPlayerColliderLose and EventFailed. Roofs of inactive cars are not active, so Find
		// takes the first active car's roof.
		GameObject roof = Obj ("Roof", car, 0, 1);
		roof.AddComponent<Collider> ();
		player.v_CarPlayerColliderLoses = new [] { roof.AddComponent<V_CarPlayerColliderLose> () };
		player.v_CarPlayerColliderLoses [0].v_CarPlayer = player;
		EventFailed failed = roof.AddComponent<EventFailed> ();
		Set (failed, "car", car);
		Set (failed, "wheel_Collider", wheels);
		Set (failed, "particalFire", fire);
		Set (failed, "Whell_Mesh", meshes);
		Set (failed, "MeshWheel", controller.m_WheelMeshes);
		return car;
	}

	/// <summary>
	/// With worldPositionStays false, the new object keeps (x, y, z) as its local position under
	/// the parent. With no parent it is a root object, which the next scene load destroys.
	/// </summary>
	static GameObject Obj (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject g = new GameObject (name);
		g.transform.SetParent (parent?.transform, false);
		g.transform.localPosition = new Vector3 (x, y, z);
		return g;
	}

	static T Add<T> (string name, GameObject parent = null) where T : Component, new () => Obj (name, parent).AddComponent<T> ();

	/// <summary>
	/// A later call for the same object replaces its callback. The added Button only carries the
	/// interactable flag that Click checks.
	/// </summary>
	static Button Clickable (GameObject g, Action onClick) {
		clicks [g] = onClick;
		return g.AddComponent<Button> ();
	}

	// Serialized private fields are set as the engine's scene loader sets them.
	static void Set (object script, string field, object value) =>
		script.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue (script, value);
}
