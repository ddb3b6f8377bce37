// Scene_Main (build index 0), built from the game's components as its scene file would hold them.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Builds the main menu: it creates the root objects (camera, event system, analytics, looping
/// music), then one overlay canvas holding the header, the paged level select with its arrows and
/// page toggles, the settings panel, the popup buttons, the sister-app blocks and the hidden
/// profiler switch. Templates are built under the inactive holder from Prefabs() and handed to
/// components as prefab fields. Many links are made here by adding listeners or assigning fields,
/// so an object must be built before anything that points to it. This is why the parental gate is
/// made before the About popup and the buttons that open it.
/// </summary>
static class SceneMain
{
	/// <summary>
	/// Each page holds at most this many items. With 10 animals, pageCount = (10 + 3) / 4 = 3, and
	/// the pages hold 4, 4 and 2.
	/// </summary>
	const int ItemsPerPage = 4;

	public static void Build()
	{
		// Templates placed under this inactive holder stay inactive, so they never run in the menu
		// and are only copied.
		Transform prefabs = Prefabs();
		AudioClip click = Sound("click", 0.1f);

		Root("Main Camera", typeof(Camera), typeof(AudioListener)).tag = "MainCamera";
		Root("EventSystem", typeof(EventSystem));
		Root("Analytics", typeof(DaysFromInstall), typeof(GALogStartValues));
		// The analytics object goes under the prefab holder and is passed as a prefab reference,
		// so it is not live itself.
		GameObject ga = new GameObject("GoogleAnalyticsV4", typeof(GoogleAnalyticsV4));
		ga.transform.SetParent(prefabs, false);
		Root("StartGoogleAnalytics", typeof(StartGoogleAnalytics)).Get<StartGoogleAnalytics>().googleAnalyticsPrefab = ga.Get<GoogleAnalyticsV4>();
		GameObject music = Root("Music", typeof(AudioSource), typeof(MyMusic));
		// A silent 60 s placeholder clip, looped so the music source never runs out.
		music.Get<AudioSource>().clip = Sound("music", 60);
		music.Get<AudioSource>().loop = true;

		// With a null parent, Canvas() makes a root object tagged "Main Canvas" and adds the
		// raycaster and the resize event.
		Canvas canvas = Canvas(null, "Canvas", typeof(GALogScreen), typeof(FBALogScreen), typeof(GALogScreenOnDestroy), typeof(BackKeyEvent));
		Transform c = canvas.transform;
		canvas.GetComponent<GALogScreen>().screenName = canvas.GetComponent<FBALogScreen>().screenName = "Main Menu";
		canvas.GetComponent<GALogScreenOnDestroy>().screenName = "Main Menu Closed";
		Node(c, "Background", Stretch, 0, 0, 0, 0, typeof(Image)).Get<Image>().color = new Color(0.6f, 0.85f, 1f);

		// Anchored to the top edge with a top pivot, y = -60 puts the header's top edge 60 units
		// below the canvas top.
		GameObject header = Node(c, "Header", Top, 0, -60, 1200, 200, typeof(Text), typeof(LocalizeHeader), typeof(MenuHeaderResizer), typeof(TweenOnEnableDelay));
		((RectTransform)header.transform).pivot = new Vector2(0.5f, 1);
		header.Get<Text>().raycastTarget = false;
		header.Get<LocalizeHeader>().key = "MenuTitle";
		header.Get<LocalizeHeader>().fonts = new[] {
			new LocalizeHeader.HeaderFont { name = "Default", font = new Font("Default"), defaultSize = 90 },
			new LocalizeHeader.HeaderFont { name = "Rounded", font = new Font("Rounded"), defaultSize = 90 } };
		TweenOnEnableDelay headerTween = header.Get<TweenOnEnableDelay>();
		// The header's pop tween lives on the header itself; TweenOnEnableDelay starts it 0.2 s
		// after enabling and zeroes the scale first.
		headerTween.EasyTweenStart = PopTween(header);
		headerTween.delay = 0.2f;
		headerTween.zeroScaleOnEnable = true;
		Node(c, "Title", TopLeft, 140, -60, 160, 40, typeof(Image), typeof(LocalizeImage)).Get<LocalizeImage>().spriteResName = "title";

		// The level select: pages of animals in a ScrollRect, one row of items a page.
		GameObject select = Node(c, "LevelSelect", new Anchors(0, 0.2f, 1, 0.8f), 0, 0, -240, 0,
			typeof(Image), typeof(Mask), typeof(ScrollRect), typeof(MyLevelSelect), typeof(GALogScreenByRequest));
		select.Get<Image>().color = new Color(1, 1, 1, 0.2f);
		select.Get<GALogScreenByRequest>().screenName = "Menu Page";
		MyLevelSelect levelSelect = select.Get<MyLevelSelect>();
		levelSelect.easeType = CameraTransitions.EaseType.Quad;
		levelSelect.easeTime = 0.5f;
		levelSelect.tweenSound = click;
		levelSelect.onCurrentPageChanged.AddListener(select.Get<GALogScreenByRequest>().LogScreenNow);
		string[] animals = Animals();
		int pageCount = (animals.Length + ItemsPerPage - 1) / ItemsPerPage;
		// Anchors are fractions of the parent, so an x span of 0 to pageCount makes Content
		// pageCount viewports wide. The x pivot of 0 keeps its left edge fixed; with 3 pages it is
		// three viewports wide.
		GameObject content = Node(select.transform, "Content", new Anchors(0, 0, pageCount, 1), 0, 0, 0, 0);
		((RectTransform)content.transform).pivot = new Vector2(0, 0.5f);
		select.Get<ScrollRect>().content = (RectTransform)content.transform;
		for (int p = 0; p < pageCount; p++) {
			// Each page spans one pageCount-th of Content, which is exactly one viewport. Page 1
			// of 3 covers 0.333 to 0.667.
			GameObject page = Node(content.transform, "Page-" + p, new Anchors((float)p / pageCount, 0, (p + 1f) / pageCount, 1), 0, 0, 0, 0, typeof(TweenMenuPanel));
			page.Get<TweenMenuPanel>().tweenOnEnable = false;
			page.Get<TweenMenuPanel>().startDelay = 0.1f;
			// The holder is stretched across the page and centred vertically at a fixed height of
			// 320.
			GameObject holder = Node(page.transform, "Holder", new Anchors(0, 0.5f, 1, 0.5f), 0, 0, 0, 320, typeof(MenuGridResizer));
			GameObject grid = Node(holder.transform, "Grid", Stretch, 0, 0, 0, 0, typeof(GridLayoutGroup));
			holder.Get<MenuGridResizer>().grid = grid.Get<GridLayoutGroup>();
			GameObject row = Node(grid.transform, "Row", TopLeft, 0, 0, 100, 100, typeof(GridLayoutGroup));
			row.Get<GridLayoutGroup>().childAlignment = TextAnchor.MiddleCenter;
			// The upper bound is clamped to the animal count, so the last page can be short.
			for (int i = p * ItemsPerPage; i < Mathf.Min(animals.Length, (p + 1) * ItemsPerPage); i++) {
				string animal = animals[i];
				GameObject item = Node(row.transform, "Item-" + animal, TopLeft, 0, 0, 100, 100,
					typeof(Image), typeof(Button), typeof(MainMenuItem), typeof(MenuItemResizer), typeof(MenuItemStartTween));
				PopTween(item);
				MainMenuItem menuItem = item.Get<MainMenuItem>();
				menuItem.puzzleName = animal;
				menuItem.image = Node(item.transform, "Picture", Stretch, 0, 0, -20, -20, typeof(Image)).Get<Image>();
				menuItem.image.raycastTarget = false;
				// Each item's button calls its own MainMenuItem.PlayNow, which knows its
				// puzzleName.
				item.Get<Button>().onClick.AddListener(menuItem.PlayNow);
			}
		}
		levelSelect.btnLeft = TweenButton(c, "ButtonLeft", Left, 60, 0, 80, 160, levelSelect.SelectPrev, click);
		levelSelect.btnRight = TweenButton(c, "ButtonRight", Right, -60, 0, 80, 160, levelSelect.SelectNext, click);
		levelSelect.btnLeft.gameObject.AddComponent<MenuNavButtonResizer>().isButtonLeft = true;
		levelSelect.btnRight.gameObject.AddComponent<MenuNavButtonResizer>();
		canvas.GetComponent<BackKeyEvent>().backKeyEvent.AddListener(levelSelect.SelectPrev);

		// A toggle template under the prefab holder. The page selector gets it together with the
		// level select.
		GameObject toggle = Node(prefabs, "PageToggle", TopLeft, 0, 0, 40, 40, typeof(Image), typeof(Toggle));
		toggle.Get<Toggle>().graphic = Node(toggle.transform, "Checkmark", Stretch, 0, 0, -10, -10, typeof(Image)).Get<Image>();
		GameObject selector = Node(c, "PageSelector", Bottom, 0, 150, 400, 100,
			typeof(ToggleGroup), typeof(GridLayoutGroup), typeof(PageSelectorGridResizer), typeof(MainMenuPageSelector));
		selector.Get<GridLayoutGroup>().constraint = GridLayoutGroup.Constraint.FixedRowCount;
		selector.Get<GridLayoutGroup>().childAlignment = TextAnchor.MiddleCenter;
		selector.Get<MainMenuPageSelector>().myLevelSelect = levelSelect;
		selector.Get<MainMenuPageSelector>().pageSelectorPrefab = toggle.Get<Toggle>();

		// Settings: a panel the settings button pops open and closed; hidden at start.
		GameObject area = Node(c, "SettingsArea", Stretch, 0, 0, 0, 0, typeof(DisableAnimObjectsOnStart));
		// With a zero pivot, the panel's lower-left corner sits at (40, 140). The settings
		// button's centre is at (80, 60) and it is 100 tall, so its top edge is at 110 and the
		// panel opens 30 units above it.
		GameObject panel = Node(area.transform, "SettingsPanel", BottomLeft, 40, 140, 520, 360, typeof(Image));
		((RectTransform)panel.transform).pivot = Vector2.zero;
		EasyTween panelTween = PopTween(panel);
		// The settings button calls the panel's own tween to open or close it.
		TweenButton(c, "ButtonSettings", BottomLeft, 80, 60, 100, 100, panelTween.OpenCloseObjectAnimation, click);
		// The setting rows sit at y = 280 and 170 and the language row at 60, 110 units apart.
		// Each row has a label at x 100 and a control at x 340.
		Toggle musicToggle = SettingToggle(panel.transform, "MusicToggle", "Music", 280, typeof(SetMusicOnOff));
		musicToggle.GetComponent<SetMusicOnOff>().toggleSound = click;
		SettingToggle(panel.transform, "GridToggle", "Grid", 170, typeof(SetPuzzleGridOnOff)).GetComponent<SetPuzzleGridOnOff>().toggleSound = click;
		Label(panel.transform, "Language", BottomLeft, 100, 60, 160, 60);
		GameObject language = Node(panel.transform, "Language", BottomLeft, 340, 60, 300, 70, typeof(Image), typeof(Dropdown), typeof(LanguageDropdownHandler));
		Dropdown dropdown = language.Get<Dropdown>();
		// Stretched with x = 30 and a width delta of -60 in the 300-wide dropdown, the caption
		// spans from 60 in from the left edge to the right edge. The flag, at the left anchor with
		// x 30 and width 40, covers 10 to 50.
		dropdown.captionText = Node(language.transform, "Label", Stretch, 30, 0, -60, 0, typeof(Text)).Get<Text>();
		dropdown.captionImage = Node(language.transform, "Flag", Left, 30, 0, 40, 30, typeof(Image)).Get<Image>();
		dropdown.onValueChanged.AddListener(language.Get<LanguageDropdownHandler>().OnDropdownValueChanged);

		// The parental gate and About popups, opened from the buttons below.
		GameObject gate = ParentalGatePopup(prefabs);
		GameObject about = AboutPopup(prefabs, gate);
		GameObject aboutButton = Node(c, "ButtonAbout", BottomRight, -80, 60, 140, 100, typeof(Image), typeof(Animator), typeof(MyAnimatedButton), typeof(ParentalGateOpenPopUp));
		Label(aboutButton.transform, "About", Stretch, 0, 0, 0, 0);
		ParentalGateOpenPopUp openAbout = aboutButton.Get<ParentalGateOpenPopUp>();
		openAbout.popupParentalGate = gate;
		openAbout.popupPrefab = about;
		// A press on the About button opens the parental gate; openAbout holds the About popup
		// template as the popup to open.
		aboutButton.Get<MyAnimatedButton>().onClick.AddListener(openAbout.OpenParentalGate);
		aboutButton.Get<MyAnimatedButton>().clickSound = click;
		Button fullVersion = Button(c, "ButtonFullVersion", BottomRight, -300, 60, 220, 100, null, "Purchase");
		ParentalGateSendMessage buy = fullVersion.gameObject.AddComponent<ParentalGateSendMessage>();
		// The About added here provides the OnPurchaseClick that msgAccept names. The gate's
		// message goes to this same object through targetObject.
		fullVersion.gameObject.AddComponent<About>();
		buy.parentalGatePrefab = gate;
		buy.targetObject = fullVersion.gameObject;
		buy.msgAccept = "OnPurchaseClick";
		buy.msgCancel = "";
		fullVersion.onClick.AddListener(buy.OpenParentalGate);

		// Sister apps.
		GameObject apps = Node(c, "Apps", TopRight, -20, -20, 420, 330, typeof(AspectScaler));
		((RectTransform)apps.transform).pivot = Vector2.one;
		apps.Get<AspectScaler>().scale_iPad = 0.8f;
		Label(apps.transform, "MoreApps", Top, 0, -30, 400, 60);
		AppInfo.ID[] ids = { AppInfo.ID.KidsColoring, AppInfo.ID.KidsMemory, AppInfo.ID.KidsPiano };
		for (int i = 0; i < ids.Length; i++) {
			// Rows sit at y = -110, -190 and -270. Each is 70 tall, leaving 10 units between them.
			GameObject block = Node(apps.transform, "App-" + ids[i], Top, 0, -110 - i * 80, 400, 70, typeof(Image), typeof(Button), typeof(AdBlock));
			AdBlock ad = block.Get<AdBlock>();
			ad.appId = ids[i];
			ad.appIcon = Node(block.transform, "Icon", Left, 40, 0, 60, 60, typeof(Image)).Get<Image>();
			// In the 400-wide block, x = 40 with a width delta of -80 starts the label 80 from the
			// left edge. That clears the icon, which covers 10 to 70.
			ad.appLabel = Node(block.transform, "Label", Stretch, 40, 0, -80, 0, typeof(Text)).Get<Text>();
			ad.appLabel.raycastTarget = false;
			block.Get<Button>().onClick.AddListener(ad.OpenAppUrl);
		}

		// The profiler switch: five quick taps on the top left corner.
		GameObject fps = Node(c, "FPS", TopLeft, 240, -110, 120, 50, typeof(Text), typeof(MyFPS));
		// The profiler canvas template has sorting order 900, so it draws above canvases with a
		// lower order.
		GameObject profilerCanvas = Node(prefabs, "ProfilerCanvas", Stretch, 0, 0, 0, 0, typeof(Canvas));
		profilerCanvas.Get<Canvas>().sortingOrder = 900;
		Node(profilerCanvas.transform, "FPS", TopRight, -80, -30, 120, 50, typeof(Text), typeof(MyFPS)).Get<Text>().raycastTarget = false;
		GameObject profiler = Node(c, "ProfilerSwitch", TopLeft, 50, -50, 100, 100, typeof(Image), typeof(ProfilerOnOffClick5Times), typeof(StartProfiler));
		// The switch is fully transparent but keeps its Image, which still receives the taps.
		profiler.Get<Image>().color = Color.clear;
		profiler.Get<ProfilerOnOffClick5Times>().GameObjectsToOnOff = new[] { fps };
		profiler.Get<StartProfiler>().profilerCanvas = profilerCanvas.Get<Canvas>();
	}

