/*
 * Covers the startup online checks, exit window, daily item, text fields, scrolling lists, touch
 * buttons, scenery helpers and turn triggers. Server.Replies scripts the server answers,
 * AndSide.Requests records native calls, and Host.Frame, Wait and LoadLevel advance the game.
 * Input.SetPointer feeds raw pointer positions, which ScreenOf computes relative to the GUI
 * camera. Several tests narrow RoadManager.p.EasyPatterns to one pattern so the road, and the
 * objects the test waits for, are predictable.
 */
using System.Linq;
using UnityEngine;
using UnityPersianPatcher;
using Xunit;

public class WorldTests : Play
{
	const string Goods = "ShopManager/ShopWindow/ShopList/Lister/";

	/// <summary>
	/// Offset from the GUI camera, used as a pointer position for Input.SetPointer.
	/// </summary>
	static Vector3 ScreenOf(string path) => Find(path).transform.position - Find("GUICamera").transform.position;

	[Fact]
	public void OnlineChecks_RegisterOnce_NewerUpdateOpensItsAddress()
	{
		// The reply holds a version and an address separated by '#', and the test expects it to
		// count as newer.
		Server.Replies["KG/Update.php"] = "2#http://127.0.0.1/new";
		// Counted before start so the test can check that exactly one Register is sent, and that
		// it is not repeated after a reload once Intered is 1.
		int registered = Received("KG/Register.php").Count;
		StartGame();
		Assert.Equal(registered + 1, Received("KG/Register.php").Count);
		Assert.Equal(1, PlayerPrefs.GetInt("Intered", 0));
		Assert.True(Played("play UpdateWindow Show"));
		// The test expects Yes to open the address and leave a balance of 600.
		Tap("UpdateWindow/Yes");
		Assert.Equal("http://127.0.0.1/new", Application.lastURL);
		Assert.Equal(600, StaticsVars.MyCoins);
		Host.LoadLevel(1);
		Wait(0.5f);
		Assert.Equal(registered + 1, Received("KG/Register.php").Count);
	}

	[Fact]
	public void OnlineChecks_SameVersionAndOkChangeNothing_Blocknot13QuitsNowAndAtTheNextStart()
	{
		// With default replies there is no update window, no quit and no CanWork key.
		StartGame();
		Assert.False(Played("play UpdateWindow Show"));
		Assert.False(Application.isQuitting || PlayerPrefs.HasKey("CanWork"));
		// blocknot13 saves CanWork = 0 within 0.3 s, but the quit comes only in the next 0.3 s.
		Server.Replies["KG/CanWork.php"] = "blocknot13";
		Host.LoadLevel(1);
		Wait(0.3f);
		Assert.Equal(0, PlayerPrefs.GetInt("CanWork", 1));
		Assert.False(Application.isQuitting);
		Wait(0.3f);
		Assert.True(Application.isQuitting);
		// Even with an ok reply, the saved CanWork = 0 makes the next start print Quit on its
		// first frame.
		Server.Replies["KG/CanWork.php"] = "ok";
		Host.Log.Clear();
		Host.LoadLevel(1);
		Host.Frame();
		Assert.True(Printed("Quit"));
	}

	[Fact]
	public void Exit_EscapeOpensTheWindow_CancelHidesIt_ExitQuitsAfterTheClip()
	{
		StartGame();
		Tap("Menu/HelpsHide");
		Key("escape");
		Assert.True(Played("play ExitWindow Show"));
		// The clip name ends in a 1-based digit, so sound[^1] − '1' gives a 0-based index; for
		// example "beforeExit2" picks ExitTexts[1].
		string sound = Host.Events.Single(e => e.StartsWith("sound beforeExit"));
		Assert.Equal(PersianCharacterPatcher.Patch(GameManager.p.ExitTexts[sound[^1] - '1']), Text("ExitWindow/Text"));
		// CanExit stays false while the window is open, and Cancel restores it.
		Assert.False(StaticsVars.CanExit);
		Tap("ExitWindow/Cancel");
		Assert.True(StaticsVars.CanExit);
		Assert.Null(Playing("ExitWindow"));
		Key("escape");
		Tap("ExitWindow/Exit");
		Assert.True(Played("sound exit"));
		// The quit happens between 1.55 s and 1.65 s after Exit, and not before.
		Wait(1.55f);
		Assert.False(Application.isQuitting);
		Wait(0.1f);
		Assert.True(Application.isQuitting && Printed("bye"));
	}

