/*
 * Base for the game's xUnit tests: each test starts the game host in-process from the solution
 * root with its own temporary PlayerPrefs file, English as the language, a 1920x1080 screen and
 * the console redirected into a buffer read through Output. Helpers turn scene paths into objects,
 * send script commands one at a time to GameHost.Execute, and walk common flows such as opening an
 * animal's puzzle from the menu or answering the parental gate. Dispose puts the console back and
 * deletes the prefs file. The host, the screen and the console are shared by the whole process,
 * which is why the assembly attribute turns parallel test runs off.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using JALMENIA.GoogleDoc;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the host in-process on a fresh engine and fresh PlayerPrefs, its output captured.</summary>
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// Walks up from the test binaries' folder to the first one holding Game.slnx; if it reaches
	/// the filesystem root, Path.GetDirectoryName gives null and Path.Combine throws
	/// ArgumentNullException.
	/// </summary>
	protected static readonly string Root = FindRoot();
	/// <summary>
	/// A Guid in the name gives each test instance its own prefs file.
	/// </summary>
	protected readonly string Prefs = Path.Combine(Path.GetTempPath(), "puzzle-test-" + Guid.NewGuid() + ".json");
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	/// <summary>
	/// Prefs path, language and screen are set and the console redirected before GameHost.Start, so
	/// start-up reads these values and its log lines land in Output.
	/// </summary>
	protected GameTest()
	{
		Environment.CurrentDirectory = Root;
		PlayerPrefs.FilePath = Prefs;
		MyLang.Language = LangCode.EN;
		Screen.SetResolution(1920, 1080, true);
		Console.SetOut(output);
		GameHost.Start();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(Prefs);
	}

	static string FindRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Game.slnx"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}

	protected string Output { get { return output.ToString(); } }
	protected void Run(params string[] commands) { foreach (string c in commands) GameHost.Execute(c); }
	protected static GameObject Find(string path) { return GameHost.Find(path); }
	protected static T Get<T>(string path) { return Find(path).GetComponent<T>(); }
	protected static void Gone(string path) { Assert.False(Shown(path), path); }
	protected static bool Shown(string path)
	{
		// A path that Find cannot resolve throws, which counts as not shown; a found object goes
		// through its conversion to bool.
		try { return Find(path); } catch (Exception) { return false; }
	}
	protected static Vector2 Centre(string path) { return GameHost.Centre(path); }
	/// <summary>
	/// The int lookup's text is the default handed to GetString, so a key stored as an int reads as
	/// its number, as with RCNT giving "2", and a key stored as neither reads as "-1".
	/// </summary>
	protected static string Pref(string key) { return PlayerPrefs.GetString(key, PlayerPrefs.GetInt(key, -1).ToString()); }

	/// <summary>Shows the animal's menu page, taps it and waits for Scene_Play to play it.</summary>
	protected void Play(string animal)
	{
		string item = GameObject.FindObjectsOfType<MainMenuItem>().First(m => m.puzzleName == animal).name;
		string page = Find("Canvas/LevelSelect/Content").transform.Cast<Transform>().First(p => p.GetComponentsInChildren<MainMenuItem>().Any(m => m.puzzleName == animal)).name;
		// The toggle name comes from the page name minus its first five characters, so page
		// "Page-0" is reached through "Toggle-0".
		Run("wait 1", "tap Canvas/PageSelector/Toggle-" + page.Substring(5), "wait 1", "tap Canvas/LevelSelect/Content/" + page + "/Holder/Grid/Row/" + item, "wait 2");
	}

	protected static readonly string[] DigitWords = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };

	/// <summary>Taps the digits the open parental gate asks for, or, when wrong, other ones.</summary>
	protected void AnswerGate(bool right = true, string wait = "1.5")
	{
		// The prompt lists the digits as localized words separated by ", ".
		string[] asked = Get<UnityEngine.UI.Text>("Canvas/ParentalGate/DigitsToEnter").text.Split(", ");
		foreach (string word in asked) {
			// Each word maps back to its digit by comparing it with MyLang.Get of every entry of
			// DigitWords.
			int d = Array.FindIndex(DigitWords, w => MyLang.Get(w) == word);
			// A wrong answer taps the next digit, wrapping 9 to 0, so it always differs from the
			// one asked.
			Run("tap Canvas/ParentalGate/Digits/Digit-" + (right ? d : (d + 1) % 10));
		}
		Run("wait " + wait);
	}

	/// <summary>Runs the start as a user does: a process reading the commands, with the prefs file and locale given.</summary>
	protected static string RunProcess(string prefs, string lang, params string[] commands)
	{
		// Runs the GameHost assembly through the dotnet command with --prefs pointing at the given
		// file; stdin and stdout are redirected so commands can be fed in and the log read back.
		var psi = new ProcessStartInfo("dotnet", "\"" + typeof(GameHost).Assembly.Location + "\" --prefs \"" + prefs + "\"") {
			WorkingDirectory = Root, RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
		psi.Environment["LANG"] = lang;
		// LC_ALL would override LANG in the POSIX locale rules, so it is removed and the locale
		// comes from LANG alone.
		psi.Environment.Remove("LC_ALL");
		using (Process p = Process.Start(psi)) {
			// "quit" is appended so the process ends, which lets ReadToEnd return.
			p.StandardInput.Write(string.Join("\n", commands.Append("quit")) + "\n");
			string text = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return text;
		}
	}
}
