// The host's part: builds the two levels the game's scripts run in, as a scene would hold them.
// Level 0 is the loading level; level 1 is the game level. Art is blank placeholders.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the object trees of two levels and registers them with Host by number: a loading level,
/// and a game level with cameras, player, enemy, menus, windows, shop, missions, road and scenery.
/// Small helpers make and set up objects, and the build methods hand the created objects to the
/// game components' public fields by reference, so each component reaches the others through these
/// links. The static slot counter is shared by every Place call and reset when the game level is
/// built. ServerUrl is read only while BuildGame runs, so it must be set before level 1 is built.
/// </summary>
public static class Levels
{
	/// <summary>Where the game's web server answers (the GameServer stand-in).</summary>
	public static string ServerUrl = "http://127.0.0.1:1/";

	/// <summary>
	/// Program calls this before Host.LoadLevel(0), so both builders are known when the first level
	/// loads.
	/// </summary>
	public static void Register()
	{
		Host.RegisterLevel(0, BuildLoading);
		Host.RegisterLevel(1, BuildGame);
	}

	/// <summary>
	/// Next free spot on the tappable-object grid. Place reads it and then increments it.
	/// </summary>
	static int slot;

	/// <summary>
	/// With a parent, the object is attached and zeroed locally, so a later At offsets it from the
	/// parent's origin. The active flag is set last, so objects built with active false (GameGUI,
	/// PauseMenu, the shop windows) exist from the start but begin switched off.
	/// </summary>
	static GameObject New(string name, Transform parent = null, bool active = true)
	{
		var g = new GameObject(name);
		if (parent) { g.transform.parent = parent; g.transform.localPosition = Vector3.zero; }
		g.active = active;
		return g;
	}