	[Fact]
	public void Daily_TouchingTodaysItemPlaysTheSunAndCountsIt()
	{
		Host.LoadLevel(1);
		RoadManager.p.EasyPatterns = new[] { RoadManager.p.EasyPatterns[1] };
		Wait(3.5f);
		// Today's index selects both the panel label and the Challenges key.
		int i = Daily.p.Today();
		Tap("Menu/HelpsHide");
		Tap("Menu/Play");
		// Until polls for up to 20 s.
		Assert.True(Until(() => Played("play Sun(Clone)/Sun ItemSunDestroy"), 20));
		Assert.Equal("1/10", Text("Menu/AwardsPanel/Daily" + i));
		Assert.Equal(1, PlayerPrefs.GetInt("Challenges" + i, 0));
		// The count survives a reload.
		Host.LoadLevel(1);
		Wait(0.1f);
		Assert.Equal("1/10", Text("Menu/AwardsPanel/Daily" + i));
	}

	[Fact]
	public void Daily_TodaysItemWithoutAModelIsPassedWithoutASun()
	{
		StartRun(() =>
		{
			RoadManager.p.EasyPatterns = new[] { RoadManager.p.EasyPatterns[1] };
			// With no model there is no sun; reaching the turn trigger shows the spot was passed.
			Daily.p.Items[Daily.p.Today()].MDL = null;
		});
		Assert.True(Until(() => Find("EasyB(Clone)/Turn").GetComponent<TriggerTurn>().inTrigger, 15));
		Assert.False(Played("play Sun(Clone)/Sun ItemSunDestroy"));
	}

	[Fact]
	public void TextInput_TapOpensTheKeyboardAndTypingFillsTheField()
	{
		StartGame();
		Tap("Menu/Register");
		Tap("RegisterWindow/UserName");
		Assert.True(TouchScreenKeyboard.visible);
		// The focus marker is moved to the tapped field's height.
		Assert.Equal(Find("RegisterWindow/UserName").transform.position.y, Find("FocusMarker").transform.position.y);
		Type("علي");
		Assert.Equal(PersianCharacterPatcher.Patch("علی"), Text("RegisterWindow/UserName"));
	}

	[Fact]
	public void TextInput_TextLongerThanMaxLenIsIgnored()
	{
		StartGame();
		Tap("Menu/Register");
		Tap("RegisterWindow/PhoneNumber");
		// 11 characters are accepted, and a 12-character entry is ignored, keeping the previous
		// text.
		TouchScreenKeyboard.current.text = "09121234567";
		Host.Frame();
		Assert.Equal("09121234567", Text("RegisterWindow/PhoneNumber"));
		Type("091212345678");
		Assert.Equal("09121234567", Text("RegisterWindow/PhoneNumber"));
	}

	[Fact]
	public void Lists_InfoListScrollsWhenIdle_WaitsAgainAfterShow_StopsAtTheClamp()
	{
		StartGame();
		var info = Find("Menu/InfoMenu/Lister/Lister").transform;
		float y = info.localPosition.y;
		// The idle list scrolls; InfoShow restarts a pause of at least 2.5 s, and after 40 s the
		// list stops at y 10.
		Wait(1);
		Assert.True(info.localPosition.y > y);
		Tap("Menu/InfoShow");
		y = info.localPosition.y;
		Wait(2.5f);
		Assert.Equal(y, info.localPosition.y);
		Wait(1);
		Assert.True(info.localPosition.y > y);
		Wait(40);
		Assert.Equal(10, info.localPosition.y, 3);
	}

	[Fact]
	public void ListButtons_DragScrollsTheListAndDoesNotAct()
	{
		PlayerPrefs.SetInt("MyCoins", 1000);
		StartGame();
		// Dragging by 20 on a button in each list scrolls instead of acting.
		foreach (var (window, button) in new[] { ("CoinPacks", "ShopManager/CoinWindow/CoinList/Lister/Pack1"), ("Earn", "ShopManager/EarnWindow/EarnList/Lister/Offer1"), ("Shop", Goods + "Jet") })
		{
			Tap("BTNs/" + window);
			Drag(button, 0, 20);
		}
		var list = Find(Goods.TrimEnd('/')).transform;
		// The shop list moved up, but not past the clamp at 10.
		Assert.True(list.localPosition.y > 1 && list.localPosition.y <= 10);
		Wait(2);
		// The later Magnet drag also acts on nothing: no coins taken, no requests and no keys
		// written.
		Drag(Goods + "Magnet", 0, 16);
		Assert.Equal(1000, StaticsVars.MyCoins);
		Assert.Empty(AndSide.Requests);
		Assert.False(PlayerPrefs.HasKey("Earn1") || PlayerPrefs.HasKey("Item00count") || PlayerPrefs.HasKey("Item01count"));
	}

