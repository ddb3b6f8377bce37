/*
 * Runs the main menu from start-up through GameHost commands and checks what a user would see and
 * what gets saved: run counters and system-language pick in separate processes, music start, page
 * changes by drag, arrows and toggles, layout at other aspect ratios, entering a puzzle, settings
 * kept in the prefs file, relocalization, the About panel, the parental gate, sister-app links,
 * the back key and the profiler switch. Each test begins on GameTest's newly started host with an
 * empty prefs file, so only state a test writes itself is there for it to read back.
 */
using System.IO;
using System.Linq;
using JALMENIA.GoogleDoc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Scene_Main, run from the start as a user runs it.</summary>
public class MenuTests : GameTest
{
	[Fact]
	public void StartCountsRunsTakesTheSystemLanguageOnceAndPlaysMusic()
	{
		// Music is off two seconds after start-up and playing by four.
		Run("wait 2");
		Assert.False(MyMusic.instance.GetComponent<AudioSource>().isPlaying);
		Run("wait 2");
		Assert.True(MyMusic.instance.GetComponent<AudioSource>().isPlaying);

		// One prefs file shared by both child processes, so the second run sees what the first
		// saved.
		string prefs = Prefs + ".process.json";
		try {
			string first = RunProcess(prefs, "ru_RU.UTF-8", "wait 1");
			Assert.Contains("GoogleAnalyticsV4.LogScreen: Main Menu", first);
			Assert.Contains("act:App Language L:RU", first);
			// The second start, under a German locale, keeps the Russian picked on the first run
			// and logs both languages.
			string second = RunProcess(prefs, "de_DE.UTF-8", "wait 1");
			Assert.Contains("act:App/Sys Languages L:RU / German", second);
			// Pointing PlayerPrefs at the child processes' file reads back what they saved.
			PlayerPrefs.FilePath = prefs;
			Assert.Equal("RU", Pref("Language"));
			Assert.Equal("2", Pref("RCNT"));
			Assert.Equal("1", Pref("RDCNT"));
		} finally {
			File.Delete(prefs);
		}
	}

	[Fact]
	public void PagesFollowDragsButtonsAndToggles()
	{
		var select = Get<MyLevelSelect>("Canvas/LevelSelect");
		Run("tap Canvas/PageSelector/Toggle-0", "wait 1");
		Gone("Canvas/ButtonLeft");
		Vector2 c = Centre("Canvas/LevelSelect");
		// A 300-unit drag left from the centre must turn to page 1, move its toggle, and leave the
		// scroll position at PageOffset(1) to three decimals.
		GameHost.Drag(c, c - new Vector2(300, 0));
		Run("wait 1");
		Assert.Equal(1, select.CurrentPageIdx);
		Assert.True(Get<Toggle>("Canvas/PageSelector/Toggle-1").isOn);
		Assert.Equal(select.PageOffset(1), Get<ScrollRect>("Canvas/LevelSelect").horizontalNormalizedPosition, 3);
		Assert.Contains("GA.LogScreen: Menu Page", Output);

		// A 20-unit drag right must leave the page unchanged.
		GameHost.Drag(c, c + new Vector2(20, 0));
		Run("wait 1");
		Assert.Equal(1, select.CurrentPageIdx);

		Run("tap Canvas/ButtonLeft", "wait 1");
		Assert.Equal(0, select.CurrentPageIdx);
		// Page 3 shows no right arrow, while the left arrow stays active.
		Run("tap Canvas/PageSelector/Toggle-3", "wait 1");
		Assert.Equal(3, select.CurrentPageIdx);
		Gone("Canvas/ButtonRight");
		Assert.True(Find("Canvas/ButtonLeft").activeSelf);
	}

