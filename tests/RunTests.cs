/*
 * Run tests: each starts a run through Play, often narrowing the road's pattern list in the setup
 * step or mid-run to force a pickup, and then advances game time with Until or Wait while checking
 * the player, GameManager, MissionManager and the GUI objects. Several tests read the same
 * PlayerPrefs keys the game writes, so one key's meaning is checked from both sides.
 */
using UnityEngine;
using UnityPersianPatcher;
using Xunit;

public class RunTests : Play
{
	/// <summary>
	/// Shortcuts to the running player's transform and the mission manager.
	/// </summary>
	static Transform Player => GameManager.p.Player.transform;
	static MissionManager Missions => MissionManager.p;

	// Only the segment that ends the road follows the first one, so a run ends after 60 m.
	static void ShortRoad() => RoadManager.p.EasyPatterns = new[] { RoadManager.p.Patterns[1] };

	/// <summary>
	/// Waits up to 20 game seconds for the run to reach the finished mode.
	/// </summary>
	static void RunToTheEnd()
	{
		Assert.True(Until(() => GameManager.p.GMode == GameMode.finished, 20));
	}

	[Fact]
	public void Run_PlayerRunsAlongNewSegmentsWithScoreCameraPursuerAndShadow()
	{
		StartRun();
		Wait(0.5f);
		Assert.False(Find("Menu").active);
		Assert.True(Find("GameGUI").active);
		Assert.Equal(GameMode.playing, GameManager.p.GMode);
		var first = RoadManager.p.Ps[0];
		Wait(5);
		// After 5 s the player has gone more than 25 m, and the score is shown padded to seven
		// characters.
		Assert.True(Player.position.z > 25);
		Assert.Equal(GameManager.p.FixNumber(GameManager.p.Score, 7), Text("GameGUI/Score"));
		Assert.Equal(7, Text("GameGUI/Score").Length);
		Assert.True(GameManager.p.Score > 25 && GameManager.p.time > 5);
		// The camera stays within 12 m behind the player, and the pursuer stays behind.
		Assert.InRange(Find("MainCamera").transform.position.z, Player.position.z - 12, Player.position.z);
		Assert.True(Find("Enemy").transform.position.z < Player.position.z);
		Assert.Equal(Player.position.z, Find("Shadow").transform.position.z, 2);
		// The first road segment tests false once it is destroyed, so this checks that old
		// segments are removed within 15 s.
		Assert.True(Until(() => !first, 15));
		Assert.True(Waypoint.p.Waydots.Count >= 10);
	}

	[Fact]
	public void Controls_LanesClampJumpKeepsAirPressCrouchLastsAndMissionsCount()
	{
		StartRun();
		Key("left");
		Key("left");
		// Two lefts from the middle lane stop at lane -1.
		Assert.Equal(-1, Motor.Line);
		Key("space");
		// Keyboard jumps are counted at index 0; swipe jumps are counted at index 2 in the phone
		// test.
		Assert.Equal(1, Missions.jumpTotal[0]);
		Wait(0.2f);
		// Pressed while still in the air; the press is kept, so a second jump follows within 2 s.
		Key("space");
		Assert.True(Until(() => Missions.jumpTotal[0] == 2, 2));
		Wait(1.5f);
		Key("f");
		var ctrl = GameManager.p.Player.GetComponent<CharacterController>();
		// A crouch shrinks the controller from 2 to 0.5, and it is back to 2 after 0.9 s.
		Assert.Equal(0.5f, ctrl.height);
		Assert.Equal(1, Missions.crowlTotal[0]);
		Wait(0.9f);
		Assert.Equal(2, ctrl.height);
	}

