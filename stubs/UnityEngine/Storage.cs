// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in memory and written through to a
// file the host names, and WWW/WWWForm making a real HTTP POST of the form's fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		/// <summary>Loads the host's file, if there is one, and writes every change through to it.</summary>
		public static void UseFile(string path)
		{
			file = path;
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (var line in File.ReadAllLines(path))
			{
				var p = line.Split('\t');
				if (p.Length < 3) continue;
				var v = p[2].Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
				values[p[0]] = p[1] == "i" ? int.Parse(v) : v;
			}
		}

		static void Save()
		{
			if (file == null) return;
			var lines = new List<string>();
			foreach (var kv in values)
			{
				var v = kv.Value.ToString().Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t");
				lines.Add(kv.Key + "\t" + (kv.Value is int ? "i" : "s") + "\t" + v);
			}
			File.WriteAllLines(file, lines);
		}

		public static int GetInt(string key, int def) => values.TryGetValue(key, out var v) && v is int i ? i : def;
		public static void SetInt(string key, int value) { values[key] = value; Save(); }
		public static string GetString(string key, string def) => values.TryGetValue(key, out var v) && v is string s ? s : def;
		public static void SetString(string key, string value) { values[key] = value; Save(); }
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteAll() { values.Clear(); Save(); }
		internal static void Reset() { values.Clear(); file = null; }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, int value) => fields.Add(new KeyValuePair<string, string>(name, value.ToString()));
		public void AddField(string name, string value) => fields.Add(new KeyValuePair<string, string>(name, value));
	}

	// The request is made when the WWW is built, so it is done by the coroutine's next step.
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string text { get; private set; } = "";
		public string error { get; private set; }
		public bool isDone { get; private set; }

		public WWW(string url, WWWForm form)
		{
			if (!url.Contains("://")) url = "http://" + url;
			try
			{
				var req = new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) };
				using var res = client.Send(req);
				using var r = new StreamReader(res.Content.ReadAsStream());
				text = r.ReadToEnd();
				if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
			}
			catch (Exception e) { error = e.Message; }
			isDone = true;
		}

		public void Dispose() { }
	}
}
