// The example: it does the engine's part. It sets the engine stand-in up as a phone, builds each scene
// by name when the engine asks, and runs frames from commands read on standard input, one a line:
// tap NAME, back, wait SECONDS, pref KEY VALUE, device ROTATION ORIENTATION, show.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Setup must run before Run: it sets the phone up, points Engine at Build and opens the title, and
/// Run then acts on whatever scene Engine holds.
/// </summary>
public static class Program
{
	/// <summary>
	/// A sprite named loading, built once and then taken out of Engine.scene, so Engine.Load never
	/// destroys it and no frame runs its scripts; the StartSurface build hands it to the title as
	/// loadingPlayerPrefs.
	/// </summary>
	public static GameObject loadingPrefab;

	public static void Main()
	{
		Setup();
		string line;
		// Reading stops at end of input or once a frame has set Engine.quit through
		// Application.Quit; a command whose number fails to parse is reported and the loop goes
		// on.
		while(!Engine.quit && (line = Console.ReadLine()) != null)
		{
			try
			{
				Run(line);
			}
			catch(FormatException)
			{
				Console.WriteLine("Not a number in: " + line);
			}
		}
	}

	// A phone held upright in its natural portrait, on the title screen after its first frame.
	public static void Setup()
	{
		Application.platform = RuntimePlatform.Android;
		Application.systemLanguage = SystemLanguage.English;
		Application.streamingAssetsPath = Path.GetFullPath("StreamingAssets");
		// CreateDirectory does nothing if the folder already exists, and returns its full path
		// either way.
		Application.persistentDataPath = Directory.CreateDirectory("PersistentData").FullName;
		Engine.rotation = 0;
		Engine.orientation = 1;
		// Must be set before Engine.Load, which calls it to build every scene.
		Engine.buildScene = Build;
		loadingPrefab = Sprite("loading", null).gameObject;
		// The GameObject constructor has already added the sprite to the scene.
		Engine.scene.Remove(loadingPrefab);
		Engine.Load("StartSurface");
		// With no frames asked for, this still runs the title's first frame, so its scripts have
		// had OnEnable and Start.
		RunFrames(0);
	}

	public static void Run(string line)
	{
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// The key joins the first word and the word count: "tap b_StartGame" gives "tap2". A wrong
		// number of words, or an empty line, which gives "", falls to Unknown command.
		switch(word.Length == 0 ? "" : word[0] + word.Length)
		{
			case "tap2":
				// Find also returns inactive objects; SimulateClick then ignores an item that is
				// disabled or not active in the scene.
				GameObject target = GameObject.Find(word[1]);
				tk2dUIItem item = target == null ? null : target.GetComponent<tk2dUIItem>();
				if(item == null)
				{
					Console.WriteLine("No item named " + word[1] + " in " + Application.loadedLevelName);
					return;
				}
				item.SimulateClick();
				RunFrames(1);
				break;
			case "back1":
				// Engine clears keyUp at the end of each frame, so the key is up for this one
				// frame only.
				Engine.keyUp = KeyCode.Escape;
				RunFrames(1);
				break;
			case "wait2":
				// Seconds become whole frames of Engine.step (1/64 s): "wait 1.4" gives 89.6,
				// rounded to 90 frames. "wait 0" runs none, but still finishes a scene that has
				// just opened.
				RunFrames((int)Math.Round(float.Parse(word[1], CultureInfo.InvariantCulture) / Engine.step));
				break;
			case "pref3":
				// Values with a dot are stored as float, all others as int; the PlayerPrefs
				// getters give the default when the stored value has the other type.
				if(word[2].Contains('.'))
					PlayerPrefs.SetFloat(word[1], float.Parse(word[2], CultureInfo.InvariantCulture));
				else
					PlayerPrefs.SetInt(word[1], int.Parse(word[2]));
				break;
			case "device3":
				// No frame runs; the new values are read the next time the phone is asked.
				Engine.rotation = int.Parse(word[1]);
				Engine.orientation = int.Parse(word[2]);
				break;
			case "show1":
				Show();
				break;
			default:
				Console.WriteLine("Unknown command: " + line);
				break;
		}
	}

	// Runs frames, then the first frame of a scene that has just opened, so its scripts have started.
	static void RunFrames(int frames)
	{
		for(int i = 0; i < frames && !Engine.quit; i++)
			Engine.Frame();
		// Engine.Load resets sceneFrames to 0, so after a load this runs exactly one more frame;
		// if that frame loads again, it keeps going.
		while(!Engine.quit && Engine.sceneFrames == 0)
			Engine.Frame();
	}

	static void Show()
	{
		Console.WriteLine("Scene " + Application.loadedLevelName);
		// Without binding flags this lists only the public fields, all static here, so
		// GetValue(null) reads them.
		foreach(FieldInfo field in typeof(GameData).GetFields())
			Console.WriteLine("GameData." + field.Name + " = " + field.GetValue(null));
		foreach(var pref in PlayerPrefs.saved)
			Console.WriteLine("Pref " + pref.Key + " = " + pref.Value);
		foreach(GameObject gameObject in Engine.scene)
			Console.WriteLine(gameObject.name + (gameObject.activeInHierarchy ? " active" : " inactive")
				+ " scale " + gameObject.transform.localScale + " rotation " + gameObject.transform.localEulerAngles
				+ string.Concat(gameObject.components.Select(Part)));
	}

