// The Unity player's part: builds each level's objects in code, sends the scripts touches, clicks, keys and triggers,
// and prints one line of what the screen shows after each command read from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Player {
	/// <summary>
	/// One frame of game time, 1/30 s; "wait" turns seconds into frames with it, so "wait 0.2" runs
	/// 6 frames.
	/// </summary>
	const float frame = 1 / 30f;

	/// <summary>
	/// Prints the menu's first screen, then one screen line per input line until ReadLine returns
	/// null at the end of input.
	/// </summary>
	public static void Main() {
		Console.WriteLine(Start("Menu"));
		string line;
		while((line = Console.ReadLine()) != null)
			Console.WriteLine(Do(line));
	}

	/// <summary>
	/// LoadLevel only marks the level as pending, so the first frame runs the old scene and then
	/// loads, building the objects and calling Awake. The second frame runs the new components'
	/// Start and Update, so the screen returned shows the level after its Start. Objects not kept
	/// from an earlier level are destroyed by the load.
	/// </summary>
	public static string Start(string level) {
		Engine.levels["Menu"] = Menu;
		Engine.levels["GameScene"] = GameScene;
		Engine.levels["Howto"] = Howto;
		Application.LoadLevel(level);
		Engine.Frame(frame);
		Engine.Frame(frame);
		return Show();
	}

	static void Menu() {
		BGM music = (BGM)Make(new GameObject("BGM"), typeof(BGM));
		music.mainBgm = Clip("mainBgm");
		music.gameBgm = Clip("gameBgm");
		Make(new GameObject("Main Camera"), typeof(Camera));
		Make(new GameObject("Menu"), typeof(Menu));
		Make(new GameObject("HighScoreSprite"), typeof(UISprite));
		Make(new GameObject("HighScoreLabel"), typeof(UILabel));
		Make(new GameObject("DanSprite"), typeof(UISprite));
		Buttons("StartButton", "HowtoButton", "RankingButton", "MoreGamesButton", "RecommendButton");
	}

	static void GameScene() {
		Make(new GameObject("Main Camera"), typeof(Camera));
		GameController controller = (GameController)Make(new GameObject("GameController"), typeof(GameController));
		controller.finshSound = Clip("finshSound");
		controller.finshSoundHighScore = Clip("finshSoundHighScore");
		controller.countDownAudio = Clip("countDownAudio");
		controller.gameOverAudio = Clip("gameOverAudio");
		Burger burger = (Burger)Make(new GameObject("Burger"), typeof(Burger));
		// Engine.Prefab takes this object out of the scene, so the template gets no Start or
		// Update and is never shown; copies made by Instantiate are named "Piece(Clone)", the name
		// that "hit" uses.
		burger.burger = (Rigidbody)Make(Engine.Prefab("Piece"), typeof(Rigidbody), typeof(MassChange), typeof(AudioSource));
		// Set on the template's AudioSource, so each copy's cloned AudioSource carries the same
		// clip.
		burger.burger.audio.clip = Clip("audio");
		Rigidbody bunTop = (Rigidbody)Make(new GameObject("BunTop"), typeof(Rigidbody), typeof(BunTop));
		bunTop.useGravity = false;
		bunTop.transform.position = new Vector3(0, 0.65f, 0);
		Make(new GameObject("DeadZone"), typeof(DeadZone));
		Buttons("FinishButton", "ReplayButton", "BackButton");
		foreach(string label in new[] { "CountLabel", "CountDownLabel", "BurgerCountLabel" })
			Make(new GameObject(label), typeof(UILabel));
		foreach(string sprite in new[] { "DanSprite", "HighScoreSprite", "FailSprite" })
			Make(new GameObject(sprite), typeof(UISprite));
		new GameObject("Sparkle Rising");
		new GameObject("Fireworks");
	}

	static void Howto() {
		Make(new GameObject("Main Camera"), typeof(Camera));
		Buttons("BackButton");
		PizzaGenerator generator = (PizzaGenerator)Make(new GameObject("PizzaGenerator"), typeof(PizzaGenerator));
		generator.pizza = (Rigidbody)Make(Engine.Prefab("Pizza"), typeof(Rigidbody));
	}

	/// <summary>
	/// Adds the components in order and returns the one of the first type, found by type name.
	/// Inside a level build Awake is queued until the builder ends, so fields assigned after Make
	/// are set before Awake reads them. An empty type list throws on types[0].
	/// </summary>
	static Component Make(GameObject gameObject, params Type[] types) {
		foreach(Type type in types)
			gameObject.AddComponent(type);
		return gameObject.GetComponent(types[0].Name);
	}

	static void Buttons(params string[] names) {
		foreach(string name in names)
			Make(new GameObject(name), typeof(ButtonClick));
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	/// <summary>
	/// The first word picks the command and the rest is its argument: "touch 240 300 Began" gives
	/// rest "240 300 Began". The target is the last active object of that name, so "hit
	/// Piece(Clone)" reaches the newest copy.
	/// </summary>
	public static string Do(string line) {
		string[] words = line.Trim().Split(' ');
		string rest = line.Trim().Substring(words[0].Length).Trim();
		GameObject target = Engine.scene.LastOrDefault(g => g.activeSelf && g.name == rest);
		float x, y, seconds;
		TouchPhase phase;
		KeyCode key;
		// The implicit bool treats null and destroyed objects alike, so both count as missing.
		if((words[0] == "tap" || words[0] == "hit") && !target)
			return "no active object: " + rest;
		if(words[0] == "tap") {
			target.SendMessage("OnClick");
			Engine.Frame(frame);
		}else if(words[0] == "hit") {
			// The frame sends OnTriggerEnter after Start and before Update.
			Engine.Frame(frame, target);
		}else if(words[0] == "touch" && words.Length == 4 && Number(words[1], out x) && Number(words[2], out y) && Enum.TryParse(words[3], out phase)) {
			// The touch lasts one frame and is then cleared, but mousePosition keeps this point
			// for later frames and levels.
			Input.touches = new[] { new Touch { position = new Vector2(x, y), phase = phase } };
			Input.mousePosition = new Vector3(x, y, 0);
			Engine.Frame(frame);
			Input.touches = new Touch[0];
		}else if(words[0] == "key" && Enum.TryParse(rest, out key)) {
			Input.keys.Add(key);
			Engine.Frame(frame);
			Input.keys.Clear();
		}else if(line.Trim() == "focus") {
			// Runs no frame; the list copy lets handlers change the scene, and Engine.Call skips
			// inactive objects.
			foreach(GameObject gameObject in Engine.scene.ToList())
				gameObject.SendMessage("OnApplicationFocus", true);
		}else if(words[0] == "wait" && Number(rest, out seconds)) {
			// "wait 0.1" gives 3 frames and "wait 5.1" 153; a wait under half a frame runs none.
			for(int i = 0; i < Math.Round(seconds / frame); i++)
				Engine.Frame(frame);
		}else{
			// Malformed touch, key or wait arguments end here too and run no frame.
			return "unknown command: " + line;
		}
		return Show();
	}

	/// <summary>
	/// Invariant culture, so "0.2" reads the same under any system locale.
	/// </summary>
	static bool Number(string text, out float value) { return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value); }

	// the active objects, labels with their text, where the bodies and the camera are, and the clips playing
	static string Show() {
		// One entry per active object in scene order: its name, a label's quoted text, and for a
		// camera or a body its position, plus the camera's size or the body's "gravity" and
		// "frozen" flags.
		List<string> shown = new List<string>();
		List<string> playing = new List<string>();
		foreach(GameObject gameObject in Engine.scene.Where(g => g.activeSelf)) {
			UILabel label = (UILabel)gameObject.GetComponent("UILabel");
			Camera camera = (Camera)gameObject.GetComponent("Camera");
			Rigidbody body = gameObject.rigidbody;
			AudioSource audio = (AudioSource)gameObject.GetComponent("AudioSource");
			Vector3 at = gameObject.transform.position;
			string where = " (" + Text(at.x) + "," + Text(at.y) + "," + Text(at.z) + ")";
			shown.Add(gameObject.name + (label ? " \"" + label.text + "\"" : "") + (camera ? where + " size " + Text(camera.orthographicSize) : "")
				+ (body ? where + (body.useGravity ? " gravity" : "") + (body.constraints == RigidbodyConstraints.FreezeAll ? " frozen" : "") : ""));
			if(audio && audio.isPlaying)
				playing.Add(audio.clip.name + " " + Text(audio.volume));
		}
		return "screen: " + string.Join(", ", shown) + "; playing: " + string.Join(", ", playing);
	}

	/// <summary>
	/// At most two decimals with trailing zeros dropped: 0.5f gives "0.5", 1f gives "1", 0.466f
	/// gives "0.47".
	/// </summary>
	static string Text(float value) { return value.ToString("0.##", CultureInfo.InvariantCulture); }
}
