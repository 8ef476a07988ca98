/*
 * Menu tests: each builds the game afresh through Play, drives frames with taps, keys and waits,
 * then checks menu objects, the host's event log, StaticsVars and the values kept in PlayerPrefs.
 * Stored preferences set before a level loads stand in for an earlier session.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void Start_LoadingLevelLoadsTheMenuWithGreetingHighScoreAndFirstHelp()
	{
		PlayerPrefs.SetInt("HighScore", 1000);
		PlayerPrefs.SetInt("HighCoin", 50);
		Host.LoadLevel(0);
		var bar = Find("LoadingBar").transform;
		// The bar's x turning positive shows loading progress; level 1 must then finish loading
		// within 2 game seconds.
		Assert.True(Until(() => bar.position.x > 0, 1));
		Assert.True(Until(() => Application.loadedLevel == 1, 2));
		Assert.Equal(GameMode.ready, GameManager.p.GMode);
		// The greeting sound is expected between 0.9 and 1.1 seconds after the menu is ready.
		Wait(0.9f);
		Assert.DoesNotContain(Host.Events, e => e.StartsWith("sound salam"));
		Wait(0.2f);
		Assert.Contains(Host.Events, e => e.StartsWith("sound salam"));
		// The shown best is the stored score plus four per coin: 1000 + 4 × 50 = 1200.
		Assert.Equal("1200 :بهترین", Text("Menu/HighScore"));
		Wait(3);
		Assert.Equal("ShowHelp", Playing("Menu"));
		// On a second load of the game level the help panel is not shown again.
		Host.LoadLevel(1);
		Wait(3.5f);
		Assert.Null(Playing("Menu"));
	}

	[Fact]
	public void Settings_TogglesAreRememberedAtTheNextStart()
	{
		StartGame();
		Assert.True(GameManager.p.audio.isPlaying);
		Tap("Menu/SettingsPanel/Music");
		Tap("Menu/SettingsPanel/Sound");
		Assert.False(Find("Menu/SettingsPanel/MusicTick").active);
		Assert.False(Find("Menu/SettingsPanel/SoundTick").active);
		Assert.False(GameManager.p.audio.isPlaying);
		Assert.False(GameManager.p.Sound);
		// Cleared so that any sound logged after the reload shows sound was not turned back on.
		Host.Events.Clear();
		Host.LoadLevel(1);
		Wait(1.5f);
		Assert.False(Find("Menu/SettingsPanel/MusicTick").active);
		Assert.False(GameManager.p.audio.isPlaying);
		Assert.False(GameManager.p.Sound);
		Assert.DoesNotContain(Host.Events, e => e.StartsWith("sound"));
		Tap("Menu/SettingsPanel/Music");
		Assert.True(GameManager.p.audio.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("Music", 0));
	}

	[Fact]
	public void MenuPanels_ShowAndHidePlayTheirClipsAndGuardExit()
	{
		StartGame();
		foreach (var panel in new[] { "Settings", "Misiions", "Info", "Awards", "Helps" })
		{
			Tap("Menu/" + panel + "Show");
			Assert.False(StaticsVars.CanExit);
			Tap("Menu/" + panel + "Hide");
			Assert.True(StaticsVars.CanExit);
		}
		Assert.True(Played("play Menu ShowMissions") && Played("play Menu HideAwards"));
		var info = GameObject.Find("InfoMenu/Lister").GetComponent<Lister>();
		Wait(3);
		// The info lister's sleep time keeps growing while its panel is hidden and drops back near
		// zero when the panel is shown.
		Assert.True(info.SleepTime > 3);
		Tap("Menu/InfoShow");
		Assert.True(info.SleepTime < 0.1f);
	}

	[Fact]
	public void Reset_YesWipesPreferencesAndReloads_NoDoesNothing()
	{
		PlayerPrefs.SetInt("MyCoins", 500);
		StartGame();
		Tap("Menu/SettingsPanel/ResetNo");
		Wait(0.5f);
		Assert.Equal(500, PlayerPrefs.GetInt("MyCoins", -1));
		var menu = Find("Menu");
		Tap("Menu/SettingsPanel/ResetYes");
		Wait(0.2f);
		// A destroyed object tests false, so this shows the reset reloaded the level and removed
		// the old menu.
		Assert.False(menu);
		Assert.Equal(-1, PlayerPrefs.GetInt("MyCoins", -1));
		Assert.Equal(0, StaticsVars.MyCoins);
	}

	[Fact]
	public void Escape_InTheMenu_ExitWindowOnlyWhenNoPanelIsOpen_AndShopWindowsClose()
	{
		StartGame();
		// On a first start the help panel is open, so escape must not bring up the exit window.
		Key("escape");
		Assert.DoesNotContain("play ExitWindow Show", Host.Events);
		Tap("Menu/HelpsHide");
		Tap("BTNs/Shop");
		Assert.True(Find("ShopManager/ShopWindow").active);
		Key("escape");
		Assert.False(Find("ShopManager/ShopWindow").active);
		Assert.Equal("Show", Playing("ExitWindow"));
		Key("escape");
		// With the exit window already shown, a further escape must not play its show clip again.
		Assert.Single(Host.Events.FindAll(e => e == "play ExitWindow Show"));
	}
}