	static string Part(Component part)
	{
		switch(part)
		{
			// A sprite prints the name its spriteId picks. A sprite with no names matches no case
			// and prints nothing; its Renderer is a separate component and prints shown or hidden.
			case tk2dSprite sprite when sprite.collection.Length > 0:
				return " sprite " + sprite.collection[sprite.spriteId];
			case Renderer renderer:
				return renderer.enabled ? " shown" : " hidden";
			// Must stay ahead of the tk2dUIItem case, which would otherwise catch toggles as plain
			// items.
			case tk2dUIToggleButton toggle:
				return toggle.IsOn ? " on" : " off";
			case tk2dUIItem item:
				return item.enabled ? " enabled" : " disabled";
			case AudioSource audio:
				return " audio" + (audio.mute ? " muted" : "") + " volume " + audio.volume + (audio.isPlaying ? " playing" : "");
			default:
				return "";
		}
	}

	// Builds the named scene, with objects named as the scripts' fields.
	static void Build(string name)
	{
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		// Every scene's camera carries a playing AudioSource, which tests read through
		// Camera.main.audio.
		camera.AddComponent<AudioSource>().Play();
		switch(name)
		{
			case "StartSurface":
				StartSurfaceControl title = Add<StartSurfaceControl>("StartSurfaceControl", null);
				title.buttonBackground = Turned(Sprite("buttonBackground", null));
				title.b_ClickScreen = Add<tk2dUIItem>("b_ClickScreen", null);
				title.b_StartGame = Turned(Add<tk2dUIItem>("b_StartGame", null));
				title.b_StartGame.gameObject.AddComponent<AudioSource>();
				title.b_MoreGame = Turned(Add<tk2dUIItem>("b_MoreGame", null));
				title.b_Setting = Turned(Add<tk2dUIItem>("b_Setting", null));
				title.b_Help = Turned(Add<tk2dUIItem>("b_Help", null));
				title.loadingPlayerPrefs = loadingPrefab;
				Ad(1);
				break;
			case "ChooseLevel":
				// Ten buttons, each with child sprites named after it, such as "Button_2 lock";
				// each star's collection maps spriteId 0, 1 and 2 to Star, DarkStar and LightStar.
				for(int level = 1; level <= 10; level++)
				{
					LevelButtonControl button = Add<LevelButtonControl>("Button_" + level, null);
					GameObject parent = button.gameObject;
					button.button = parent.AddComponent<tk2dUIItem>();
					button.lockLevel = Sprite(parent.name + " lock", parent);
					button.one = Sprite(parent.name + " one", parent);
					button.ten = Sprite(parent.name + " ten", parent);
					button.ten.renderer.enabled = false;
					button.star1 = Sprite(parent.name + " star1", parent, "Star", "DarkStar", "LightStar");
					button.star2 = Sprite(parent.name + " star2", parent, "Star", "DarkStar", "LightStar");
					button.star3 = Sprite(parent.name + " star3", parent, "Star", "DarkStar", "LightStar");
				}
				Ad(0);
				break;
			case "Setting":
				SettingControl setting = Add<SettingControl>("SettingControl", null);
				setting.sound = Sprite("sound", null);
				setting.soundOn = Add<tk2dUIItem>("soundOn", null);
				setting.soundOff = Add<tk2dUIItem>("soundOff", null);
				setting.Bgm = Sprite("Bgm", null);
				setting.BgmOn = Add<tk2dUIItem>("BgmOn", null);
				setting.BgmOff = Add<tk2dUIItem>("BgmOff", null);
				setting.b_Goback = Add<tk2dUIItem>("b_Goback", null);
				Ad(3);
				break;
			case "Help":
				break;
			case "loading":
				Add<JSON>("JSON", null);
				Ad(2);
				break;
			default:
				// Any name starting with Level, such as Level2, gets the same pause menu; any
				// other unknown name leaves only the camera.
				if(!name.StartsWith("Level"))
				{
					Console.WriteLine("No scene named " + name);
					break;
				}
				StopMenu menu = Add<StopMenu>("StopMenu", null);
				menu.continueButton = Add<tk2dUIItem>("continueButton", menu.gameObject);
				menu.chooseButton = Add<tk2dUIItem>("chooseButton", menu.gameObject);
				menu.retryButton = Add<tk2dUIItem>("retryButton", menu.gameObject);
				menu.backButton = Add<tk2dUIItem>("backButton", menu.gameObject);
				menu.textSprite = Sprite("textSprite", menu.gameObject);
				menu.stopButton = Add<tk2dUIToggleButton>("stopButton", null);
				// Set before the handler is attached, so nothing fires; from here the first tap
				// turns it off and shows the menu, and turning it on hides it.
				menu.stopButton.IsOn = true;
				menu.stopButton.OnToggle += toggle => { if(toggle.IsOn) menu.Hide(); else menu.Show(); };
				break;
		}
	}

	static T Add<T>(string name, GameObject parent) where T : Component, new()
	{
		GameObject gameObject = new GameObject(name);
		// Every object sits in the flat Engine.scene list; parent only decides activeInHierarchy.
		gameObject.parent = parent;
		return gameObject.AddComponent<T>();
	}

	static tk2dSprite Sprite(string name, GameObject parent, params string[] collection)
	{
		tk2dSprite sprite = Add<tk2dSprite>(name, parent);
		sprite.gameObject.AddComponent<Renderer>();
		sprite.collection = collection;
		return sprite;
	}

	// The title's items start turned; the title turns them back.
	static T Turned<T>(T part) where T : Component
	{
		// Sets z to 90 degrees and leaves x and y at 0.
		part.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
		return part;
	}

	static void Ad(int loadtype)
	{
		Add<advertisement>("advertisement", null).loadtype = loadtype;
	}
}