	[Fact]
	public void Lists_ListFollowsTheFingerWhenPhysicsStepsTwiceInAFrame()
	{
		StartGame();
		Tap("BTNs/Shop");
		var lister = Find("ShopManager/ShopWindow/ShopList").GetComponent<Lister>();
		var list = Find(Goods.TrimEnd('/')).transform;
		float y = list.localPosition.y;
		var p = ScreenOf(Goods + "Jet");
		// Press on Jet, then move 4 units. The extra FixedUpdate simulates a second physics step
		// in the same frame, and the list must move by 4, not 8.
		Input.SetPointer(p, true);
		Host.Frame();
		Input.SetPointer(p + new Vector3(0, 4, 0), true);
		Host.Frame();
		lister.FixedUpdate();
		Host.Frame();
		Assert.Equal(y + 4, list.localPosition.y, 3);
	}

	[Fact]
	public void Touch_ButtonSendsItsMessageOnRelease()
	{
		StartGame();
		var p = ScreenOf("Menu/SettingsShow");
		// While held, the button only shows its Back highlight at 1.2 scale; the message is sent
		// on release.
		Input.SetPointer(p, true);
		Wait(0.1f);
		Assert.False(Played("play Menu ShowSettings"));
		var button = Find("Menu/SettingsShow").transform;
		Assert.True(button.Find("Back").renderer.enabled && button.localScale == Vector3.one * 1.2f);
		Input.SetPointer(p, false);
		Host.Frame();
		Assert.True(Played("play Menu ShowSettings"));
		Assert.True(!button.Find("Back").renderer.enabled && button.localScale == Vector3.one);
		// CanExit is false once settings are shown.
		Assert.False(StaticsVars.CanExit);
		// Only a release acts, so the final press alone does not toggle again, and one full tap
		// leaves the tick off.
		var music = ScreenOf("Menu/SettingsPanel/Music");
		Input.SetPointer(music, true);
		Host.Frame();
		Input.SetPointer(music, false);
		Host.Frame();
		Input.SetPointer(music, true);
		Host.Frame();
		Assert.False(Find("Menu/SettingsPanel/MusicTick").active);
	}

	[Fact]
	public void SceneryAndTools_DoTheirWork()
	{
		StartGame();
		var day = Find("DayLight").GetComponent<DayLight>();
		// The lerp value reaches the material's _Slider on the next frame.
		day.lerp = 0.4f;
		Host.Frame();
		Assert.Equal(0.4f, day.mm.floats["_Slider"]);
		Assert.True(Find("Menu/Logo").transform.eulerAngles.y > 1);
		// The FPS label reads 50 or 51.
		Assert.Matches("^FPS= 5[01]$", GUI.Labels.Single());
		Assert.Equal(PersianCharacterPatcher.Patch("یک بازی دوندگی") + "\n" + PersianCharacterPatcher.Patch("سکه جمع کن") + "\n", Text("Menu/InfoMenu/Lister/Lister/Text"));
		// After a reset, one frame draws 7 gizmos.
		Gizmos.Drawn = 0;
		Host.Frame();
		Assert.Equal(7, Gizmos.Drawn);
		// Once enabled, every scenery renderer uses one of the changer's materials.
		Find("ColorChanger").GetComponent<ColorChanger>().CanWork = true;
		Host.Frame();
		var colors = Find("ColorChanger").GetComponent<ColorChanger>().Textures;
		Assert.All(Find("Scenery").GetComponentsInChildren<Renderer>(), r => Assert.Contains(r.sharedMaterial, colors));
		// Once enabled, the first three scenery children are trees that have Leaves.
		Find("MdlReplace").GetComponent<MdlReplace>().CanWork = true;
		Host.Frame();
		var trees = Enumerable.Range(0, 3).Select(i => Find("Scenery").transform.GetChild(i)).ToList();
		Assert.All(trees, t => Assert.True(t.name == "Tree" && t.Find("Leaves")));
		Tap("Menu/HelpsHide");
		Tap("Menu/Play");
		Wait(1);
		var player = Find("Player").transform.position;
		var shadow = Find("Shadow").transform.position;
		// The shadow sits 0.1 above the ground under the player, and Shadow1 shares the player's
		// z.
		Assert.True(shadow == new Vector3(player.x, GameManager.p.PlayerGround + 0.1f, player.z));
		Assert.Equal(player.z, Find("Shadow1").transform.position.z);
	}

	[Fact]
	public void TriggerTurn_PointerMovedInsideTurnsThePlayer()
	{
		StartRun(() => RoadManager.p.EasyPatterns = new[] { RoadManager.p.EasyPatterns[1] });
		var player = Find("Player").transform;
		var turn = Find("EasyB(Clone)/Turn").GetComponent<TriggerTurn>();
		Assert.True(Until(() => turn.inTrigger, 15));
		// Moving the pointer to x 10 without a press while inside the trigger turns the player to
		// yaw 90 within 1 degree two frames later.
		Input.SetPointer(new Vector3(10, 0, 0), false);
		Host.Frame();
		Host.Frame();
		Assert.Equal(90, player.eulerAngles.y, 1);
	}
}
