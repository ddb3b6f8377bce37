// The start: does the engine's part for the game. It registers and builds the two scenes, runs the
// frame loop in fixed 1/60 s steps and takes typed commands, one a line (see README.md).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class GameHost
{
	/// <summary>Registers the scenes by build index, loads Scene_Main on a fresh engine and runs its first frame.</summary>
	public static void Start()
	{
		Engine.Reset();
		Engine.RegisterScene((int)AppScenes.Scene_Main, AppScenes.Scene_Main.ToString(), SceneMain.Build);
		Engine.RegisterScene((int)AppScenes.Scene_Play, AppScenes.Scene_Play.ToString(), ScenePlay.Build);
		Engine.LoadSceneNow((int)AppScenes.Scene_Main);
		Frames(1);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Engine.Step();
	}

	/// <summary>Runs the commands of the reader until it ends or says quit.</summary>
	public static void Run(TextReader input)
	{
		string line;
		while ((line = input.ReadLine()) != null && Execute(line)) { }
	}

	/// <summary>Runs one command; false for quit. A bad command prints an error and changes nothing.</summary>
	public static bool Execute(string line)
	{
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		string rest = line.Trim().Substring(w[0].Length).Trim();
		try {
			switch (w[0]) {
				case "quit": return false;
				case "screen":
					Screen.SetResolution(int.Parse(w[1]), int.Parse(w[2]), true);
					Frames(1);
					break;
				case "tap":
					Vector2 p = w.Length == 3 && IsNumber(w[1]) && IsNumber(w[2]) ? new Vector2(Number(w[1]), Number(w[2])) : Centre(rest);
					Pointer().PointerDown(p);
					Frames(1);
					Pointer().PointerUp(p);
					Frames(1);
					break;
				case "drag":
					bool points = w.Length == 5 && w.Skip(1).All(IsNumber);
					Vector2 from = points ? new Vector2(Number(w[1]), Number(w[2])) : Centre(string.Join(" ", w.Skip(1).Take(w.Length - 3)));
					Vector2 to = new Vector2(Number(w[w.Length - 2]), Number(w[w.Length - 1]));
					Drag(from, to);
					break;
				case "key":
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
					Frames(1);
					break;
				case "type":
					Input.TypeText(rest);
					Frames(1);
					break;
				case "wait":
					Frames(Math.Max(1, (int)Math.Ceiling(Number(w[1]) * 60)));
					break;
				case "show":
					if (rest.Length == 0) foreach (GameObject root in Roots()) Show(root.transform, 0);
					else Show(Find(rest).transform, 0);
					break;
				default:
					Console.WriteLine("error: unknown command: " + w[0]);
					break;
			}
		} catch (HostError e) {
			Console.WriteLine("error: " + e.Message);
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException) {
			Console.WriteLine("error: bad arguments: " + line.Trim());
		}
		return true;
	}

	class HostError : Exception { public HostError(string message) : base(message) { } }

	static bool IsNumber(string s) { return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _); }
	static float Number(string s) { return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture); }

	static EventSystem Pointer()
	{
		if (!EventSystem.current) throw new HostError("no event system");
		return EventSystem.current;
	}

	/// <summary>Presses at from, moves in ten steps to to (a frame each) and releases there.</summary>
	public static void Drag(Vector2 from, Vector2 to)
	{
		Pointer().PointerDown(from);
		Frames(1);
		for (int i = 1; i <= 10; i++) {
			Pointer().PointerMove(Vector2.Lerp(from, to, i / 10f));
			Frames(1);
		}
		Pointer().PointerUp(to);
		Frames(1);
	}

	static GameObject[] Roots() { return GameObject.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null).ToArray(); }

	/// <summary>The active object at a path of names from its scene root; "(Clone)" may be left out of a name.</summary>
	public static GameObject Find(string path)
	{
		string[] names = path.Split('/');
		foreach (GameObject root in Roots()) {
			Transform t = Match(root.transform, names[0]) ? Walk(root.transform, names, 1) : null;
			if (t != null) return t.gameObject;
		}
		throw new HostError("no active object at " + path);
	}

	/// <summary>The first active, shown child of each matching name, in order, under which the rest of the path matches.</summary>
	static Transform Walk(Transform t, string[] names, int i)
	{
		if (i == names.Length) return t;
		return t.Cast<Transform>().Where(child => child.gameObject.activeSelf && Shown(child) && Match(child, names[i]))
			.Select(child => Walk(child, names, i + 1)).FirstOrDefault(found => found != null);
	}

	static bool Match(Transform t, string name) { return t.name == name || t.name == name + "(Clone)"; }

	/// <summary>False for a canvas that is not drawn (a camera canvas whose camera is off): nothing of it is on the screen.</summary>
	static bool Shown(Transform t)
	{
		Canvas canvas = t.GetComponent<Canvas>();
		return !canvas || canvas.IsShown;
	}

	/// <summary>The screen rect of a UI object (screen y grows upward, from the bottom left).</summary>
	public static Rect ScreenRect(RectTransform rt)
	{
		Vector3 a = rt.TransformPoint(rt.rect.min), b = rt.TransformPoint(rt.rect.max);
		return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
	}

	public static Vector2 Centre(string path)
	{
		var rt = Find(path).transform as RectTransform;
		if (rt == null) throw new HostError(path + " is not a UI object");
		return ScreenRect(rt).center;
	}

	/// <summary>Prints the active objects under t: name, screen rect and what the user sees of each.</summary>
	static void Show(Transform t, int depth)
	{
		if (!Shown(t)) return;
		var line = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
		if (t is RectTransform rt) {
			Rect r = ScreenRect(rt);
			line.AppendFormat(CultureInfo.InvariantCulture, " [{0:0},{1:0} {2:0}x{3:0}]", r.x, r.y, r.width, r.height);
		}
		if (t.GetComponent<Text>() is Text text && text.text.Length > 0) line.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
		if (t.GetComponent<Toggle>() is Toggle toggle) line.Append(toggle.isOn ? " on" : " off");
		if (t.GetComponent<Dropdown>() is Dropdown dropdown) line.Append(" value=").Append(dropdown.value);
		if (t.GetComponent<InputField>() is InputField input) line.Append(" input=\"").Append(input.text).Append('"');
		if (t.GetComponent<Image>() is Image image) {
			if (image.sprite) line.Append(" sprite=").Append(image.sprite.name);
			if (image.material.GetInt("ShowGrid") == 1) line.Append(" grid");
		}
		Console.WriteLine(line);
		foreach (Transform child in t)
			if (child.gameObject.activeSelf) Show(child, depth + 1);
	}
}

static class Program
{
	/// <summary>Arguments: --prefs FILE keeps PlayerPrefs in that file.</summary>
	static void Main(string[] args)
	{
		int i = Array.IndexOf(args, "--prefs");
		if (i >= 0 && i + 1 < args.Length) PlayerPrefs.FilePath = args[i + 1];
		GameHost.Start();
		GameHost.Run(Console.In);
	}
}
