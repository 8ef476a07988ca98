// Test helper: builds the example's levels afresh for each test and drives them as the example does.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	protected static readonly GameServer Server = new GameServer(GameServer.FreePort());

	protected Play()
	{
		Host.Reset();
		AndSide.Reset();
		StaticsVars.MyCoins = 0;
		StaticsVars.CanExit = true;
		StaticsVars.autoGameStart = false;
		Server.Replies["KG/Update.php"] = "1#" + Server.Url("update");
		Server.Replies["KG/CanWork.php"] = "ok";
		Levels.ServerUrl = Server.Url("");
		Levels.Register();
	}

	public void Dispose() => Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));

	/// <summary>Starts at the game level, with the menu ready (the help panel shown on a first start).
	/// The setup runs after Awake, before any Start, as an inspector value would be set.</summary>
	protected void StartGame(Action setup = null)
	{
		Host.LoadLevel(1);
		setup?.Invoke();
		Wait(3.5f);
	}

	/// <summary>Starts, closes the help panel and plays; the run is going when it returns.</summary>
	protected void StartRun(Action setup = null)
	{
		StartGame(setup);
		Tap("Menu/HelpsHide");
		Tap("Menu/Play");
		Wait(1);
	}

	protected static void Tap(string path) => Commands.Tap(path);
	protected static void Drag(string path, float dx, float dy) => Commands.Drag(path, dx, dy);
	protected static void Key(string name) => Commands.Key(name);
	protected static void Type(string text) => Commands.Type(text);
	protected static void Wait(float seconds) => Commands.Wait(seconds);
	protected static GameObject Find(string path) => Commands.Find(path);
	protected static string Text(string path) => Find(path).GetComponent<TextMesh>().text;
	protected static bool Played(string e) => Host.Events.Contains(e);
	protected static bool Printed(string line) => Host.Log.Contains(line);
	protected static string Playing(string path) => Find(path).animation.playing;
	protected static Motor Motor => GameManager.p.Player.GetComponent<Motor>();

	/// <summary>Runs frames until the condition holds, at most the given game seconds.</summary>
	protected static bool Until(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds / 0.02f && !done(); i++) Host.Frame();
		return done();
	}

	/// <summary>What the server received on a path, newest last.</summary>
	protected static System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> Received(string path) =>
		Server.Received().Where(r => r.Path == path).Select(r => r.Fields).ToList();
}
