// The example that does the engine's part: it creates the scene's two root objects, runs frames, turns typed commands
// into touches and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class GameHost
{
	/// <summary>Builds the scene as the game's scene holds it and runs frames until the start has settled.</summary>
	public static void Start(string dataUrl, string saveDir, int seed)
	{
		// Engine.Reset runs before anything is built, so a second Start in the same process begins
		// with an empty scene. The save folder and seed are set before any object exists, so
		// everything built below sees them.
		Engine.Reset();
		Application.persistentDataPath = saveDir;
		UnityEngine.Random.InitState(seed);

		GameObject center = new GameObject("GameCenter");
		center.AddComponent<GameCenter>();
		CloudDataParser parser = center.AddComponent<CloudDataParser>();
		// With no address given, the parser keeps its own url field. Its Awake fills that field
		// with the shipped data/data.xml when it is empty.
		if (!string.IsNullOrEmpty(dataUrl)) parser.url = dataUrl;
		AudioManager audio = center.AddComponent<AudioManager>();
		// The audio manager gets 26 clips, named clip0 to clip25.
		audio.clips = Enumerable.Range(0, 26).Select(i => new AudioClip("clip" + i)).ToArray();
		audio.musicAudioSource = center.AddComponent<AudioSource>();
		audio.ingameAudioSource = center.AddComponent<AudioSource>();
		center.AddComponent<DontDestroyMe>();

		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<tk2dCamera>();
		cam.AddComponent<CameraResizer>().fullArea = new Vector2(Screen.width, Screen.height);

		Engine.Settle(0.5f, 20f);
	}

	/// <summary>Runs one typed command; answers what it shows (look) or an error line.</summary>
	public static string Execute(string line)
	{
		// The line splits into at most two pieces, the command word and the rest. For example,
		// "type hello world" keeps "hello world" as one argument. A blank line returns "" without
		// running any frame.
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "look": return Look();
			case "tap":
			{
				string[] a = arg.Split(' ');
				// "tap btnPlay 2" asks Pick for the second match. Without a number, n is 0, which
				// Pick answers with the newest match.
				GameObject go = Pick(a[0], a.Length > 1 ? int.Parse(a[1]) : 0);
				if (go == null) return "no active object named " + a[0];
				EasyTouch.Tap(go);
				break;
			}
			case "drag":
			{
				string[] a = arg.Split(' ');
				GameObject go = Pick(a[0], 0);
				if (go == null) return "no active object named " + a[0];
				// A drag needs a target height after the name. It is parsed with the invariant
				// culture, so "2.5" reads the same on any machine.
				Drag(go, float.Parse(a[1], CultureInfo.InvariantCulture));
				break;
			}
			case "back": Input.Press(KeyCode.Escape); break;
			case "type": if (!TouchScreenKeyboard.Type(arg)) return "no keyboard is open"; break;
			// "wait" runs the engine for the given amount and returns at once, skipping the settle
			// below.
			case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); return "";
			case "quit": Application.Quit(); return "";
			default: return "unknown command " + words[0];
		}
		// Only tap, drag, back and type reach this point. The game then runs until it settles, so
		// the next look shows the result.
		Engine.Settle(0.3f, 20f);
		return "";
	}

	/// <summary>The Nth active object of that name (1 = the oldest), by default the newest.</summary>
	static GameObject Pick(string name, int n)
	{
		List<GameObject> found = Engine.Objects().Where(g => g.name == name && g.activeInHierarchy).ToList();
		if (found.Count == 0) return null;
		// With three active matches, n = 2 gives found[1]. Both n = 0 and n = 5 fall outside 1..3
		// and give found[2], the newest.
		return n > 0 && n <= found.Count ? found[n - 1] : found[found.Count - 1];
	}

	/// <summary>A finger pulls the object to world height y, in screen pixels as the device reports them.</summary>
	static void Drag(GameObject go, float y)
	{
		// The pull is cut into 15 equal steps, with one frame after the start and one after each
		// step. For example, going from screen y 100 to y 400 gives a delta of 20, so the
		// positions run 120, 140 and so on up to 400, which equals end.
		const int steps = 15;
		Vector3 from = go.transform.position;
		// The target point keeps the object's x and z, and only its height changes.
		Vector2 start = Camera.main.WorldToScreenPoint(from), end = Camera.main.WorldToScreenPoint(new Vector3(from.x, y, from.z));
		Vector2 delta = (end - start) / steps;
		EasyTouch.DragStart(go, start, delta);
		Engine.Frame();
		for (int i = 1; i <= steps; i++)
		{
			EasyTouch.Drag(go, start, start + delta * i, delta);
			Engine.Frame();
		}
		// No frame runs after the drag ends here; the settle in Execute supplies those frames.
		EasyTouch.DragEnd(go, start, end);
	}

	/// <summary>Each root on screen (top bar, screen, pop-ups) with its active objects' texts, sprites, pictures and locked buttons.</summary>
	public static string Look()
	{
		StringBuilder sb = new StringBuilder();
		// Only active roots are listed. The camera root and the GameCenter root are left out.
		foreach (GameObject root in Engine.Objects().Where(g => g.transform.parent == null && g.activeInHierarchy && g.GetComponent<Camera>() == null && g.GetComponent<GameCenter>() == null))
		{
			sb.Append('[').Append(root.name).Append("]\n");
			Describe(root.transform, 1, sb);
		}
		string text = sb.ToString();
		// Look prints its own text, which is why Main does not print a look's answer again.
		Console.Write(text);
		return text;
	}

	/// <summary>
	/// Walks the children depth first, indenting two spaces per level.
	/// </summary>
	static void Describe(Transform t, int depth, StringBuilder sb)
	{
		foreach (Transform child in t)
		{
			GameObject go = child.gameObject;
			// A child that is inactive on its own is skipped together with its whole subtree.
			if (!go.activeSelf) continue;
			Renderer r = go.GetComponent<Renderer>();
			List<string> parts = new List<string>();
			tk2dTextMesh mesh = go.GetComponent<tk2dTextMesh>();
			if (mesh != null && mesh.text != "") parts.Add("\"" + mesh.text + "\"");
			tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
			if (sprite != null && sprite.spriteName != "") parts.Add("[" + sprite.spriteName + "]");
			if (r != null && r.material.mainTexture != null) parts.Add("[picture " + r.material.mainTexture.width + "x" + r.material.mainTexture.height + "]");
			Button button = go.GetComponent<Button>();
			if (button != null) parts.Add(button.IsLocked ? "(button, locked)" : "(button)");
			if (r != null && !r.enabled) parts.Add("(hidden)");
			// An object with nothing to show prints no line, but its children are still visited
			// one level deeper. A printed child can therefore sit two levels below the last
			// printed line.
			if (parts.Count > 0) sb.Append(new string(' ', depth * 2)).Append(go.name).Append(' ').Append(string.Join(" ", parts)).Append('\n');
			Describe(child, depth + 1, sb);
		}
	}

	public static int Main(string[] args)
	{
		// Without flags, no data address is used and saves go to "game-save" in the temp folder.
		// The seed comes from the clock, so runs differ unless --seed is given.
		string data = null, save = Path.Combine(Path.GetTempPath(), "game-save");
		int seed = Environment.TickCount;
		// Arguments are read in pairs, and an unknown flag is skipped together with its value. A
		// flag in last place with no value after it is ignored.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--data") data = args[i + 1];
			else if (args[i] == "--save") save = args[i + 1];
			else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
		}
		Start(data, save, seed);
		string line;
		// The loop ends at the end of input or once Engine reports a quit request.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// Each command is echoed, so the transcript shows which command produced each answer.
			Console.WriteLine("> " + line);
			string answer = Execute(line);
			// Empty answers print nothing.
			if (answer != "" && !line.StartsWith("look")) Console.WriteLine(answer);
		}
		return 0;
	}
}