	[Fact]
	public void Controls_SwipesOnAPhone()
	{
		// On Android the run is steered by swipes; Swipe presses at the origin, moves, then
		// releases, taking one frame for each step.
		Application.platform = RuntimePlatform.Android;
		StartRun();
		void Swipe(float dx, float dy)
		{
			Input.SetPointer(Vector3.zero, true);
			Host.Frame();
			Input.SetPointer(new Vector3(dx, dy, 0), true);
			Host.Frame();
			Input.SetPointer(new Vector3(dx, dy, 0), false);
			Host.Frame();
		}
		Swipe(50, 0);
		Assert.Equal(1, Motor.Line);
		// A 2 by 3 swipe is too short to count, so the lane stays 1.
		Swipe(2, 3);
		Assert.Equal(1, Motor.Line);
		Swipe(0, 50);
		Assert.Equal(1, Missions.jumpTotal[2]);
		Wait(1.5f);
		Swipe(0, -50);
		Assert.Equal(1, Missions.crowlTotal[2]);
	}

	[Fact]
	public void Coins_TouchingACoinAddsIt()
	{
		StartRun();
		Assert.True(Until(() => GameManager.p.Coins == 2, 3));
		Assert.Equal("2X", Text("GameGUI/Coins"));
		Assert.True(Played("play Player/CoinStar CoinStar") && Played("sound coin"));
		Assert.Equal(2, Missions.coinTotal);
	}

	[Fact]
	public void PowerUps_MagnetPullsCoinsAndJetFlies()
	{
		// Keeps only the first easy pattern, which leads to the magnet and then the jet.
		StartRun(() => RoadManager.p.EasyPatterns = new[] { RoadManager.p.EasyPatterns[0] });
		Assert.True(Until(() => GameManager.p.HasMagnet, 4));
		// The magnet starts at 10 seconds, compared to one decimal place.
		Assert.Equal(10, GameManager.p.MagnetTime, 1);
		Wait(0.1f);
		Assert.True(Find("GameGUI/MagnetBarBack").active);
		Assert.True(Until(() => GameManager.p.Coins == 4, 3));
		Assert.Equal(0, Motor.Line);
		Assert.True(Until(() => GameManager.p.ctrlMode == CtrlMode.fly, 10));
		Assert.True(Played("sound fly"));
		Assert.Equal(1, Missions.pickItem00Total);
		Assert.Equal(1, Missions.useItem00Total);
		Wait(0.1f);
		Assert.True(Find("GameGUI/FlyBarBack").active);
		Assert.True(Until(() => Player.position.y > 10, 5));
	}

	[Fact]
	public void PowerUps_ExtraJumpMagnetAndCartEndWhenTheirTimeRunsOut()
	{
		// Stored before the start; the setup keeps the cart pattern aside and leaves only
		// Patterns[0], which leads to the extra jump.
		PlayerPrefs.SetInt("Item01Level", 1);
		GameObject cart = null;
		StartRun(() => { cart = RoadManager.p.EasyPatterns[1]; RoadManager.p.EasyPatterns = new[] { RoadManager.p.Patterns[0] }; });
		Assert.True(Until(() => GameManager.p.ctrlMode == CtrlMode.extraJump, 12));
		// Once the extra jump starts, the road is switched to the cart pattern, and later to a fly
		// pattern once the cart mode is active.
		RoadManager.p.EasyPatterns = new[] { cart };
		Wait(0.1f);
		Assert.True(Find("GameGUI/ExtraBar").active);
		float z = Player.position.z;
		Wait(1);
		// Extra jump carries the player more than 4 m in one second and is still active then.
		Assert.True(Player.position.z > z + 4 && GameManager.p.ctrlMode == CtrlMode.extraJump);
		Assert.True(Until(() => GameManager.p.ctrlMode == CtrlMode.normal, 2.5f));
		Wait(0.1f);
		Assert.False(Find("GameGUI/ExtraBar").active);
		Assert.True(Until(() => GameManager.p.ctrlMode == CtrlMode.kaleske, 12));
		RoadManager.p.EasyPatterns = new[] { RoadManager.p.FlyPatterns[0] };
		Assert.True(Played("sound kalseke"));
		Wait(0.1f);
		Assert.True(Find("GameGUI/KaleskeBarBack").active);
		// Cart mode has up to 27 s to end; its end is also expected to clear the magnet and both
		// bars.
		Assert.True(Until(() => GameManager.p.ctrlMode == CtrlMode.normal, 27));
		Wait(0.1f);
		Assert.False(Find("GameGUI/KaleskeBarBack").active);
		Assert.False(GameManager.p.HasMagnet);
		Assert.False(Find("GameGUI/MagnetBarBack").active);
	}