	[Fact]
	public void ResizersLayTheMenuOutForTheNewAspect()
	{
		Run("wait 1", "tap Canvas/PageSelector/Toggle-1", "wait 1");
		var row = Get<GridLayoutGroup>("Canvas/LevelSelect/Content/Page-0/Holder/Grid/Row");
		Assert.Equal(1, Get<GridLayoutGroup>("Canvas/PageSelector").constraintCount);
		// 2048x1536 is aspect 1.33: cells become 320 wide, the page selector goes to two per
		// constraint and the Apps block shrinks to 0.8.
		Run("screen 2048 1536", "wait 1");
		Assert.Equal(320, row.cellSize.x, 1);
		Assert.Equal(2, Get<GridLayoutGroup>("Canvas/PageSelector").constraintCount);
		Assert.Equal(0.8f, Find("Canvas/Apps").transform.localScale.x, 3);
		Assert.Equal(320, ((RectTransform)Find("Canvas/LevelSelect/Content/Page-0/Holder/Grid/Row/Item-cat").transform).sizeDelta.y, 1);
		// 2220x1057 is aspect about 2.10: cells grow to 400, the header font is 80, Apps return to
		// scale 1 and the right arrow sits at -60.
		Run("screen 2220 1057", "wait 1");
		Assert.Equal(400, row.cellSize.x, 1);
		Assert.Equal(80, Get<Text>("Canvas/Header").fontSize);
		Assert.Equal(1f, Find("Canvas/Apps").transform.localScale.x, 3);
		Assert.Equal(-60, ((RectTransform)Find("Canvas/ButtonRight").transform).anchoredPosition.x, 1);
	}

	[Fact]
	public void TappingAnAnimalFadesIntoItsPuzzle()
	{
		Run("wait 1");
		// Every menu item starts on a sprite named "image".
		Assert.All(GameObject.FindObjectsOfType<MainMenuItem>(), m => Assert.Equal("image", m.image.sprite.name));
		Run("tap Canvas/PageSelector/Toggle-0", "wait 1", "tap Canvas/LevelSelect/Content/Page-0/Holder/Grid/Row/Item-dog", "wait 0.2");
		// 0.2 seconds after the tap the transition image still has the default color, so the fade
		// is under way.
		Assert.Equal(AppSceneLoader.DefaultColor.b, Get<Image>("Transition").color.b);
		Run("wait 2");
		Assert.Equal("dog", GameObject.FindObjectOfType<PlayControl>().GetPuzzleControl().puzzleName);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.Contains("* Load Puzzle: dog", Output);
		Assert.Equal(4, GameObject.FindObjectsOfType<PuzzlePart>().Length);
		Assert.False(GameObject.FindObjectOfType<Transition>());
	}

