// The host's part for the engine stand-in in stubs/: the scenes built in code, frames run from
// typed input, and the state printed after each line.
using System;
using System.Linq;
using UnityEngine;

public static class Program {

	/// <summary>
	/// Starts in the scene named by the first argument, or mainMenu; the loop ends when input runs
	/// out or Application.Quit clears Engine.running.
	/// </summary>
	static void Main(string[] args) {
		Start(args.Length > 0 ? args[0] : "mainMenu");
		Print();
		string line;
		while (Engine.running && (line = Console.ReadLine()) != null) {
			Run(line);
			Print();
		}
	}

	public static void Start(string scene) {
		// The keys are the only names LoadLevel accepts; each action builds its scene's objects,
		// and the levels chain level1, level2, then mainMenu.
		Engine.scenes = new() {
			["mainMenu"] = () => { Label("Play").targetScene = "level1"; Label("Quit").quitGame = true; },
			["deathScreen"] = () => { Label("Retry").returnToLastScene = true; Label("Menu").targetScene = "mainMenu"; },
			["continueScreen"] = () => { Label("Continue").returnToLastScene = true; Label("Menu").targetScene = "mainMenu"; },
			["level1"] = () => Level("level2"),
			["level2"] = () => Level("mainMenu"),
		};
		// LoadLevel only queues the scene; LoadPendingScene builds it at once and calls Start.
		Application.LoadLevel(scene);
		Engine.LoadPendingScene();
	}

	public static void Run(string line) {
		// A line is either a frame count with held buttons and name=value axes, as in 50
		// Horizontal=1 Jump, or an object name and a mouse event, as in Play Up, which sends
		// OnMouseUp and runs one frame.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames;
		// Input is cleared for each line, so nothing stays held; heldLastFrame keeps the previous
		// line's buttons, so a button given on two lines in a row counts as pressed only on the
		// first.
		Input.axes.Clear();
		Input.held.Clear();
		if (!int.TryParse(words.FirstOrDefault(), out frames)) {
			// With no object of that name, the call and its argument are skipped, so an empty line
			// just runs one frame.
			GameObject.Find(words.FirstOrDefault())?.SendMessage("OnMouse" + words.Last());
			frames = 1;
		} else foreach (var word in words.Skip(1)) {
			var pair = word.Split('=');
			if (pair.Length > 1)
				Input.axes[pair[0]] = float.Parse(pair[1]);
			else
				Input.held.Add(word);
		}
		for (int i = 0; i < frames; i++)
			Engine.Frame();
	}

	static MenuButton Label(string name) {
		var label = new GameObject(name);
		label.AddComponent<GUIText>();
		return label.AddComponent<MenuButton>();
	}

	/// <summary>
	/// The collider spans width by height centred on x, y: the floor below has its top at y 0 and
	/// runs from x -20 to 80.
	/// </summary>
	static GameObject Box(string name, float x, float y, float width, float height, bool trigger = false) {
		var box = new GameObject(name);
		box.transform.position = new Vector3(x, y, 0);
		var collider = box.AddComponent<Collider>();
		collider.size = new Vector3(width, height, 1);
		collider.isTrigger = trigger;
		return box;
	}

	static void Level(string nextLevel) {
		var clock = new GameObject("PeriodManager");
		clock.AddComponent<PeriodManager>();
		clock.AddComponent<AudioSource>();
		clock.AddComponent<PeriodicMusicManipulator>();
		int ground = LayerMask.NameToLayer("Ground");
		Box("Floor", 30, -0.5f, 100, 1).layer = ground;
		for (int x = -4; x >= -7; x--) {
			var platform = Box("Platform", x, 4.5f, 1, 0.5f);
			platform.layer = ground;
			platform.AddComponent<Rigidbody>().isKinematic = true;
			platform.AddComponent<PeriodicPlatformWave>().uncontrolled = x == -7;
		}
		for (int i = 0; i < 2; i++) {
			// i 0 gives a turning spinner at (5, 1.5), i 1 a sine-wave one at (-2, 6).
			var spinner = Box("Spinner", 5 - 7 * i, 1.5f + 4.5f * i, 0.5f, 3);
			spinner.tag = "Deadly";
			spinner.AddComponent<Rigidbody>().isKinematic = true;
			spinner.AddComponent<PeriodicRotation>().sineWave = i == 1;
		}
		var player = Box("Player", 0, 0.5f, 1, 1);
		player.tag = "Player";
		player.AddComponent<Rigidbody>();
		player.AddComponent<Animator>();
		var script = player.AddComponent<Player>();
		script.jumpVelocity = 7;
		script.minJumpVelocity = 3;
		script.moveForce = 50;
		// Placed before it gets a parent, the trigger keeps a zero offset and stays at the
		// player's centre.
		var crushTrigger = Box("DeathTrigger", 0, 0, 0.4f, 0.4f, true);
		crushTrigger.transform.parent = player.transform;
		crushTrigger.AddComponent<DeathTrigger>();
		Box("Goal", -12, 0.9f, 1, 2, true).AddComponent<Goal>().nextLevel = nextLevel;
		var camera = new GameObject("Camera");
		camera.transform.position = new Vector3(0, 0.5f, -10);
		var follow = camera.AddComponent<CameraController>();
		follow.target = player;
		follow.elasticStrength = 0.1f;
	}

	/// <summary>
	/// Each object gets one line, from the first check it matches; objects that match none, such as
	/// the floor and the goal, are not printed.
	/// </summary>
	static void Print() {
		Console.WriteLine(Application.loadedLevelName);
		foreach (var o in Engine.objects) {
			var text = o.GetComponent(typeof(GUIText)) as GUIText;
			var player = o.GetComponent(typeof(Player)) as Player;
			var clock = o.GetComponent(typeof(PeriodManager)) as PeriodManager;
			if (text != null)
				Console.WriteLine("  {0} {1}", o.name, text.color);
			else if (player != null)
				Console.WriteLine("  Player {0} velocity {1} grounded {2} facing {3} {4}", o.transform.position, player.rigidbody.velocity, player.grounded, o.transform.localScale.x, string.Join(" ", player.animator.bools));
			else if (clock != null)
				Console.WriteLine("  clock t {0:F2} speed {1:F2} time {2:F2} pitch {3:F2}", clock.t, clock.speed, clock.time, (o.GetComponent(typeof(AudioSource)) as AudioSource).pitch);
			else if (o.name == "Spinner")
				Console.WriteLine("  Spinner angle {0:F1}", o.transform.localEulerAngles.z);
			else if (o.name == "Platform" || o.name == "Camera")
				Console.WriteLine("  {0} {1}", o.name, o.transform.position);
		}
	}
}