	/// <summary>The animals of Puzzles in their order, read through its index (which clamps past the last).</summary>
	static string[] Animals()
	{
		int current = Puzzles.CurrentIdx;
		var names = new System.Collections.Generic.List<string>();
		for (int i = 0; ; i++) {
			Puzzles.CurrentIdx = i;
			if (Puzzles.CurrentIdx != i) break;
			names.Add(Puzzles.Current);
		}
		Puzzles.CurrentIdx = current;
		return names.ToArray();
	}

	static Toggle SettingToggle(Transform panel, string name, string key, float y, System.Type setter)
	{
		// The caller's setter component type is added alongside the Toggle and MyToggle.
		GameObject go = Node(panel, name, BottomLeft, 340, y, 120, 80, typeof(Image), typeof(Toggle), setter, typeof(MyToggle));
		Label(panel, key, BottomLeft, 100, y, 160, 60);
		go.Get<MyToggle>().isOnGameObject = Node(go.transform, "On", Stretch, 0, 0, 0, 0, typeof(Image));
		go.Get<MyToggle>().isOffGameObject = Node(go.transform, "Off", Stretch, 0, 0, 0, 0, typeof(Image));
		// The On and Off images take no raycasts, so presses reach the toggle's own Image.
		go.Get<MyToggle>().isOnGameObject.Get<Image>().raycastTarget = go.Get<MyToggle>().isOffGameObject.Get<Image>().raycastTarget = false;
		return go.Get<Toggle>();
	}

