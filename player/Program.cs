// The start: does the part of Unity's player and of the game's scenes. It registers the scenes and the
// prefabs with only the objects, components and inspector values that the scripts reach, loads
// "Splash", then turns the commands on standard input into frames, taps, clicks and button presses.
// Art and sound are blank placeholders.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.ImageEffects;

public static class Program
{
	/// <summary>
	/// Start runs once before any input is read, so the Splash scene is already loaded when the
	/// first command arrives. Reading stops at end of input, and the program then exits without
	/// further frames.
	/// </summary>
	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
			Command(line);
	}

	/// <summary>
	/// The level prefabs are built once, here, and the same array is handed to every load of
	/// Gameplay through the closure. ToArray makes Level run now rather than lazily on each load.
	/// The two crosshair prefabs are registered before any scene, and Splash is loaded last, after
	/// all three scenes are known to Host.
	/// </summary>
	public static void Start()
	{
		Host.Reset();
		// Crosshair returns the object it was given, so the script can be added and its clips set
		// in one chain.
		Host.Prefab("Camera Shot Cross", true, g => Crosshair(g).AddComponent<Camera_Cross>()._clips = Clips("Shutter"));
		Host.Prefab("Cross Hair", true, g => Crosshair(g).AddComponent<Draw_CrossHair>()._clips = Clips("Target Locked"));
		GameObject[] levels = Enumerable.Range(1, 10).Select(Level).ToArray();
		Host.Scene("Splash", SplashScene);
		Host.Scene("Main Menu", MainMenuScene);
		Host.Scene("Gameplay", () => GameplayScene(levels));
		Host.Load("Splash");
	}

	//--Commands--

	public static void Command(string line)
	{
		// Runs of spaces count as one separator, and a blank line does nothing.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		// The words after the command, joined again with single spaces, form an object name.
		string rest = string.Join(" ", w.Skip(1));
		// Any failure prints "error:" and the input loop continues. This covers a missing word
		// (w[1] out of range), a number that does not parse, an unknown name from Named, and a
		// null Camera.main.
		try
		{
			switch (w[0])
			{
				case "wait":
					// Seconds become frames at 60 per second. For example, "wait 1.5" gives 90
					// frames and "wait 0.01" rounds 0.6 up to 1 frame. Zero or a negative number
					// runs no frame.
					for (int i = (int)Math.Round(Number(w[1]) * 60); i > 0; i--)
						Host.Frame();
					break;
				// A touch lands where the object's world position projects on screen through the
				// main camera.
				case "touch": Host.Touch(Camera.main.WorldToScreenPoint(Named(rest).transform.position)); break;
				// A click uses ScreenPoint, so GUITexture objects are hit at the centre of their
				// inset rather than at their transform.
				case "click": Host.Click(ScreenPoint(Named(rest))); break;
				case "press": Press(w.Skip(1).ToArray()); break;
				case "move": Move(w.Skip(1).ToArray()); break;
				// Exactly three numbers are read. Further words are ignored, and fewer throw.
				case "tilt": Host.Tilt(new Vector3(Number(w[1]), Number(w[2]), Number(w[3]))); break;
				// Describe's text is written as it is, with no newline added here.
				case "show": Console.Write(Host.Describe(Named(rest))); break;
				case "prefs": Console.WriteLine(Host.Prefs()); break;
				default: Console.WriteLine("unknown command: " + w[0]); break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + e.Message);
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same on every locale, while "0,5" fails.
	/// </summary>
	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static GameObject Named(string name)
	{
		// Throwing here turns an unknown name into a printed error in Command rather than a null
		// dereference later.
		GameObject g = Host.Find(name);
		if (g == null)
			throw new ArgumentException("no object named " + name);
		return g;
	}

	static Vector2 ScreenPoint(GameObject g)
	{
		// GUITexture objects are placed in screen pixels by their pixelInset, so the click goes to
		// the centre of that rectangle. For example, an inset of (100, 50, 40, 20) gives (120,
		// 60). Anything else is projected through the main camera, and the depth is dropped.
		GUITexture t = g.GetComponent<GUITexture>();
		if (t != null)
			return new Vector2(t.pixelInset.x + t.pixelInset.width / 2, t.pixelInset.y + t.pixelInset.height / 2);
		return Camera.main.WorldToScreenPoint(g.transform.position);
	}

	/// <summary>press NAME METHOD [ARG]: the name may hold spaces, so the first split that names an object with that method wins.</summary>
	static void Press(string[] w)
	{
		// The shortest leading run of words that names an object and accepts the next word as a
		// method wins. For "press Pause Dialog Play x", k=1 tries "Pause" with method "Dialog",
		// and k=2 tries "Pause Dialog" with method "Play" and argument "x". With fewer than two
		// words the loop never runs.
		for (int k = 1; k < w.Length; k++)
		{
			GameObject g = Host.Find(string.Join(" ", w.Take(k)));
			if (g != null && Host.Press(g, w[k], string.Join(" ", w.Skip(k + 1))))
				return;
		}
		Console.WriteLine("nothing to press: " + string.Join(" ", w));
	}

	/// <summary>move NAME X Y Z [YAW]</summary>
	static void Move(string[] w)
	{
		// Four trailing numbers, including a yaw, are assumed only when at least five words are
		// given and the words before the last four name an existing object. Otherwise three
		// numbers are read. So "move Player 0 1 5 90" sets a yaw, while "move Target A 0 1 5" uses
		// three numbers, unless an object named "Target" exists.
		int n = w.Length >= 5 && Host.Find(string.Join(" ", w.Take(w.Length - 4))) != null ? 4 : 3;
		GameObject g = Named(string.Join(" ", w.Take(w.Length - n)));
		// A word that is not a number throws FormatException, which Command prints.
		float[] v = w.Skip(w.Length - n).Select(Number).ToArray();
		g.transform.position = new Vector3(v[0], v[1], v[2]);
		if (n == 4)
			g.transform.rotation = Quaternion.Euler(0, v[3], 0);
	}

	//--Building Helpers--

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		// The object starts at the root. Reparenting keeps its world position, so localPosition is
		// zeroed afterwards to put it at the parent's origin. SetActive comes last, after the
		// object is already in place under its parent.
		GameObject g = new GameObject(name);
		if (parent != null)
			g.transform.parent = parent.transform;
		g.transform.localPosition = Vector3.zero;
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Each clip carries only a name, so a played sound can be told apart by that name.
	/// </summary>
	static AudioClip[] Clips(params string[] names) { return names.Select(n => new AudioClip { name = n }).ToArray(); }
	static Sprite[] Sprites(params string[] names) { return names.Select(n => new Sprite { name = n }).ToArray(); }
	/// <summary>
	/// A 1 by 1 texture named for what it would show.
	/// </summary>
	static Texture2D Blank(string name) { return new Texture2D(1, 1) { name = name }; }

	/// <summary>A clip of that length, with an event at its end where a function is named; the default clip plays on activation.</summary>
	static Animation Clip(GameObject g, string name, float length, string function = null, bool byDefault = true)
	{
		// An existing Animation is reused, so several clips on one object share one component.
		// Crosshair relies on this for its Idle and Locked clips.
		Animation a = g.GetComponent<Animation>() ?? g.AddComponent<Animation>();
		AnimationClip clip = new AnimationClip { length = length };
		if (function != null)
			clip.AddEvent(new AnimationEvent { time = length, functionName = function });
		a.AddClip(clip, name);
		// Animation.OnLive plays only this default clip when the object becomes live. A clip added
		// with byDefault false waits for an explicit Play.
		if (byDefault)
			a.clip = clip;
		return a;
	}

	//--Prefabs--

	static GameObject Crosshair(GameObject g)
	{
		g.AddComponent<AudioSource>();
		g.AddComponent<GUITexture>().texture = Blank("Crosshair");
		Clip(g, "Crosshair(Idle)", 1);
		Clip(g, "Crosshair(Locked)", 1, null, false);
		return g;
	}

	/// <summary>Odd levels hold one target, even levels two, under the EnemiesContainer that counts them.</summary>
	static GameObject Level(int n)
	{
		return Host.Prefab("Level " + n, false, level =>
		{
			// 2 - n % 2 gives 1 for odd n and 2 for even n. For example, Level 3 gets one target
			// and Level 4 gets two.
			int count = 2 - n % 2;
			level.AddComponent<EnemiesContainer>()._totalTargets = count;
			for (int i = 0; i < count; i++)
				Target(level, i == 0 ? "Target A" : "Target B", new Vector3(i == 0 ? -10 : 10, 2, 100));
		});
	}

	/// <summary>Debris first, then the effects (the first with a renderer) and the destruction camera last.</summary>
	static void Target(GameObject level, string name, Vector3 position)
	{
		GameObject g = Obj(name, level);
		// Targets are marked by this tag, and each carries a 4-unit box collider so that rays and
		// overlaps can reach it.
		g.tag = "Missile Target";
		g.transform.localPosition = position;
		g.AddComponent<BoxCollider>().size = new Vector3(4, 4, 4);
		g.AddComponent<MeshRenderer>();
		g.AddComponent<AudioSource>();
		g.AddComponent<Targetdestruction>()._clips = Clips("Blast");
		Obj("Debris 1", g).AddComponent<MeshRenderer>();
		Obj("Debris 2", g).AddComponent<MeshRenderer>();
		GameObject smoke = Obj("Smoke", g);
		smoke.AddComponent<MeshRenderer>();
		Obj("Smoke Particles", smoke).AddComponent<ParticleSystem>();
		Obj("Fire Particles", Obj("Fire", g)).AddComponent<ParticleSystem>();
		// The destruction camera starts inactive, so it is not live until something activates it.
		Obj("Destruction Camera", g, false).AddComponent<Camera>();
	}

	//--Scenes--

	static void SplashScene()
	{
		// The fade clip plays on load and, after 1.5 seconds, sends SplashComplete to the
		// AnimationListner on the same object.
		Obj("Splash").AddComponent<Splash>();
		GameObject art = Obj("Splash Art");
		Clip(art, "Splash Fade", 1.5f, "SplashComplete");
		art.AddComponent<AnimationListner>();
	}

	static void MainMenuScene()
	{
		GameObject camera = Obj("Main Camera");
		// The tag lets Camera.main find this camera, which touch and click need.
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		InterfaceTouch touch = camera.AddComponent<InterfaceTouch>();
		touch._clips = Clips("Core Tap", "Back", "Button Tap");
		touch._mainMenuSprites = Sprites("Play", "Settings", "Shots", "More Games", "Facebook", "Rate Us");
		// The button names follow the same order as the six sprites above.
		touch._controlButtons = new[] { "Play", "Settings", "Shots", "moregames", "facebook", "Rate Us" };
		touch._moreGames = "https://example.com/more-games";
		touch._facebook = "https://example.com/facebook";
		touch._rateUs = "https://example.com/rate-us";

		GameObject core = Obj("Central Core");
		core.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Core" };
		core.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.1f);
		Obj("Thumb Animation");
		Obj("Garrage").AddComponent<AudioSource>();
		GameObject ui = Obj("User Interface");
		ui.AddComponent<AudioSource>();
		MainMenuManager menu = ui.AddComponent<MainMenuManager>();
		menu._clips = Clips("Level Tap");
		menu._sounds = Sprites("Sound Off", "Sound On");

		GameObject canvas = Obj("Canvas-Dependent-Interface");
		Obj("Main Panel", canvas);
		// Level Selection starts inactive, so its level buttons are not found by name until it is
		// shown.
		GameObject levels = Obj("Level Selection", canvas, false);
		Obj("Level Title", levels);
		GameObject buttons = Obj("Level Buttons", Obj("Level Viewport", Obj("Level Scroll", levels)));
		for (int i = 1; i <= 10; i++)
			Obj("Level " + i, buttons).AddComponent<Button>().interactable = false;
		GameObject shots = Obj("Shots Panel", canvas, false);
		for (int i = 1; i <= 10; i++)
		{
			GameObject shot = Obj("Shot " + i, shots);
			shot.AddComponent<RawImage>().texture = Blank("Shot Placeholder");
			// Each shot slot is given its number, 1 to 10, as its image name.
			shot.AddComponent<LoadImage>()._imageName = i.ToString();
		}
		GameObject settings = Obj("Settings Panel", canvas, false);
		Obj("Settings Title", settings);
		GameObject options = Obj("Settings Options", settings);
		GameObject quality = Obj("Quality Toggles", options);
		foreach (string level in new[] { "Low", "Medium", "High" })
			Obj(level, quality).AddComponent<Toggle>();
		Obj("Game Sound", options).AddComponent<Image>();
		Obj("Gameplay Sound", options).AddComponent<Image>();
		Obj("Credits Panel", canvas, false);
		GameObject loading = Obj("Loading Panel", canvas, false);
		// The loading clip sends LoadLevel one second after the panel becomes live.
		Clip(loading, "Loading", 1, "LoadLevel");
		loading.AddComponent<AnimationListner>();
	}

	static void GameplayScene(GameObject[] levels)
	{
		GameObject manager = Obj("Gamemanager");
		manager.AddComponent<AudioSource>();
		Gamemanager game = manager.AddComponent<Gamemanager>();
		game._clips = Clips("Dialog Open", "Dialog Tap", "Dialog Close");
		game._levels = levels;
		// Index 0 shows both missiles and is also the starting texture of the Missiles image.
		game._missileSprites = new Texture[] { Blank("Two Missiles"), Blank("One Missile"), Blank("No Missile") };
		GameObject controls = Obj("UserInterface and Controls");
		controls.AddComponent<AudioSource>();
		Obj("Missiles", controls).AddComponent<RawImage>().texture = game._missileSprites[0];
		Obj("Tilt Control", controls).AddComponent<TiltInput>();

		GameObject dialogs = Obj("Dialogs");
		GameObject pause = Obj("Pause Dialog", dialogs, false);
		Clip(pause, "Pause Dialog", 0.5f, null, false);
		AnimationPlayer player = pause.AddComponent<AnimationPlayer>();
		player._animationName = "Pause Dialog";
		Obj("Dialog Background", dialogs, false);

		GameObject results = Obj("DestructionsObjects");
		GameObject panel = Obj("Result Panel", results, false);
		panel.AddComponent<RawImage>().texture = Blank("Shot Placeholder");
		panel.AddComponent<LiveShot>();
		GameObject content = Obj("Result Content", panel);
		Obj("Lose", content, false);
		Obj("Mission", Obj("Win", content, false), false);
		Obj("Next", panel).AddComponent<PrivateScripts>();
		Obj("Result Background", results, false);

		GameObject survey = Obj("Enemy Survillance");
		survey.AddComponent<AudioSource>();
		Enemy_Locater locater = survey.AddComponent<Enemy_Locater>();
		// The locater is added disabled, so OnEnable does not run when the scene loads.
		locater.enabled = false;
		locater._detectionAngle = 30;
		locater._detectionDistance = 60;
		GameObject multi = Obj("Enemy Multi-Targeting System");
		multi.AddComponent<AudioSource>();
		Multitargeting targeting = multi.AddComponent<Multitargeting>();
		// Like the locater, the targeting system starts disabled and uses the same 30 degree and
		// 60 unit limits.
		targeting.enabled = false;
		targeting._maxmSightingAngle = 30;
		targeting._maxmLockingDistance = 60;
		targeting._clips = Clips("Lock", "Unlock");

		GameObject main = Obj("Main Camera");
		main.tag = "MainCamera";
		main.transform.position = new Vector3(0, 10, -20);
		main.transform.rotation = Quaternion.Euler(10, 0, 0);
		main.AddComponent<Camera>();
		main.AddComponent<Grayscale>().enabled = false;
		main.AddComponent<NoiseAndGrain>().enabled = false;
		GameObject shot = Obj("Shot Camera");
		// This camera's mask holds only layer 8, and the map camera's mask below holds only layer
		// 9.
		shot.AddComponent<Camera>().cullingMask = 1 << 8;
		shot.AddComponent<Camera_Shot>();
		Obj("Map-Camera").AddComponent<Camera>().cullingMask = 1 << 9;
		Clip(Obj("Trigger Cube"), "Toutorial Trigger", 2, null, false);
		GameObject track = Obj("Track");
		track.transform.position = new Vector3(0, 0, 100);
		// The track is a box 100 wide, 1 high and 400 long. Centred at z = 100, it spans z from
		// -100 to 300.
		track.AddComponent<BoxCollider>().size = new Vector3(100, 1, 400);

		GameObject drone = Obj("Player");
		drone.tag = "Player";
		drone.transform.position = new Vector3(0, 1, 0);
		// With gravity off, Physics.Step moves the drone only by its velocity.
		drone.AddComponent<Rigidbody>().useGravity = false;
		drone.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		drone.AddComponent<Drone_Destruction>();
		Obj("Drone Body", drone).AddComponent<MeshRenderer>();
		Obj("Map Pointer", drone).AddComponent<PlayerFollowPointer>();
		// The two missiles sit 1.5 to either side and 1 unit ahead of the drone.
		Missile(drone, "Missile#1", -1.5f);
		Missile(drone, "Missile#2", 1.5f);
		Rubble(drone);
	}

	static void Missile(GameObject drone, string name, float x)
	{
		GameObject g = Obj(name, drone);
		g.transform.localPosition = new Vector3(x, 0, 1);
		g.AddComponent<AudioSource>();
		g.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		GuidedMissileSystem missile = g.AddComponent<GuidedMissileSystem>();
		missile._missileType = MissileType.Guided;
		missile._initialSpeed = 20;
		missile._maxSpeed = 60;
		missile._speedIncrements = 10;
		missile._missileClips = Clips("Launch");
		Obj("Exhaust", g).AddComponent<ParticleSystem>();
	}

	/// <summary>Pieces with renderers first, then four effects, the explosion last.</summary>
	static void Rubble(GameObject drone)
	{
		GameObject rubble = Obj("Rubble", drone);
		rubble.AddComponent<AudioSource>();
		Rigidbody body = rubble.AddComponent<Rigidbody>();
		// As a kinematic body, the rubble is not moved by Physics.Step.
		body.isKinematic = true;
		body.useGravity = false;
		// With its collider disabled, the rubble is left out of raycasts and overlap checks until
		// the collider is enabled.
		rubble.AddComponent<BoxCollider>().enabled = false;
		rubble.AddComponent<Rubble>()._clip = new AudioClip { name = "Crash" };
		for (int i = 1; i <= 3; i++)
			Obj("Piece " + i, rubble).AddComponent<MeshRenderer>();
		foreach (string effect in new[] { "Sparks", "Smoke", "Embers" })
			Obj(effect, rubble);
		Obj("Explosion", rubble).AddComponent<ParticleSystem>();
	}
}