	/// <summary>
	/// Returns the same object so a call can be chained with New or another helper.
	/// </summary>
	static GameObject At(GameObject g, float x, float y, float z)
	{
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	// Each tappable GUI object gets its own place in front of the GUI camera.
	static GameObject Place(GameObject g)
	{
		// Twenty spots per row, 4 units apart, rows 3 units apart: slot 0 goes to (1000, 100, 10),
		// slot 19 to (1076, 100, 10), slot 20 to (1000, 103, 10). This sets the world position, so
		// the parent's place is ignored. GUICamera sits at (1000, 0, 0) and Commands.Screen
		// subtracts its position, so slot 0 is tapped at screen (0, 100).
		g.transform.position = new Vector3(1000 + (slot % 20) * 4, 100 + (slot / 20) * 3, 10);
		slot++;
		return g;
	}

	/// <summary>
	/// The center defaults to the zero vector, so the box sits on the object's origin unless a
	/// center is given.
	/// </summary>
	static BoxCollider Box(GameObject g, Vector3 size, bool trigger = false, Vector3 center = default)
	{
		var b = g.AddComponent<BoxCollider>();
		b.size = size; b.isTrigger = trigger; b.center = center;
		return b;
	}

	/// <summary>
	/// Makes a child holding a TextMesh. The default text is empty, which Commands.Changes does not
	/// report for a path it sees for the first time.
	/// </summary>
	static TextMesh Text(string name, Transform parent, string text = "")
	{
		var t = New(name, parent).AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// The first name becomes the default clip. Each name in clips gets a state whose length is set
	/// to 1 through the indexer, and a caller can change that length afterwards.
	/// </summary>
	static Animation Anim(GameObject g, string clip, params string[] clips)
	{
		var a = g.AddComponent<Animation>();
		a.clip = clip;
		foreach (var c in clips) a[c].length = 1;
		return a;
	}

	/// <summary>
	/// Clips are 1 long unless a length is given. Clips makes one clip per name, each with that
	/// default length.
	/// </summary>
	static AudioClip Clip(string name, float length = 1) => new AudioClip { name = name, length = length };
	static AudioClip[] Clips(params string[] names) => System.Array.ConvertAll(names, n => Clip(n));

	// A window hidden by scale; its clip scales it up when played.
	static GameObject Window(string name, Transform parent = null, string clip = "Show")
	{
		// Zero scale keeps the window invisible. The state is fetched by the clip name that Anim
		// just gave a length of 1, and it scales the window to one when played.
		var w = New(name, parent);
		w.transform.localScale = Vector3.zero;
		var state = Anim(w, clip, clip)[clip];
		state.scales = true;
		state.scale = Vector3.one;
		return w;
	}

	static GameObject Button(string name, Transform parent, GameObject obj, string func, string param = "")
	{
		// Place gives each button its own screen spot whatever its parent. TouchSendMessage holds
		// the target object, the function to call on it and a string parameter. The Back child
		// gets a renderer, and the 3 by 1.5 box is what a tap hits.
		var g = Place(New(name, parent));
		var t = g.AddComponent<TouchSendMessage>();
		t.Obj = obj; t.Func = func; t.Param = param;
		t.Back = New("Back", g.transform);
		t.Back.AddComponent<Renderer>();
		t.GrowScale = 1.2f;
		Box(g, new Vector3(3, 1.5f, 1));
		return g;
	}

	// A scrolled list: the Lister on the holder, its child "Lister" moves; buttons sit in that child.
	static Transform List(string name, Transform parent, int column, bool autoScroll = false)
	{
		// The holder goes to x = 1100 + column * 10, so column 0 is at 1100 and column 3 at 1130,
		// all at y 0. That is below the y 100 start of Place's grid, so lists and placed buttons
		// do not overlap.
		var g = New(name, parent);
		g.transform.position = new Vector3(1100 + column * 10, 0, 10);
		var l = g.AddComponent<Lister>();
		l.ScrolEnable = autoScroll;
		// A background behind the buttons and where they can scroll to, so that a drag leaving a
		// button still scrolls.
		Box(g, new Vector3(4, 60, 1), false, new Vector3(0, -10, 1));
		// Callers get the inner "Lister" child, so the buttons they add move with it when the list
		// scrolls.
		return New("Lister", g.transform).transform;
	}

	static GameObject ListButton(string name, Transform list, int index)
	{
		// Items step 2 units down per index: index 0 at y 0, index 3 at y -6. With boxes 1.5 tall
		// this leaves a 0.5 gap between items.
		var g = At(New(name, list), 0, -2 * index, 0);
		Box(g, new Vector3(3, 1.5f, 1));
		return g;
	}

	static void BuildLoading()
	{
		// The bar's transform is handed to LoadGame as its LoadingBar.
		var bar = New("LoadingBar");
		New("Loading").AddComponent<LoadGame>().LoadingBar = bar.transform;
	}

	static void BuildGame()
	{
		// Resetting slot makes every build of this level put each button on the same spot.
		slot = 0;
		// Commands looks this object up by the name GUICamera to turn world positions into screen
		// positions, and its x of 1000 matches Place's grid origin.
		var guiCamera = At(New("GUICamera"), 1000, 0, 0);
		guiCamera.AddComponent<Camera>();
		// The GUI camera is also the TouchManager's extra camera.
		guiCamera.AddComponent<TouchManager>().ExtraCameras = new[] { guiCamera.GetComponent<Camera>() };

		// The player and what follows it.
		var player = At(New("Player"), 0, 1, 0);
		player.tag = "Player";
		player.AddComponent<CharacterController>();
		player.AddComponent<AudioSource>();
		var camTarget = At(New("CamTarget", player.transform), 0, 2, 0);
		Anim(camTarget, "CamTargetGo", "CamTargetGo");
		var model = New("Model", player.transform);
		Anim(model, "Hello", "Run", "Jump", "Tiger", "Right", "Left", "GhaliIdle", "GhaliLeft", "GhaliRight", "Hello", "look", "Die");
		// "Hello" appears twice in the list and Anim gave every state a length of 1, so the longer
		// length is set afterwards.
		model.animation["Hello"].length = 2;
		var cart = New("kaleske", player.transform);
		// An inactive inner kaleske with its own clips sits inside the outer kaleske under the
		// player.
		Anim(New("kaleske", cart.transform, false), "KalaskeIdle", "KalaskeIdle", "KalaskeLeft", "KalaskeRight");
		Anim(New("Ghali", player.transform), "Idle", "Idle", "Left", "Right");
		Anim(New("CoinStar", player.transform), "CoinStar", "CoinStar");
		var motor = player.AddComponent<Motor>();
		motor.Running = false;
		motor.temp = New("Temp").transform;
		motor.JumpSound = Clip("jump");

		var enemy = At(New("Enemy"), 0, 1, -6);
		enemy.tag = "Enemy";
		enemy.AddComponent<Enemy>().target = player.transform;

		var mainCamera = At(New("MainCamera"), 0, 6, -10);
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		Anim(mainCamera, "CamIntro", "CamIntro");
		mainCamera.AddComponent<SmoothFollow>().target = camTarget.transform;

		var playerShadow = new Texture { name = "PlayerShadow" };
		var cartShadow = new Texture { name = "KaleskeShadow" };
		var shadow = New("Shadow");
		shadow.AddComponent<Renderer>();
		var sh = shadow.AddComponent<Shadow>();
		sh.target = player.transform; sh.PlayerShadow = playerShadow; sh.KaleskeShadow = cartShadow;
		var shadow1 = New("Shadow1");
		shadow1.AddComponent<Renderer>();
		var sh1 = shadow1.AddComponent<Shadow1>();
		sh1.target = player.transform; sh1.PlayerShadow = playerShadow; sh1.KaleskeShadow = cartShadow;

		var gmObj = New("GameManager");
		var menuObj = New("MenuManager");
		var shopObj = New("ShopManager");
		var sound = New("SoundManager");
		var missionObj = New("MissionManager");

		// The menu.
		var menu = New("Menu");
		// The default clip name is empty. Menu-Hide is shortened to 0.5 below, while the panel
		// clips keep a length of 1.
		Anim(menu, "", "Menu-Hide", "ShowSettings", "HideSettings", "ShowMissions", "HideMissions", "ShowInfo", "HideInfo", "ShowAwards", "HideAwards", "ShowHelp", "HideHelp");
		menu.animation["Menu-Hide"].length = 0.5f;
		At(New("Logo", menu.transform), 0, 3, 0).AddComponent<Rotate>().RotationVector = new Vector3(0, 90, 0);
		var highScore = Text("HighScore", menu.transform, " :بهترین");
		Button("Play", menu.transform, menuObj, "PlayGame");
		// Each name gets a Show and a Hide button that call the same function on MenuManager, told
		// apart only by the parameter "Show" or "Hide".
		foreach (var panel in new[] { "Settings", "Misiions", "Info", "Awards", "Helps" })
		{
			Button(panel + "Show", menu.transform, menuObj, panel, "Show");
			Button(panel + "Hide", menu.transform, menuObj, panel, "Hide");
		}
		var settings = New("SettingsPanel", menu.transform);
		Button("Music", settings.transform, menuObj, "ToggleMusic");
		Button("Sound", settings.transform, menuObj, "ToggleSound");
		var musicTick = New("MusicTick", settings.transform);
		var soundTick = New("SoundTick", settings.transform);
		// Both buttons call ResetGame and differ only in the parameter "1" or "0".
		Button("ResetYes", settings.transform, menuObj, "ResetGame", "1");
		Button("ResetNo", settings.transform, menuObj, "ResetGame", "0");
		Button("Register", menu.transform, menuObj, "WantRegister");
		Button("Scores", menu.transform, menuObj, "WantGetScores");
		var missions = New("MissionsPanel", menu.transform);
		var boxes = new TextMesh[3];
		for (int i = 0; i < 3; i++) boxes[i] = Text("Mission" + i, missions.transform);
		var multiply = Text("Multiply", missions.transform);
		var multiply1 = Text("NextMultiply", missions.transform);
		var info = New("InfoMenu", menu.transform);
		// Column 0 with autoScroll on; the text is placed inside the list's moving child.
		var infoList = List("Lister", info.transform, 0, true);
		var infoText = New("Text", infoList);
		infoText.AddComponent<TextMesh>();
		var multi = infoText.AddComponent<MultiLineTestText>();
		multi.s1 = "ي"; multi.e1 = "ی";
		multi.Text = new[] { "يک بازی دوندگی", "سکه جمع کن" };
		var awards = New("AwardsPanel", menu.transform);

		// The game GUI, shown when a run starts.
		var gameGui = New("GameGUI", null, false);
		Anim(gameGui, "GUI Show", "GUI Show");
		var coinsText = Text("Coins", gameGui.transform);
		var scoreText = Text("Score", gameGui.transform);
		var itemTexts = new TextMesh[2];
		string[] items = { "Jet", "Magnet" };
		for (int i = 0; i < 2; i++)
		{
			// The parameter is the item's index, so UseJet sends "0" and UseMagnet sends "1" to
			// ShopManager.UseItem. The Count text under each button is passed on to the shop as
			// ItemsGUIText.
			var use = Button("Use" + items[i], gameGui.transform, shopObj, "UseItem", i.ToString());
			Anim(use, "GuiIn", "GuiIn", "GuiOut");
			itemTexts[i] = Text("Count", use.transform);
		}
		// With a back, an inactive NameBack is made under GameGUI and an active bar goes inside
		// it. Without one, the bar sits directly under GameGUI and is created inactive, because
		// withBack also sets its active flag.
		Transform Bar(string name, bool withBack)
		{
			var back = withBack ? New(name + "Back", gameGui.transform, false).transform : gameGui.transform;
			return New(name, back, withBack).transform;
		}
		var magnetBar = Bar("MagnetBar", true);
		var flyBar = Bar("FlyBar", true);
		var kaleskeBar = Bar("KaleskeBar", true);
		var extraBar = Bar("ExtraBar", false);
		extraBar.gameObject.active = false;

		var pause = New("PauseMenu", null, false);
		var pauseTexts = new TextMesh[3];
		// These mission texts share names with the menu's, but they sit under PauseMenu, so their
		// paths are different.
		for (int i = 0; i < 3; i++) pauseTexts[i] = Text("Mission" + i, pause.transform);
		Button("Home", pause.transform, menuObj, "GoHome");
		Button("Restart", pause.transform, menuObj, "Restart");

		var waiting = Window("WaitingWindow");
		Text("Text", waiting.transform);
		var update = Window("UpdateWindow");
		// Yes has no TouchSendMessage. It gets a grid spot, a UrlBTN and a box of the same size as
		// a button's.
		var yes = Place(New("Yes", update.transform));
		yes.AddComponent<UrlBTN>();
		Box(yes, new Vector3(3, 1.5f, 1));
		Button("No", update.transform, gmObj, "HideUpdateWindow");
		var exit = Window("ExitWindow");
		Text("Text", exit.transform);
		Button("Exit", exit.transform, gmObj, "Exit");
		Button("Cancel", exit.transform, gmObj, "HideExitWindow");
		var register = Window("RegisterWindow");
		Button("Send", register.transform, gmObj, "RegisterBTN");
		// The Tick object is a child of the Check button, and the GameManager gets the Tick
		// itself. The score warning below repeats this for FirstMenuManager.
		var gmCheck = New("Tick", Button("Check", register.transform, gmObj, "ToggleShowWarning").transform);
		Button("Cancel", register.transform, gmObj, "HideRegisterWindow");
		// User names are limited to 12 characters and phone numbers to 11.
		var userName = TextField("UserName", register.transform, 12);
		var phone = TextField("PhoneNumber", register.transform, 11);
		var scoreWarning = Window("GetScoreWarning");
		Button("Ok", scoreWarning.transform, menuObj, "GetScoresBTN");
		var fmmCheck = New("Tick", Button("Check", scoreWarning.transform, menuObj, "ToggleShowWarning").transform);
		Button("Cancel", scoreWarning.transform, menuObj, "HideGetScoreWarning");

		var keyboard = New("KeyBoard").AddComponent<KeyBoard>();
		keyboard.FocusObj = New("FocusMarker").transform;

		var gm = gmObj.AddComponent<GameManager>();
		gmObj.AddComponent<AudioSource>().clip = Clip("Music");
		gm.CoinSounds = Clips("coin");
		gm.DieSound = Clip("die");
		gm.MagicSound = Clip("magic");
		gm.CoinsText = coinsText; gm.ScoreText = scoreText;
		gm.MagnetBar = magnetBar; gm.FlyBar = flyBar; gm.KaleskeBar = kaleskeBar; gm.ExtraBar = extraBar;
		gm.WaitingWindow = waiting; gm.UpdateWindow = update; gm.ExitWindow = exit; gm.RegisterWindow = register;
		gm.ShowWarningCheck = gmCheck;
		gm.ExitTexts = new[] { "مطمئنی میخوای بری؟", "داری میری؟" };
		gm.UserNameText = userName; gm.PhoneNumberText = phone;

		var snd = sound.AddComponent<SoundManager>();
		sound.AddComponent<AudioSource>();
		snd.salam = Clips("salam1", "salam2");
		snd.StartPlaying = Clips("start");
		snd.akh = Clips("akh");
		snd.yoohoo = Clips("yoohoo");
		snd.fly = Clips("fly");
		snd.kalseke = Clips("kalseke");
		snd.die = Clips("dieVoice");
		snd.Pick = Clips("pick");
		snd.BeforeExit = Clips("beforeExit1", "beforeExit2");
		// The exit clip is 1.5 long. All other sound clips keep the default length of 1.
		snd.Exit = new[] { Clip("exit", 1.5f) };
		snd.others = new AudioClip[0];

		var mm = missionObj.AddComponent<MissionManager>();
		// Three entries in each array, the same count as the TextBoxes and PauseTexts.
		mm.jumpThis = new int[3]; mm.jumpTotal = new int[3]; mm.crowlThis = new int[3]; mm.crowlTotal = new int[3];
		mm.tripThis = new float[3]; mm.tripTotal = new float[3];
		mm.Texts = new string[3];
		mm.TextBoxes = boxes; mm.PauseTexts = pauseTexts;
		mm.MultiplyText = multiply; mm.MultiplyText1 = multiply1;
		mm.NothingText = "انجام شد"; mm.OneText = "یکی مونده";
		// Nine rows of three goal texts; the loop below turns row i into Missions[i] with text1 to
		// text3.
		string[,] goals =
		{
			{ "سکه جمع کن", "جت بردار", "بپر" },
			{ "خم شو", "سکه خرج کن", "سکه جمع کن" },
			{ "پرواز کن", "بدو", "سکه جمع کن" },
			{ "سکه جمع کن", "آهنربا بگیر", "در خط چپ بدو" },
			{ "سکه جمع کن", "جت بردار", "بپر" },
			{ "سکه جمع کن", "آهنربا بگیر", "در خط راست بدو" },
			{ "پرواز کن", "در خط وسط بپر", "سکه جمع کن" },
			{ "خم شو", "سکه خرج کن", "سکه جمع کن" },
			{ "در خط وسط خم شو", "در خط وسط بپر", "در خط وسط بدو" },
		};
		mm.Missions = new Mission[9];
		for (int i = 0; i < 9; i++) mm.Missions[i] = new Mission { text1 = goals[i, 0], text2 = goals[i, 1], text3 = goals[i, 2] };

		var fmm = menuObj.AddComponent<FirstMenuManager>();
		fmm.Menu = menu; fmm.GameGUI = gameGui; fmm.PauseMenu = pause;
		fmm.MusicC = musicTick; fmm.SoundC = soundTick;
		fmm.WaitText = new[] { "در حال دریافت" };
		fmm.HighScoreText = highScore;
		fmm.GetScoreWarningWindow = scoreWarning; fmm.ShowWarningCheck = fmmCheck;

		// The shop gets the item count texts and the same WaitingWindow the GameManager holds.
		BuildShop(shopObj, itemTexts, waiting);

		var net = New("IntenetCheck").AddComponent<IntenetCheck>();
		// The URLs are built here from ServerUrl, so changing it after this level is built has no
		// effect on them. Program keys its server replies as "KG/" plus the argument name, which
		// matches these paths.
		net.RegisterUrl = ServerUrl + "KG/Register.php";
		net.WorkCheckUrl = ServerUrl + "KG/CanWork.php";
		net.UpdateUrl = ServerUrl + "KG/Update.php";
		net.BuyUrl = ServerUrl + "KG/Buy.php";

		// The awards panel is passed in so the daily item counters are placed inside it.
		BuildRoad(awards.transform);
		BuildScenery();
		New("FPS").AddComponent<FPS>();
	}

	static TestText TextField(string name, Transform parent, int maxLen)
	{
		// An input field is placed like a button and takes taps through its box. TestText gets the
		// length limit and two character replacement pairs, and SetFocus is added alongside.
		var g = Place(New(name, parent));
		g.AddComponent<TextMesh>();
		var t = g.AddComponent<TestText>();
		t.MaxLen = maxLen;
		t.Replace = new[] { new Replacements { f = "ي", e = "ی" }, new Replacements { f = "ك", e = "ک" } };
		g.AddComponent<SetFocus>();
		Box(g, new Vector3(3, 1.5f, 1));
		return t;
	}

	static void BuildShop(GameObject shopObj, TextMesh[] itemTexts, GameObject waiting)
	{
		var shop = shopObj.AddComponent<ShopManager>();
		shop.MyItems = new[] { new Item { name = "Jet", price = 300 }, new Item { name = "Magnet", price = 200 }, new Item { name = "Jump", price = 250 } };
		shop.ItemsGUIText = itemTexts;
		shop.f1 = "ي"; shop.e1 = "ی";
		shop.Texts = new[] { " :امتیاز", " :سکه", " :زمان", "آخرین به روز رسانی" };
		shop.WaitingText = "در حال خرید";
		shop.RegisterText = "در حال ثبت";
		// Inside this class the name Window refers to the static helper method, so global:: is
		// needed to reach the type.
		shop.window = global::Window.off;

		var btns = New("BTNs");
		// The names are indexed by window number. Only 1, 2, 3, 4 and 6 get buttons, so Frame (0)
		// and ScoreWindow (5) have no ShowWindow button. Each button sends its index as text, for
		// example "6" for Earn.
		string[] names = { "", "Characters", "Shop", "CoinPacks", "HighScores", "", "Earn" };
		foreach (int i in new[] { 1, 2, 3, 4, 6 }) Button(names[i], btns.transform, shopObj, "ShowWindow", i.ToString());
		shop.BTNs = btns;

		var windows = new GameObject[7];
		windows[0] = New("Frame", shopObj.transform, false);
		shop.CoinsText = Text("Coins", windows[0].transform);
		Button("Close", windows[0].transform, shopObj, "Exit");

		// Characters: the carousel turns the wheel; its grandparent is the shop.
		windows[1] = New("CharacterWindow", shopObj.transform, false);
		// Wheel and Carousel share one world position. The wide, flat box on Carousel is where
		// drags land, and RotateCar turns the Wheel.
		var wheel = New("Wheel", windows[1].transform);
		wheel.transform.position = new Vector3(1300, 0, 10);
		var carousel = New("Carousel", windows[1].transform);
		carousel.transform.position = new Vector3(1300, 0, 10);
		Box(carousel, new Vector3(240, 20, 1));
		var rotate = carousel.AddComponent<RotateCar>();
		rotate.speed = 300;
		rotate.Obj = wheel;
		rotate.Characters = new GameObject[5];
		shop.Characters = new Character[5];
		string[] charNames = { "Kaveh", "Sara", "Rostam", "Tahmineh", "Arash" };
		int[] prices = { 0, 1000, 2000, 3000, 5000 };
		for (int i = 0; i < 5; i++)
		{
			var c = New(charNames[i], wheel.transform);
			// Each character sits 2 units from the wheel's center, turned -72 degrees per index
			// about y. Index 0 is at (0, 0, -2), and the five together go once around the circle.
			c.transform.localPosition = Quaternion.Euler(0, -72 * i, 0) * new Vector3(0, 0, -2);
			Anim(c, "idle", "idle", "jump");
			rotate.Characters[i] = c;
			// Only index 0 starts unlocked, and its price is 0.
			shop.Characters[i] = new Character { name = charNames[i], Desc = "دونده شماره " + (i + 1), price = prices[i], Unlocked = i == 0, Obj = c };
		}
		shop.CharacterTexts = new TextMesh[4];
		string[] charTexts = { "State", "Name", "Desc", "Price" };
		// CharacterTexts are filled in the order State, Name, Desc, Price.
		for (int i = 0; i < 4; i++) shop.CharacterTexts[i] = Text(charTexts[i], windows[1].transform);
		Button("Select", windows[1].transform, shopObj, "SelectCharacter");

		windows[2] = New("ShopWindow", shopObj.transform, false);
		var shopList = List("ShopList", windows[2].transform, 1);
		var goods = new[] { "Jet", "Magnet", "Jump", "Skip", "Upgrade00", "Upgrade01", "Upgrade02" };
		int[] goodPrices = { 300, 200, 250, 1000, 1000, 1000, 1000 };
		for (int i = 0; i < goods.Length; i++)
		{
			var b = ListButton(goods[i], shopList, i);
			var ib = b.AddComponent<ItemBTN>();
			ib.myItem = new Item { name = goods[i], price = goodPrices[i] };
			// The first four goods are plain items. From index 4 each one is an upgrade:
			// Upgrade02, at index 6, gets UpgradeIndex 2, five level markers L1 to L5 and a price
			// text, and sits at y -12 in the list.
			if (i < 4) continue;
			ib.UpgradeIndex = i - 4;
			for (int l = 1; l <= 5; l++) New("L" + l, b.transform).AddComponent<Renderer>();
			Text("price", b.transform);
		}

		windows[3] = New("CoinWindow", shopObj.transform, false);
		var coinList = List("CoinList", windows[3].transform, 2);
		for (int i = 0; i < 2; i++)
		{
			var pack = ListButton("Pack" + (i + 1), coinList, i).AddComponent<CoinBuy>();
			// Both packs send the same code. The first sends once and the second three times.
			pack.CoinBuyCode = "111";
			pack.SendTimes = i == 0 ? 1 : 3;
		}

		windows[4] = New("HighScoreWindow", shopObj.transform, false);
		shop.ScoreTextMesh = Text("Scores", windows[4].transform);
		shop.AwardsTextMesh = Text("Awards", windows[4].transform);
		shop.LastUpdateTextMesh = Text("LastUpdate", windows[4].transform);
		Button("Register", windows[4].transform, shopObj, "WantRegisterThis");

		windows[5] = New("ScoreWindow", shopObj.transform, false);
		var score = windows[5].AddComponent<ScoreWindow>();
		windows[5].AddComponent<AudioSource>();
		score.scoreTxt = Text("Score", windows[5].transform);
		score.thisCoinsTxt = Text("Coins", windows[5].transform);
		score.TcoinsTxt = Text("TotalCoins", windows[5].transform);
		score.CoinSound = Clip("countCoin");
		Button("Home", windows[5].transform, shopObj, "Exit");
		Button("Again", windows[5].transform, shopObj, "ResetGame");
		Button("Register", windows[5].transform, shopObj, "WantRegisterThis");

		// Each offer button points back at the EarnWindow holding the EarnCoinManager, with
		// parameters "1" to "3".
		windows[6] = New("EarnWindow", shopObj.transform, false);
		var earn = windows[6].AddComponent<EarnCoinManager>();
		var earnList = List("EarnList", windows[6].transform, 3);
		earn.Btns = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			var b = ListButton("Offer" + (i + 1), earnList, i);
			var e = b.AddComponent<EarnBTN>();
			e.EarnObj = windows[6];
			e.Param = (i + 1).ToString();
			earn.Btns[i] = b;
		}
		// The seven windows are indexed by the numbers the BTNs send to ShowWindow.
		shop.Windows = windows;

		// NoCashWindow is shown by its own clip name instead of the default Show.
		shop.NoCashWindow = Window("NoCashWindow", shopObj.transform, "ShowWindowNoCash");
		shop.WaitingWindow = waiting;
		var waitingScore = Window("WaitingWindowScore", shopObj.transform);
		Text("Text", waitingScore.transform);
		shop.WaitingWindowScore = waitingScore;
		// This RegisterWindow sits under ShopManager, separate from the root RegisterWindow the
		// GameManager uses, so Commands paths tell them apart: "RegisterWindow/Send" versus
		// "ShopManager/RegisterWindow/Send".
		var register = Window("RegisterWindow", shopObj.transform);
		Button("Send", register.transform, shopObj, "RegisterThisBTN");
		shop.ShowWarningCheck = New("Tick", Button("Check", register.transform, shopObj, "ToggleShowWarning").transform);
		Button("Cancel", register.transform, shopObj, "HideRegisterWindow");
		shop.UserNameText = TextField("UserName", register.transform, 12);
		shop.PhoneNumberText = TextField("PhoneNumber", register.transform, 11);
		shop.RegisterWindow = register;
	}

	// The road: a first segment that adds itself on start, and segment prefabs, 30 long each.
	static void BuildRoad(Transform awards)
	{
		var road = New("RoadManager").AddComponent<RoadManager>();
		// The create point is 30 ahead, one segment length, the same distance as each segment's CT
		// child.
		road.CreateTransform = At(New("CreatePoint"), 0, 0, 30).transform;
		road.Ps = new List<GameObject>();
		var way = New("Waypoint").AddComponent<Waypoint>();
		way.Waydots = new List<Transform> { At(New("StartDot"), 0, 1, 0).transform };

		// Road0 sits at the root rather than with the prefabs and is the only segment with
		// AddOnStart. Its Dots get a WayPointsDots.
		var first = Segment("Road0", null, true, true);
		first.transform.Find("Dots").gameObject.AddComponent<WayPointsDots>();
		Coin(first, 0, 1, 4); Coin(first, 0, 1, 6);
		Pickup(first, "Magnet", 0, 10).AddComponent<MagnetTrigger>();
		Coin(first, 3, 1, 16); Coin(first, 3, 1, 18);

		// Every later segment is built under Host.Prefabs, split below into easy, normal and fly
		// pools.
		var prefabs = Host.Prefabs;
		var easyA = Segment("EasyA", prefabs, true, false);
		Coin(easyA, 0, 1, 8); Coin(easyA, -3, 1, 12);
		Pickup(easyA, "Jet", 0, 20).AddComponent<JetTrigger>().mode = CtrlMode.fly;
		var easyB = Segment("EasyB", prefabs, true, false);
		Coin(easyB, 0, 1, 8); Coin(easyB, 3, 1, 12);
		Pickup(easyB, "Cart", 0, 16).AddComponent<JetTrigger>().mode = CtrlMode.kaleske;
		var daily = Pickup(easyB, "Daily", 0, 24);
		daily.AddComponent<Renderer>();
		daily.AddComponent<DailyObjectTrigger>();
		var turn = Pickup(easyB, "Turn", 0, 26);
		turn.transform.localRotation = Quaternion.Euler(0, 90, 0);
		turn.AddComponent<TriggerTurn>();
		var hard = Segment("Hard", prefabs, true, false);
		Coin(hard, -3, 1, 10); Coin(hard, 3, 1, 20);
		Pickup(hard, "ExtraJump", 0, 15).AddComponent<JetTrigger>().mode = CtrlMode.extraJump;
		// End is the only pooled segment built with CreateNextPattern false.
		var end = Segment("End", prefabs, false, false);
		Coin(end, 0, 1, 10);
		var flyA = Segment("FlyA", prefabs, true, false);
		Coin(flyA, 0, 13, 10); Coin(flyA, 0, 13, 20);
		road.EasyPatterns = new[] { easyA, easyB };
		road.Patterns = new[] { hard, end };
		road.FlyPatterns = new[] { flyA };

		// Daily picks Items[DayOfYear % 3], so with three fruits day 1 shows 7Pear and day 3 shows
		// 7Apple.
		var d = New("Daily").AddComponent<Daily>();
		var sun = New("Sun", prefabs);
		Anim(New("Sun", sun.transform), "ItemSunIdle", "ItemSunIdle", "ItemSunDestroy");
		d.SunMDL = sun;
		string[] fruits = { "7Apple", "7Pear", "7Grape" };
		d.Items = new DailyItem[3];
		for (int i = 0; i < 3; i++)
		{
			var mdl = New(fruits[i], prefabs);
			mdl.AddComponent<Renderer>();
			// Each item's counter goes into the awards panel as Daily0 to Daily2. Daily.ShowText
			// writes it as picked/10.
			d.Items[i] = new DailyItem { Name = fruits[i], MDL = mdl, tex = new Texture2D { name = fruits[i] }, TotalCount = 10, Text = Text("Daily" + i, awards) };
		}
	}

	static GameObject Segment(string name, Transform parent, bool createNext, bool addOnStart)
	{
		var root = New(name, parent);
		// Dots d1 to d3 sit at z 10, 20 and 30, and CT marks the far end at z 30.
		At(New("CT", root.transform), 0, 0, 30);
		var dots = New("Dots", root.transform);
		for (int i = 1; i <= 3; i++) At(New("d" + i, dots.transform), 0, 1, 10 * i);
		// A road 10 wide and 34 long, centered at z 15, spans z -2 to 32, a little past both ends
		// of the 30-long segment. Its top is at y 0.
		Box(New("Road", root.transform), new Vector3(10, 1, 34), false, new Vector3(0, -0.5f, 15));
		var trigger = New("Trigger", root.transform);
		var p = trigger.AddComponent<Pattern>();
		p.Dots = dots.transform; p.AddOnStart = addOnStart; p.CreateNextPattern = createNext;
		// Tall, so that a flying player passes through it too. It reaches back over the end of the
		// segment before, so its dots are added before the player runs out of them, and on past its
		// own end, so the player leaving it is already on the next segment.
		Box(trigger, new Vector3(10, 40, 36), true, new Vector3(0, 15, 14));
		return root;
	}

	static GameObject Pickup(GameObject segment, string name, float x, float z)
	{
		// A trigger 1 by 2 by 1, set at height 1 over the given lane and distance.
		var g = At(New(name, segment.transform), x, 1, z);
		Box(g, new Vector3(1, 2, 1), true);
		return g;
	}

	static void Coin(GameObject segment, float x, float y, float z)
	{
		// Coins use the same trigger size as pickups. CoinTrigger counts the coin and destroys it
		// when the player touches it.
		var g = At(New("Coin", segment.transform), x, y, z);
		Box(g, new Vector3(1, 2, 1), true);
		g.AddComponent<Renderer>();
		g.AddComponent<CoinTrigger>();
	}

	static void BuildScenery()
	{
		var day = New("DayLight").AddComponent<DayLight>();
		day.mm = new Material { name = "Sky" };
		// A single sky object, with a day and a night material.
		day.Objects = new[] { new DaylightObject { o = New("Sky"), DayMat = new Material { name = "Day" }, NightMat = new Material { name = "Night" } } };

		// Scenery sits 20 to the side, with three trees at z 0, 10 and 20 that ColorChanger
		// recolors with one of two materials.
		var scenery = At(New("Scenery"), 20, 0, 0);
		var models = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			models[i] = At(New("Tree", scenery.transform), 0, 0, 10 * i);
			models[i].AddComponent<Renderer>();
		}
		var colors = New("ColorChanger").AddComponent<ColorChanger>();
		colors.Models = models;
		colors.Textures = new[] { new Material { name = "Green" }, new Material { name = "Autumn" } };

		// A prefab tree with a Leaves renderer. MdlReplace pairs it with the Scenery object by
		// index.
		var tree = New("Tree", Host.Prefabs);
		New("Leaves", tree.transform).AddComponent<Renderer>();
		var replace = New("MdlReplace").AddComponent<MdlReplace>();
		replace.Sources = new[] { tree };
		replace.Targets = new[] { scenery };
	}
}
