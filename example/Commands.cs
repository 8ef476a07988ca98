// The host's input: taps, drags, keys and typing go through the engine stand-in's input and frames,
// and what changed is reported as lines.
using System.Collections.Generic;
using UnityEngine;

public static class Commands
{
	static Dictionary<string, (bool active, string text)> last = new Dictionary<string, (bool, string)>();

	/// <summary>The live object at a path of names from the root, or null.</summary>
	public static GameObject Find(string path)
	{
		var parts = path.Split(new[] { '/' }, 2);
		foreach (var g in Host.Objects)
		{
			if (g.name != parts[0] || g.transform.parent) continue;
			if (parts.Length == 1) return g;
			var t = g.transform.Find(parts[1]);
			if (t) return t.gameObject;
		}
		return null;
	}

	static Vector3 Screen(GameObject g)
	{
		var cam = Find("GUICamera").transform.position;
		var p = g.transform.position;
		return new Vector3(p.x - cam.x, p.y - cam.y, 0);
	}

	/// <summary>Pointer down on the object for one frame, up the next.</summary>
	public static void Tap(string path)
	{
		var g = Find(path);
		if (!g) { Debug.Log("no object " + path); return; }
		var p = Screen(g);
		Input.SetPointer(p, true);
		Host.Frame();
		Input.SetPointer(p, false);
		Host.Frame();
		Host.Frame();
	}

	/// <summary>Pointer down on the object, moved by dx, dy pixels over a few frames, then up.</summary>
	public static void Drag(string path, float dx, float dy)
	{
		var g = Find(path);
		if (!g) { Debug.Log("no object " + path); return; }
		var p = Screen(g);
		Input.SetPointer(p, true);
		Host.Frame();
		for (int i = 1; i <= 5; i++)
		{
			Input.SetPointer(p + new Vector3(dx, dy, 0) * (i / 5f), true);
			Host.Frame();
		}
		Input.SetPointer(p + new Vector3(dx, dy, 0), false);
		Host.Frame();
		Host.Frame();
	}

	/// <summary>Press and release a key: escape, left, right, space or f.</summary>
	public static void Key(string name)
	{
		Input.SetKey(name, true);
		Host.Frame();
		Input.SetKey(name, false);
		Host.Frame();
	}

	/// <summary>Types into the open on-screen keyboard, then closes it.</summary>
	public static void Type(string text)
	{
		var k = TouchScreenKeyboard.current;
		if (k == null || !k.active) { Debug.Log("no keyboard open"); return; }
		k.text = text;
		Host.Frame();
		k.active = false;
		Host.Frame();
	}

	/// <summary>Runs frames for that much game time (or as many frames while time stands still).</summary>
	public static void Wait(float seconds)
	{
		float end = Time.time + seconds;
		for (int i = 0; i < seconds / 0.02f && Time.time < end - 1e-4f && !Application.isQuitting; i++) Host.Frame();
	}

	/// <summary>What changed since the last call: sounds and clips played, objects on and off, texts.</summary>
	public static List<string> Changes()
	{
		var lines = new List<string>(Host.Events);
		Host.Events.Clear();
		var now = new Dictionary<string, (bool active, string text)>();
		foreach (var g in Host.Objects)
		{
			var path = Host.PathOf(g);
			if (path.StartsWith("Prefabs") || now.ContainsKey(path)) continue;
			var t = g.GetComponent<TextMesh>();
			now[path] = (g.active, t ? t.text : null);
		}
		foreach (var kv in now)
		{
			var (active, text) = kv.Value;
			bool had = last.TryGetValue(kv.Key, out var old);
			if (had && old.active != active)
			{
				// Only the top of a subtree that changed together is reported.
				int cut = kv.Key.LastIndexOf('/');
				string parent = cut < 0 ? null : kv.Key.Substring(0, cut);
				if (parent == null || !now.TryGetValue(parent, out var p) || !last.TryGetValue(parent, out var op) || p.active == op.active)
					lines.Add((active ? "on " : "off ") + kv.Key);
			}
			if (text != null && (had ? old.text != text : text != ""))
				lines.Add("text " + kv.Key + " = " + text.Replace("\n", "\\n"));
		}
		last = now;
		return lines;
	}
}