	[Fact]
	public void UseItems_SpendAJetToFlyAndAMagnet()
	{
		// One jet and one magnet in stock; the GUI count and its GuiIn animation show them before
		// the run.
		PlayerPrefs.SetInt("Item00count", 1);
		PlayerPrefs.SetInt("Item01count", 1);
		StartGame();
		Assert.Equal("1", Text("GameGUI/UseJet/Count"));
		Assert.Equal("GuiIn", Playing("GameGUI/UseJet"));
		Tap("Menu/HelpsHide");
		Tap("Menu/Play");
		Wait(1);
		Tap("GameGUI/UseJet");
		Assert.Equal(CtrlMode.fly, GameManager.p.ctrlMode);
		Assert.Equal("0", Text("GameGUI/UseJet/Count"));
		Assert.Equal("GuiOut", Playing("GameGUI/UseJet"));
		Assert.Equal(0, PlayerPrefs.GetInt("Item00count", -1));
		Tap("GameGUI/UseMagnet");
		Assert.True(GameManager.p.HasMagnet);
		// The second tap finds no magnet left, so the stock stays at 0.
		Tap("GameGUI/UseMagnet");
		Assert.Equal(0, ShopManager.p.MyItems[1].count);
	}

	[Fact]
	public void Pause_EscapePausesAndResumes_RestartAndHomeReload()
	{
		StartRun();
		Wait(1);
		Key("escape");
		Assert.True(Find("PauseMenu").active);
		// Time scale 0 freezes the run, so the player does not move during the next second.
		Assert.Equal(0, Time.timeScale);
		float z = Player.position.z;
		Wait(1);
		Assert.Equal(z, Player.position.z);
		Key("escape");
		Assert.False(Find("PauseMenu").active);
		Assert.True(Time.timeScale >= 1);
		// Pauses again; Restart is expected to store the run's coin total under Mission50.
		Key("escape");
		int coins = Missions.coinTotal;
		Tap("PauseMenu/Restart");
		Assert.Equal(coins, PlayerPrefs.GetInt("Mission50", -1));
		Wait(1.5f);
		Assert.Equal(GameMode.playing, GameManager.p.GMode);
		Assert.False(Find("Menu").active);
		Key("escape");
		Tap("PauseMenu/Home");
		Wait(1.5f);
		Assert.Equal(GameMode.ready, GameManager.p.GMode);
		Assert.True(Find("Menu").active);
		// Going home restores the time scale to 1.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void RunEnd_StopsThePlayerAndOpensTheScoreWindowWithCoinsCounted()
	{
		StartRun(ShortRoad);
		RunToTheEnd();
		Assert.True(Played("sound die"));
		Assert.Equal(CtrlMode.die, Motor.ctrlMode);
		Assert.False(Motor.Running);
		int coins = GameManager.p.Coins, score = GameManager.p.Score;
		Assert.True(coins > 0);
		// The coin total is also stored under Mission50 when a run ends.
		Assert.Equal(coins, PlayerPrefs.GetInt("Mission50", -1));
		Assert.False(Find("ShopManager/ScoreWindow").active);
		Wait(1.1f);
		Assert.True(Find("ShopManager/ScoreWindow").active);
		Assert.Equal(coins, StaticsVars.MyCoins);
		Wait(2);
		// The final score adds four per coin, for example 300 + 4 × 5 = 320, and the coin display
		// has counted down to 0 after 2 s.
		Assert.Equal((score + 4 * coins).ToString(), Text("ShopManager/ScoreWindow/Score"));
		Assert.Equal("0", Text("ShopManager/ScoreWindow/Coins"));
		Assert.Equal(score, PlayerPrefs.GetInt("HighScore", -1));
		Assert.Equal(coins, PlayerPrefs.GetInt("HighCoin", -1));
	}

	[Fact]
	public void ScoreWindow_HighScoreOnlyWhenBeaten_CoinsBankedOnce()
	{
		// A stored best of 100000 is not beaten, so it stays and no high-score line is printed.
		PlayerPrefs.SetInt("HighScore", 100000);
		StartRun(ShortRoad);
		RunToTheEnd();
		Wait(1.5f);
		int banked = StaticsVars.MyCoins;
		Assert.Equal(GameManager.p.Coins, banked);
		Assert.Equal(100000, PlayerPrefs.GetInt("HighScore", -1));
		Assert.False(Printed("hiScoree"));
		// Calling the window again must not bank the run's coins a second time.
		ShopManager.p.ShowWindow("0");
		ShopManager.p.ShowWindow("5");
		Assert.Equal(banked, StaticsVars.MyCoins);
	}

	[Fact]
	public void Missions_AllThreeMetGoesToTheNextChallengeThatMultipliesMeters()
	{
		// Mission counters preset one step from completion, so the first jump completes all three
		// missions.
		PlayerPrefs.SetInt("Mission50", 499);
		PlayerPrefs.SetInt("Mission60", 2);
		PlayerPrefs.SetInt("Mission10", 20);
		StartRun();
		Assert.True(Until(() => Missions.Multiply == 2, 3));
		// The challenge number is stored as 2, and the counter is reset to 0 for the next set.
		Assert.Equal(2, PlayerPrefs.GetInt("Mission0", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("Mission50", -1));
		Assert.Equal(0, Missions.jumpTotal[0]);
		Assert.Equal("2", Text("Menu/MissionsPanel/Multiply"));
		Assert.Equal("3", Text("Menu/MissionsPanel/NextMultiply"));
		Assert.StartsWith(PersianCharacterPatcher.Patch("خم شو"), Text("Menu/MissionsPanel/Mission0"));
		float z = Player.position.z;
		int score = GameManager.p.Score;
		Wait(2);
		// At multiply 2 the score gains about two points per metre run.
		Assert.InRange((GameManager.p.Score - score) / (Player.position.z - z), 1.8f, 2.2f);
	}

	[Fact]
	public void Missions_RemainingOneLeftMetAndDimmed_CappedAtNine()
	{
		PlayerPrefs.SetInt("Mission50", 499);
		PlayerPrefs.SetInt("Mission60", 2);
		// With Mission10 at 5 and the goal of 20 met in the previous test, 20 − 5 = 15 remain,
		// which the third line shows after its patched label.
		PlayerPrefs.SetInt("Mission10", 5);
		StartGame();
		Assert.EndsWith(PersianCharacterPatcher.Patch("یکی مونده"), Text("Menu/MissionsPanel/Mission0"));
		Assert.EndsWith(PersianCharacterPatcher.Patch("انجام شد"), Text("Menu/MissionsPanel/Mission1"));
		Assert.EndsWith(PersianCharacterPatcher.Patch(" تا مونده") + "15", Text("Menu/MissionsPanel/Mission2"));
		Assert.Equal(1, Missions.TextBoxes[0].renderer.material.color.a);
		// A met mission is dimmed to half alpha; open ones stay opaque.
		Assert.Equal(0.5f, Missions.TextBoxes[1].renderer.material.color.a);
		// Challenge 9 with every counter met must not advance past 9; on loading, the counter is
		// cleared to 0 and the line is no longer dimmed.
		PlayerPrefs.SetInt("Mission0", 9);
		PlayerPrefs.SetInt("Mission21", 15);
		PlayerPrefs.SetInt("Mission11", 15);
		PlayerPrefs.SetInt("Mission31", 1500);
		Host.LoadLevel(1);
		Wait(0.1f);
		Assert.Equal(9, Missions.Multiply);
		Assert.Equal(0, PlayerPrefs.GetInt("Mission31", -1));
		Assert.Equal(1, Missions.TextBoxes[1].renderer.material.color.a);
	}
}