	[Fact]
	public void SettingsTurnMusicAndGridOffAndKeepThem()
	{
		// The four-second wait lets the music start, so switching it off is seen to stop playback.
		Run("wait 4", "tap Canvas/ButtonSettings", "wait 1", "tap Canvas/SettingsArea/SettingsPanel/MusicToggle", "tap Canvas/SettingsArea/SettingsPanel/GridToggle");
		Assert.False(AppSettings.MusicOn);
		Assert.False(AppSettings.ShowPuzzleGrid);
		Assert.False(MyMusic.instance.GetComponent<AudioSource>().isPlaying);
		Assert.True(Find("Canvas/SettingsArea/SettingsPanel/MusicToggle/Off").activeSelf);
		// The prefs file keeps the int setting as the JSON string "i:0".
		Assert.Contains("\"MusicOn\":\"i:0\"", File.ReadAllText(Prefs));
		Play("cat");
		// The grid setting reaches the puzzle's material as ShowGrid 0.
		Assert.Equal(0, Get<Image>("Pages/PuzzlePage/Canvas/Puzzle").material.GetInt("ShowGrid"));

		// Escape leads back to the menu; the music toggle must still read off there, and turning
		// it on restarts playback.
		Run("key Escape", "wait 2", "tap Canvas/ButtonSettings", "wait 1");
		Assert.False(Get<Toggle>("Canvas/SettingsArea/SettingsPanel/MusicToggle").isOn);
		Run("tap Canvas/SettingsArea/SettingsPanel/MusicToggle");
		Assert.True(MyMusic.instance.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void PickingALanguageRelocalizesEverything()
	{
		Run("wait 1", "tap Canvas/ButtonSettings", "wait 1", "tap Canvas/SettingsArea/SettingsPanel/Language");
		// Nine items, one per language; item 0 shows the EN sprite and item 1 the Russian name.
		Assert.Equal(9, Find("Canvas/SettingsArea/SettingsPanel/Language/Dropdown List").transform.childCount);
		Assert.Equal("Русский", Get<Text>("Canvas/SettingsArea/SettingsPanel/Language/Dropdown List/Item 1/Item Label").text);
		Assert.Equal("EN", Get<Image>("Canvas/SettingsArea/SettingsPanel/Language/Dropdown List/Item 0").sprite.name);
		Run("tap Canvas/SettingsArea/SettingsPanel/Language/Dropdown List/Item 1");
		Assert.Equal(LangCode.RU, MyLang.Language);
		Assert.Equal("RU", Pref("Language"));
		Assert.Equal("Русский", Get<Text>("Canvas/SettingsArea/SettingsPanel/Language/Label").text);
		Assert.Equal(MyLang.Get("Music"), Get<Text>("Canvas/SettingsArea/SettingsPanel/LabelMusic").text);
		Assert.Equal(MyLang.Get("MenuTitle1") + "\n" + MyLang.Get("MenuTitle2"), Get<Text>("Canvas/Header").text);
		Assert.Equal(MyLang.Get("KidsPiano"), Get<Text>("Canvas/Apps/App-KidsPiano/Label").text);
		// Rules out an app label that reads the same in English and Russian, which would make the
		// label check above prove nothing.
		Assert.NotEqual("Baby Piano", MyLang.Get("KidsPiano"));
		Color title = Get<Image>("Canvas/Title").sprite.texture.GetPixel(0, 0);
		Assert.True(title.r > title.b);
		OpenAbout();
		// The social button is shown in Russian; with English, the About test below finds it
		// inactive.
		Assert.True(Shown("Canvas/About/Panel/ButtonSocial/LabelSocial"));
		Run("key Escape", "wait 1");

		// Item 8 is Japanese, whose header uses the font named "Rounded" at size 80.
		Run("tap Canvas/SettingsArea/SettingsPanel/Language", "tap Canvas/SettingsArea/SettingsPanel/Language/Dropdown List/Item 8");
		Assert.Equal(LangCode.JA, MyLang.Language);
		Assert.Equal("Rounded", Get<Text>("Canvas/Header").font.name);
		Assert.Equal(80, Get<Text>("Canvas/Header").fontSize);
	}

	/// <summary>Opens About through the parental gate.</summary>
	void OpenAbout()
	{
		Run("wait 1", "tap Canvas/ButtonAbout", "wait 1");
		AnswerGate();
		Run("wait 1");
	}

	[Fact]
	public void AboutShowsTheVersionAndOpensItsLinksThroughTheGate()
	{
		OpenAbout();
		Assert.Equal("Version 1.0.0 Free", Get<Text>("Canvas/About/Panel/LabelVersion").text);
		Assert.False(Find("Canvas/About/Panel").transform.Find("ButtonSocial").gameObject.activeSelf);
		Run("tap Canvas/About/Panel/ButtonRate", "wait 0.5");
		// The store link must not open before the gate is answered.
		Assert.DoesNotContain("OpenURL:", Output);
		AnswerGate();
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.puzzle_free", Output);
		Gone("Canvas/About");

		OpenAbout();
		Run("tap Canvas/About/Panel/ButtonPurchase", "wait 0.5");
		AnswerGate();
		Assert.Contains("OpenURL: " + AppInfo.AppPurchaseURL, Output);
		Assert.Contains("id=com.example.puzzle_full&referrer=", AppInfo.AppPurchaseURL);
	}

	[Fact]
	public void TheGateErrsOnAWrongDigitAndCancels()
	{
		// A fixed seed makes the digits the gate asks for repeatable.
		Random.InitState(1);
		Run("wait 1", "tap Canvas/ButtonAbout", "wait 1");
		string asked = Get<Text>("Canvas/ParentalGate/DigitsToEnter").text;
		// A wrong answer must clear the entered digits, play the error particles and ask for new
		// digits; the shorter 0.7-second wait checks this before the gate moves on.
		AnswerGate(right: false, wait: "0.7");
		Assert.Equal("", Get<Text>("Canvas/ParentalGate/DigitsEntered").text);
		Assert.True(Get<ParticleSystem>("Canvas/ParentalGate/ErrorParticles").isPlaying);
		Assert.NotEqual(asked, Get<Text>("Canvas/ParentalGate/DigitsToEnter").text);
		Run("tap Canvas/ParentalGate/ButtonCancel", "wait 1");
		Gone("Canvas/ParentalGate");
		Gone("Canvas/About");

		Run("tap Canvas/ButtonFullVersion", "wait 1");
		// The first asked digit is typed with its number key (Alpha0 to Alpha9) instead of tapped,
		// and must enter one digit.
		Run("key Alpha" + System.Array.IndexOf(DigitWords, Get<Text>("Canvas/ParentalGate/DigitsToEnter").text.Split(", ")[0]));
		Assert.Equal(1, Get<Text>("Canvas/ParentalGate/DigitsEntered").text.Length);
		Run("tap Canvas/ParentalGate/ButtonCancel", "wait 1", "tap Canvas/ButtonFullVersion", "wait 1");
		AnswerGate();
		Assert.Contains("GA.LogEvent: cat:ParentalGate act:ACCEPT L:About", Output);
		Assert.Contains("OpenURL: " + AppInfo.AppPurchaseURL, Output);
	}

	[Fact]
	public void SisterAppBlocksOpenTheirStorePageWithTheReferrer()
	{
		Run("wait 1", "tap Canvas/Apps/App-KidsMemory");
		Assert.Contains("GA.LogEvent: cat:About Click act:KidsMemory L:Click Ad", Output);
		// Carriage returns are removed so the trailing newline, which marks the end of the link,
		// also matches on Windows line endings; the referrer parameters are URL-encoded.
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.kids_memory&referrer=utm_source%3Dtorvotor-app%26utm_medium%3Dpuzzle_free%26utm_content%3DAdBlock%26utm_term%3Dday_0\n", Output.Replace("\r", ""));
	}

	[Fact]
	public void BackKeyRunsOnlyTheNewestLevel()
	{
		var select = Get<MyLevelSelect>("Canvas/LevelSelect");
		Run("wait 1", "tap Canvas/PageSelector/Toggle-2", "wait 1");
		OpenAbout();
		// Escape first closes only About, leaving page 2; the next Escape goes back to page 1.
		Run("key Escape", "wait 1");
		Gone("Canvas/About");
		Assert.Equal(2, select.CurrentPageIdx);
		Run("key Escape", "wait 1");
		Assert.Equal(1, select.CurrentPageIdx);
	}

	[Fact]
	public void FiveQuickTapsToggleTheProfiler()
	{
		Run("wait 1");
		for (int i = 0; i < 4; i++) Run("tap Canvas/ProfilerSwitch");
		// Four taps, a six-second pause and a fifth do not count as five quick taps, so the
		// profiler stays off.
		Run("wait 6", "tap Canvas/ProfilerSwitch");
		Assert.False(AppInfo.IsProfilerOn);
		for (int i = 0; i < 5; i++) Run("tap Canvas/ProfilerSwitch");
		Assert.True(AppInfo.IsProfilerOn);
		Run("wait 1");
		// The FPS labels read 60 on both canvases.
		Assert.Equal("60", Get<Text>("Canvas/FPS").text);
		Assert.Equal("60", Get<Text>("ProfilerCanvas/FPS").text);
		// Five more quick taps turn it off and remove both FPS displays.
		for (int i = 0; i < 5; i++) Run("tap Canvas/ProfilerSwitch");
		Run("wait 0.1");
		Assert.False(AppInfo.IsProfilerOn);
		Gone("Canvas/FPS");
		Gone("ProfilerCanvas");
	}
}
