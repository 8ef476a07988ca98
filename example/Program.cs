// The host program: starts the game-server stand-in, registers the levels, starts at the loading
// level and plays typed commands from standard input, printing what changed after each one.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	// Arguments such as Update.php="2#http://127.0.0.1/new" set the server's reply for a path.
	public static void Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		using var server = new GameServer(GameServer.FreePort());
		Levels.ServerUrl = server.Url("");
		foreach (var arg in args)
		{
			var kv = arg.Split('=', 2);
			if (kv.Length == 2) server.Replies["KG/" + kv[0]] = kv[1];
		}
		PlayerPrefs.UseFile("PlayerPrefs.txt");
		Application.platform = RuntimePlatform.WindowsEditor;
		Levels.Register();
		Host.LoadLevel(0);
		Commands.Wait(0.5f);
		Print();
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
		{
			var a = line.Trim().Split(' ', 2);
			var rest = a.Length > 1 ? a[1] : "";
			switch (a[0])
			{
				case "tap": Commands.Tap(rest); break;
				case "drag":
					var d = rest.Split(' ');
					Commands.Drag(d[0], float.Parse(d[1]), float.Parse(d[2]));
					break;
				case "key": Commands.Key(rest); break;
				case "type": Commands.Type(rest); break;
				case "wait": Commands.Wait(float.Parse(rest)); break;
				case "quit": return;
				case "": continue;
				default: Console.WriteLine("commands: tap PATH, drag PATH DX DY, key NAME, type TEXT, wait SECONDS, quit"); continue;
			}
			Print();
		}
	}

	static void Print()
	{
		foreach (var l in Commands.Changes()) Console.WriteLine(l);
	}
}
