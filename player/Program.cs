// The start: what the engine does for the game. It registers the scenes, loads scene 0, runs the
// frames and feeds the input read from a script (or standard input), one command a line.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string script = null;
		for (int i = 0; i < args.Length; i++)
		{
			// Each of these two flags consumes the argument after it; any other argument is taken
			// as the script path, and the last such argument wins.
			if (args[i] == "--platform") Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i]);
			else if (args[i] == "--prefs") PlayerPrefs.path = Path.GetFullPath(args[++i]);
			else script = args[i];
		}
		// With no script argument, commands are read from standard input.
		Play(script == null ? Console.In : new StreamReader(script));
		return 0;
	}

	// Registers the scenes, loads scene 0 and plays the commands read from `input`.
	public static void Play(TextReader input)
	{
		Scenes.Register();
		Engine.LoadScene(0);
		string line;
		// The loop ends at the end of input or as soon as a command sets the engine's quit flag.
		while (!Engine.quit && (line = input.ReadLine()) != null)
		{
			// Everything from the first '#' is dropped, so "click 10 20 # menu" runs as "click 10
			// 20".
			if (line.Contains("#")) line = line.Substring(0, line.IndexOf('#'));
			if (line.Trim() == "") continue;
			// A failing command is reported and skipped, so the rest of the script still runs.
			try { Run(line.Trim()); }
			catch (Exception e) { Console.WriteLine("[bad command: " + line.Trim() + ": " + e.Message + "]"); }
		}
	}

	static void Frames(int n) { for (int i = 0; i < n && !Engine.quit; i++) Engine.Frame(); }
	/// <summary>
	/// Script y counts down from the top, and the mouse position counts up from the bottom: with a
	/// screen height of 480, y 100 becomes 380.
	/// </summary>
	static void MouseAt(float x, float y) { Input.mousePosition = new Vector3(x, Screen.height - y, 0); }
	/// <summary>
	/// The invariant culture makes "1.5" parse the same under every locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }
	static KeyCode Key(string s) { return (KeyCode)Enum.Parse(typeof(KeyCode), s); }
	static GameObject Find(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null) throw new ArgumentException("no object at " + path);
		return go;
	}

	public static void Run(string line)
	{
		string[] a = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// rest is everything after the command word with its inner spaces kept, so "type hello
		// world" gives "hello world"; type and enter use it.
		string rest = line.Substring(a[0].Length).Trim();
		switch (a[0])
		{
			case "wait": Engine.Run(F(a[1])); break;
			case "click":
				// The press and the release fall on separate frames, so the game sees each change.
				MouseAt(F(a[1]), F(a[2])); Input.SetMouse(0, true); Frames(1);
				Input.SetMouse(0, false); Frames(1);
				break;
			case "drag":
				MouseAt(F(a[1]), F(a[2])); Input.SetMouse(0, true); Frames(1);
				// The pointer moves in ten equal steps, one frame each: "drag 0 0 100 50" puts
				// step 3 at (30, 15).
				for (int i = 1; i <= 10; i++) { MouseAt(F(a[1]) + (F(a[3]) - F(a[1])) * i / 10, F(a[2]) + (F(a[4]) - F(a[2])) * i / 10); Frames(1); }
				Input.SetMouse(0, false); Frames(1);
				break;
			case "key": Input.SetKey(Key(a[1]), true); Frames(1); Input.SetKey(Key(a[1]), false); Frames(1); break;
			// The key stays down across later commands until a matching release.
			case "hold": Input.SetKey(Key(a[1]), true); break;
			case "release": Input.SetKey(Key(a[1]), false); break;
			case "type": GUI.Type(rest); Frames(1); break;
			case "pad": Input.PlugPad("Game pad"); break;
			case "axis": Input.SetPadAxis(int.Parse(a[1]), F(a[2])); break;
			case "send":
				// With a fourth word, the message is sent with that word parsed as a bool
				// argument.
				if (a.Length > 3) Find(a[1]).SendMessage(a[2], bool.Parse(a[3]), SendMessageOptions.DontRequireReceiver);
				else Find(a[1]).SendMessage(a[2], SendMessageOptions.DontRequireReceiver);
				Frames(1);
				break;
			case "enter":
				// The Player-tagged object's collider enters the collider of the object found at
				// rest.
				Physics.Enter(GameObject.FindGameObjectWithTag("Player").GetComponent<Collider>(), Find(rest).GetComponent<Collider>());
				Frames(1);
				break;
			case "hit": Track.Hit(Find(a[1]), F(a[2])); Frames(1); break;
			// No frame is run here, so a following wait lets the jump play out.
			case "jump": Track.Jump(F(a[1])); break;
			case "challenge":
				GameCenterManager.SelectChallenge(new GameCenterChallenge { score = new GameCenterScore { category = a[1], value = long.Parse(a[2]) } });
				Frames(1);
				break;
			case "show": Show(); break;
			case "prefs": foreach (var p in PlayerPrefs.All()) Console.WriteLine(p.Key + " = " + p.Value); break;
			default: throw new ArgumentException("unknown command");
		}
	}

	static void Show()
	{
		Console.WriteLine("--- screen (level " + Application.loadedLevel + " " + Application.loadedLevelName + ") ---");
		foreach (GUITexture g in UnityEngine.Object.FindObjectsOfType<GUITexture>())
			if (g.enabled) Console.WriteLine("guitexture " + g.name + " " + (g.texture == null ? "" : g.texture.name) + " alpha " + g.color.a.ToString("0.00"));
		foreach (GUI.Drawn d in GUI.lastFrame)
			if (d.kind != "texture" || d.text != "") Console.WriteLine(d.kind + " " + d.rect + " " + d.text.Replace("\n", "\\n"));
		foreach (UILabel l in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (l.enabled && l.text != "") Console.WriteLine("label " + PathOf(l.transform) + " " + l.text.Replace("\n", "\\n"));
		foreach (UISprite s in UnityEngine.Object.FindObjectsOfType<UISprite>())
			if (s.enabled) Console.WriteLine("sprite " + PathOf(s.transform) + " at (" + s.transform.localPosition.x.ToString("0") + ", " + s.transform.localPosition.y.ToString("0") + ")" + (s is UIFilledSprite ? " fill " + ((UIFilledSprite)s).fillAmount.ToString("0.00") : ""));
		Console.WriteLine("---");
	}

	/// <summary>
	/// Builds the path from the root down, for example "UI/Panel/Label".
	/// </summary>
	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }
}
