// Scene_Play (build index 1), built from the game's components as its scene file would hold them.
using CameraTransitions;
using DarkArtsStudios.ScreenshotCreator;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Builds the play scene: one overlay canvas with PlayControl, the home button, the hidden puzzle
/// editor and the debug tools. The scene root "Pages" and a page template are handed to
/// PlayControl. The template is an inactive prefab that carries its own camera, a camera canvas,
/// the PuzzleControl with balloons and a Next button, and a piece template with its fly-away clip.
/// </summary>
static class ScenePlay
{
	public static void Build()
	{
		Transform prefabs = Prefabs();
		AudioClip click = Sound("click", 0.1f);
		Root("EventSystem", typeof(EventSystem));
		GameObject pages = Root("Pages");

		Canvas canvas = Canvas(null, "Canvas", typeof(PlayControl), typeof(CameraTransition), typeof(LoadLevel), typeof(BackKeyEvent),
			typeof(GALogScreen), typeof(GALogScreenOnDestroy), typeof(FBALogScreen));
		Transform c = canvas.transform;
		// Sorting order 10 places this canvas above canvases left at the default order 0.
		canvas.sortingOrder = 10;
		canvas.GetComponent<MyGraphicRaycaster>().DoCanDragTest = true;
		canvas.GetComponent<GALogScreen>().screenName = canvas.GetComponent<FBALogScreen>().screenName = "Play";
		canvas.GetComponent<GALogScreenOnDestroy>().screenName = "Play Closed";
		PlayControl play = canvas.GetComponent<PlayControl>();
		play.pagesRoot = pages;
		play.puzzlePagePrefab = PuzzlePage(prefabs, play, click);
		LoadLevel home = canvas.GetComponent<LoadLevel>();
		home.scene = AppScenes.Scene_Main;
		// The back key and the home button both call LoadLevelTransition, which targets
		// Scene_Main.
		canvas.GetComponent<BackKeyEvent>().backKeyEvent.AddListener(home.LoadLevelTransition);
		TweenButton(c, "ButtonHome", TopLeft, 80, -80, 100, 100, home.LoadLevelTransition, click);

		// The puzzle editor: seven quick taps on the top right corner show its pane.
		GameObject editor = Node(c, "Editor", Stretch, 0, 0, 0, 0, typeof(ShowHideEditorPane));
		GameObject pane = Node(editor.transform, "EditorPane", Left, 200, 0, 380, 800, typeof(Image), typeof(MaskProcessor));
		// The editor pane starts inactive. The seven-tap switch and ShowHideEditorPane both hold
		// it.
		pane.SetActive(false);
		editor.Get<ShowHideEditorPane>().editorPane = pane;
		GameObject editorSwitch = Node(c, "EditorSwitch", TopRight, -50, -50, 100, 100, typeof(Image), typeof(ShowHidePuzzleEditor));
		editorSwitch.Get<Image>().color = Color.clear;
		editorSwitch.Get<ShowHidePuzzleEditor>().GameObjectsToOnOff = new[] { pane };
		MaskProcessor mask = pane.Get<MaskProcessor>();
		GameObject input = Node(pane.transform, "PuzzleName", Top, 0, -60, 340, 70, typeof(Image), typeof(InputField));
		mask.puzzleName = input.Get<InputField>();
		mask.puzzleName.textComponent = Node(input.transform, "Text", Stretch, 0, 0, -20, 0, typeof(Text)).Get<Text>();
		mask.puzzleName.textComponent.raycastTarget = false;
		(string name, UnityEngine.Events.UnityAction click)[] tools = { ("ButtonLoad", mask.Load), ("ButtonProcessMask", mask.ProcessMask),
			("ButtonMakePuzzle", mask.MakePuzzle), ("ButtonPlay", mask.Play), ("ButtonUpdatePositions", mask.UpdatePositions), ("ButtonSave", mask.Save) };
		for (int i = 0; i < tools.Length; i++) {
			Button button = Button(pane.transform, tools[i].name, Top, 0, -160 - i * 100, 340, 80, tools[i].click);
			// Substring(6) drops the six-letter "Button" prefix, so "ButtonLoad" shows "Load".
			Node(button.transform, "Text", Stretch, 0, 0, 0, 0, typeof(Text)).Get<Text>().text = tools[i].name.Substring(6);
		}

		// Debug tools: the debug button or the D key shows their panel.
		GameObject debugTools = Node(c, "DebugTools", Stretch, 0, 0, 0, 0, typeof(ShowHideObjects), typeof(DebugPlay), typeof(DebugCompletePazzle));
		GameObject panel = Node(debugTools.transform, "DebugPanel", Right, -300, 0, 560, 900, typeof(Image), typeof(DebugShowMask));
		debugTools.Get<ShowHideObjects>().hotKey = KeyCode.D;
		debugTools.Get<ShowHideObjects>().GameObjectsToOnOff = new[] { panel };
		debugTools.Get<DebugPlay>().debugPanel = panel;
		// The transparent debug button stays tappable in the bottom-right corner.
		Button(c, "ButtonDebug", BottomRight, -50, 50, 100, 100, debugTools.Get<DebugPlay>().DebugPlayNow).GetComponent<Image>().color = Color.clear;
		GameObject os = Node(panel.transform, "OS", Top, 0, -50, 520, 80, typeof(Text), typeof(DebugPanel));
		os.Get<DebugPanel>().panelText = os.Get<Text>();
		Button(panel.transform, "ButtonFinish", Top, 0, -150, 400, 80, play.DebugPlayFinish);
		GameObject testSO = Button(panel.transform, "ButtonTestSO", Top, 0, -250, 400, 80, null).gameObject;
		// The button is made without a listener so TestSO can be added first, and then its OnClick
		// is wired.
		testSO.Get<Button>().onClick.AddListener(testSO.AddComponent<TestSO>().OnClick);
		Node(panel.transform, "PointerTest", Top, 0, -400, 400, 160, typeof(Image), typeof(PointerDownHandlerTest));
		Node(panel.transform, "DragPanel", Top, -130, -600, 200, 160, typeof(Image), typeof(DragHandeler), typeof(MeasureUISpeed));
		GameObject drag = Node(panel.transform, "DragImage", Top, 130, -600, 200, 160, typeof(Image), typeof(DragHandelerBasic), typeof(CanDragImageAlfa));
		drag.Get<Image>().sprite = Resources.Load<Sprite>("Balloons/balloon_red");
	}