	/// <summary>A full-screen popup root that takes the presses around its panel.</summary>
	static GameObject Popup(Transform prefabs, string name, params System.Type[] components)
	{
		// The caller's component list must include Image; otherwise Get<Image>() gives null and
		// the colour line fails. Both callers pass it.
		GameObject popup = Node(prefabs, name, Stretch, 0, 0, 0, 0, components);
		// Half-transparent black over the whole screen; the Image catches presses outside the
		// panel.
		popup.Get<Image>().color = new Color(0, 0, 0, 0.5f);
		return popup;
	}

	static GameObject ParentalGatePopup(Transform prefabs)
	{
		GameObject gate = Popup(prefabs, "ParentalGate", typeof(Image), typeof(MyPopup), typeof(ParentalGate), typeof(BackKeyEvent));
		ParentalGate pg = gate.Get<ParentalGate>();
		Label(gate.transform, "ParentalGateTitle", Top, 0, -150, 1400, 100);
		pg.digitsToEnter = Node(gate.transform, "DigitsToEnter", Top, 0, -260, 1400, 100, typeof(Text)).Get<Text>();
		pg.digitsEntered = Node(gate.transform, "DigitsEntered", Top, 0, -360, 400, 100, typeof(Text)).Get<Text>();
		pg.particleSystem = Particles(gate.transform, "ErrorParticles");
		pg.errorSound = Sound("error", 0.3f);
		GameObject digits = Node(gate.transform, "Digits", Center, 0, -80, 1100, 240, typeof(GridLayoutGroup));
		// Five 200-wide cells with 20 spacing need 5*200 + 4*20 = 1080 of the 1100 width, and two
		// 100-tall rows need 220 of the 240 height. The ten digits therefore sit in 5 columns and
		// 2 rows.
		digits.Get<GridLayoutGroup>().cellSize = new Vector2(200, 100);
		digits.Get<GridLayoutGroup>().spacing = new Vector2(20, 20);
		for (int d = 0; d < 10; d++) {
			GameObject digit = Node(digits.transform, "Digit-" + d, TopLeft, 0, 0, 200, 100, typeof(Image), typeof(Button), typeof(ParentalGateDigit));
			digit.Get<ParentalGateDigit>().digit = d.ToString();
			Node(digit.transform, "Number", Stretch, 0, 0, 0, 0, typeof(Text)).Get<Text>().raycastTarget = false;
			digit.Get<Button>().onClick.AddListener(digit.Get<ParentalGateDigit>().OnButtonPressed);
		}
		// The Cancel button and the back key each get pg.Cancel first and then MyPopup.Close,
		// added in that order.
		Button cancel = Button(gate.transform, "ButtonCancel", Bottom, 0, 120, 300, 100, pg.Cancel, "Cancel");
		cancel.onClick.AddListener(gate.Get<MyPopup>().Close);
		gate.Get<BackKeyEvent>().backKeyEvent.AddListener(pg.Cancel);
		gate.Get<BackKeyEvent>().backKeyEvent.AddListener(gate.Get<MyPopup>().Close);
		return gate;
	}