	/// <summary>The page prefab: a camera, its canvas and the PuzzleControl with its balloons and Next button.</summary>
	static PuzzlePage PuzzlePage(Transform prefabs, PlayControl play, AudioClip click)
	{
		// The page root is a plain object, not a UI node, and is placed under the prefab holder by
		// hand.
		GameObject page = new GameObject("PuzzlePage", typeof(Camera), typeof(PuzzlePage));
		page.transform.SetParent(prefabs, false);
		Canvas canvas = Canvas(page.transform, "Canvas");
		// This canvas is drawn through the page's own camera.
		canvas.renderMode = RenderMode.ScreenSpaceCamera;
		canvas.worldCamera = page.Get<Camera>();
		canvas.GetComponent<MyGraphicRaycaster>().DoCanDragTest = true;
		Node(canvas.transform, "Background", Stretch, 0, 0, 0, 0, typeof(Image)).Get<Image>().color = new Color(1f, 0.95f, 0.8f);

		GameObject puzzle = Node(canvas.transform, "Puzzle", Center, 0, 0, 1000, 750, typeof(Image), typeof(Shadow), typeof(AspectScaler), typeof(PuzzleControl), typeof(Button));
		PuzzleControl control = puzzle.Get<PuzzleControl>();
		page.Get<PuzzlePage>().puzzleControl = control;
		control.puzzlePartPrefab = PuzzlePart(prefabs);
		control.puzzleHoleMaterial = new Material(Shader.Find("Puzzle/Hole"));
		control.playSound = Sound("play", 0.5f);
		control.finishSound = Sound("finish", 1f);
		puzzle.Get<Button>().onClick.AddListener(control.PlayAnimalSound);

		GameObject balloons = Node(canvas.transform, "Balloons", Stretch, 0, 0, 0, 0, typeof(BalloonGenerator));
		// The balloon generator starts inactive.
		balloons.SetActive(false);
		control.balloonGenerator = balloons.Get<BalloonGenerator>();
		control.balloonGenerator.generationTime = 5;
		control.balloonGenerator.sound = Sound("balloons", 1f);
		GameObject balloon = Node(prefabs, "Balloon", Center, 0, 0, 120, 160, typeof(Image), typeof(Balloon));
		balloon.Get<Balloon>().popSounds = new[] { Sound("pop", 0.2f) };
		balloon.Get<Balloon>().balloonPopParticle = Particles(balloon.transform, "Pop");
		// The pop particles play on awake but start inactive.
		balloon.Get<Balloon>().balloonPopParticle.playOnAwake = true;
		balloon.Get<Balloon>().balloonPopParticle.gameObject.SetActive(false);
		control.balloonGenerator.balloonPrefab = balloon.Get<Balloon>();

		// Next calls PlayControl.PlayNextPuzzle, which lives on the scene canvas rather than in
		// the page.
		control.buttonNext = TweenButton(canvas.transform, "ButtonNext", BottomRight, -120, 100, 180, 120, play.PlayNextPuzzle, click);
		return page.Get<PuzzlePage>();
	}

	/// <summary>The piece prefab, with the clip that drives its flight to the away spot.</summary>
	static PuzzlePart PuzzlePart(Transform prefabs)
	{
		GameObject part = Node(prefabs, "PuzzlePart", Center, 0, 0, 100, 100,
			typeof(Image), typeof(Shadow), typeof(PuzzlePart), typeof(PuzzlePartAnimator), typeof(PuzzlePartDragHandeler), typeof(CanDragPuzzlePart));
		PuzzlePart pp = part.Get<PuzzlePart>();
		pp.puzzlePartMaterial = new Material(Shader.Find("Puzzle/Part"));
		pp.goHomeSound = Sound("home", 0.3f);
		pp.goAwaySound = Sound("away", 0.3f);
		Particles(part.transform, "Sparkles");
		var clip = new AnimationClip { name = "GoAway" };
		// The clip is 0.6 s long. Its curve takes progress from 0 to 1.08 at 0.45 s, overshooting,
		// and then settles to 1 at 0.6 s.
		clip.SetCurve("", typeof(PuzzlePartAnimator), "progress", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.45f, 1.08f), new Keyframe(0.6f, 1)));
		part.Get<PuzzlePartAnimator>().goAwayAnimation = clip;
		return pp;
	}
}