	static GameObject AboutPopup(Transform prefabs, GameObject gate)
	{
		GameObject about = Popup(prefabs, "About", typeof(Image), typeof(MyPopup), typeof(About), typeof(ParentalGateOpenURL), typeof(BackKeyEvent), typeof(GALogScreen));
		About a = about.Get<About>();
		a.useParentalGate = true;
		about.Get<ParentalGateOpenURL>().parentalGatePrefab = gate;
		about.Get<GALogScreen>().screenName = "About";
		about.Get<BackKeyEvent>().backKeyEvent.AddListener(about.Get<MyPopup>().Close);
		GameObject panel = Node(about.transform, "Panel", Center, 0, 0, 900, 900, typeof(Image));
		// The panel starts at y = -170 and steps 110 per button. The sixth centre is at -720, and
		// its 90-unit height ends at -765 inside the 900-tall panel.
		a.labelVersion = Node(panel.transform, "LabelVersion", Top, 0, -60, 800, 80, typeof(Text)).Get<Text>();
		(string name, string key, UnityEngine.Events.UnityAction click)[] links = {
			("ButtonWebsite", "Website", a.OnWebsiteClick), ("ButtonAllApps", "AllApps", a.OnAllApplicationsClick),
			("ButtonSocial", "Social", a.OnVKontakteClick), ("ButtonEmail", "Email", a.OnEmailClick),
			("ButtonRate", "Rate", a.OnRateClick), ("ButtonPurchase", "Purchase", a.OnPurchaseClick) };
		for (int i = 0; i < links.Length; i++)
			Button(panel.transform, links[i].name, Top, 0, -170 - i * 110, 600, 90, links[i].click, links[i].key);
		// This lookup relies on the Button helper naming the node after links[i].name.
		// "LabelSocial" is the name Label() builds from the key "Social".
		GameObject social = panel.transform.Find("ButtonSocial").gameObject;
		social.AddComponent<LocalizeShowHideObj>().key = "ShowSocial";
		social.transform.Find("LabelSocial").gameObject.AddComponent<DisableIfNotRussian>();
		// The close button has no label key, so it gets no text child.
		Button(panel.transform, "ButtonClose", TopRight, -50, -50, 80, 80, about.Get<MyPopup>().Close);
		return about;
	}
}
