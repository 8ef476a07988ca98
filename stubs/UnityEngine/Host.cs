// Stand-in for the Unity engine (UnityEngine): the frame loop, the life cycle of scripts, messages,
// coroutines, copies and levels. Host is not Unity's: it is the few calls a host program makes to
// register levels, run frames and read what happened.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invoke> invokes = new List<Invoke>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		internal static bool building;
		internal static int pendingLevel = -1;
		static GameObject prefabs;

		internal class Invoke { public MonoBehaviour owner; public string method; public float next, rate; }

		/// <summary>Every live object, in creation order.</summary>
		public static IReadOnlyList<GameObject> Objects => all;
		/// <summary>"play PATH CLIP" and "sound CLIP" lines, in order; the host clears it when read.</summary>
		public static readonly List<string> Events = new List<string>();
		/// <summary>Every line the game printed.</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>Every exception a script threw.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		/// <summary>An inactive holder for prefabs: copies of them go to the root and are active.</summary>
		public static Transform Prefabs
		{
			get
			{
				if (!prefabs) { prefabs = new GameObject("Prefabs"); prefabs.activeSelf = false; }
				return prefabs.transform;
			}
		}

		public static void RegisterLevel(int index, Action build) => levels[index] = build;

		/// <summary>Forgets every object, script state, time, input and preference.</summary>
		public static void Reset()
		{
			Unload();
			loads.Clear();
			Events.Clear(); Log.Clear(); Errors.Clear();
			pendingLevel = -1; building = false;
			Time.Reset(); Input.Reset(); PlayerPrefs.Reset(); GUI.Labels.Clear();
			Application.Reset(); TouchScreenKeyboard.current = null; Gizmos.Drawn = 0;
		}

		/// <summary>Destroys every object and builds the level at once.</summary>
		public static void LoadLevel(int index)
		{
			Unload();
			Application.loadedLevel = index;
			building = true;
			try { levels[index](); }
			finally { building = false; }
			var act = all.FindAll(g => g.activeInHierarchy);
			Activate(act);
		}

		// Every object goes, and with it its coroutines, invokes and trigger contacts.
		static void Unload()
		{
			// Objects are only marked destroyed, with no OnDisable or OnDestroy, though Unity
			// calls both on what a level load removes.
			foreach (var g in all) g.destroyed = true;
			all.Clear(); pendingDestroy.Clear(); coroutines.Clear(); invokes.Clear(); Physics.Reset();
		}

		/// <summary>One frame of 0.02 s of game time (scaled).</summary>
		public static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			RunStarts();
			if (Time.timeScale > 0)
			{
				// One FixedUpdate per frame at a fixed step; Unity runs it zero or more times per
				// frame, depending on elapsed time.
				CallAll("FixedUpdate");
				Physics.StepTriggers();
				RunStarts();
			}
			CallAll("Update");
			RunCoroutines();
			RunInvokes();
			CallAll("LateUpdate");
			GUI.Labels.Clear();
			// OnGUI runs once a frame here; Unity calls it for each GUI event, at least twice a
			// frame for layout and repaint.
			CallAll("OnGUI");
			// Unity calls OnDrawGizmos only in the Editor; here it runs every frame and Gizmos
			// only counts draws.
			CallAll("OnDrawGizmos");
			foreach (var o in pendingDestroy.ToArray()) DestroyNow(o);
			pendingDestroy.Clear();
			foreach (var op in loads.ToArray())
			{
				op.progress = Math.Min(0.9f, op.progress + 0.3f);
				if (op.progress >= 0.9f && pendingLevel < 0) { pendingLevel = op.level; loads.Remove(op); op.isDone = true; }
			}
			if (pendingLevel >= 0) { int l = pendingLevel; pendingLevel = -1; LoadLevel(l); }
			Input.EndFrame();
		}

		public static string PathOf(GameObject g)
		{
			var t = g.transform;
			string p = t.name;
			while ((t = t._parent) != null) p = t.name + "/" + p;
			return p;
		}

		internal static void Event(string e) => Events.Add(e);

		internal static void Print(string s)
		{
			Log.Add(s);
			Console.WriteLine(s);
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (var g in all.ToArray())
				if (g.activeInHierarchy)
					foreach (var c in g.components.ToArray())
						if (c is MonoBehaviour b && !b.destroyed && b.enabled) yield return b;
		}

		static void CallAll(string name)
		{
			foreach (var b in Live())
			{
				if (!b.started || !b.gameObject.activeInHierarchy || b.Dead) continue;
				Call(b, name);
			}
		}

		static void RunStarts()
		{
			foreach (var b in Live())
			{
				if (b.started || !b.awoken) continue;
				b.started = true;
				Call(b, "Start");
			}
		}

		/// <summary>Awake, then OnEnable, for the scripts of objects that just became active.</summary>
		internal static void Activate(List<GameObject> objs)
		{
			var list = new List<MonoBehaviour>();
			foreach (var g in objs)
				foreach (var c in g.components.ToArray())
					if (c is MonoBehaviour b) list.Add(b);
			Wake(list);
		}

		internal static void Wake(List<MonoBehaviour> list)
		{
			foreach (var b in list)
			{
				if (b.awoken || b.Dead) continue;
				b.awoken = true;
				Call(b, "Awake");
			}
			foreach (var b in list)
			{
				if (b.Dead || !b.enabled || !b.gameObject.activeInHierarchy) continue;
				Call(b, "OnEnable");
			}
		}

		static readonly Dictionary<(Type, string, bool, Type), MethodInfo> methods = new Dictionary<(Type, string, bool, Type), MethodInfo>();

		// A one-argument call prefers a method taking that argument, else one taking none.
		static MethodInfo Method(Type t, string name, bool hasArg, object arg)
		{
			var key = (t, name, hasArg, arg?.GetType());
			if (methods.TryGetValue(key, out var found)) return found;
			MethodInfo none = null, one = null;
			for (var bt = t; bt != null && bt != typeof(MonoBehaviour); bt = bt.BaseType)
				foreach (var m in bt.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					var ps = m.GetParameters();
					if (ps.Length == 0 && none == null) none = m;
					if (ps.Length == 1 && one == null && hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) one = m;
				}
			return methods[key] = one ?? none;
		}

		// Calls the script's method of that name taking no argument, if it has one.
		static void Call(MonoBehaviour b, string name)
		{
			var m = Method(b.GetType(), name, false, null);
			if (m != null) Call(b, m, null);
		}

		internal static void Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				var r = m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
				if (r is IEnumerator e) StartCoroutine(b, e);
			}
			catch (TargetInvocationException e) { Error(e.InnerException); }
		}

		internal static void Error(Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine(e);
		}

		internal static void Send(GameObject go, string name, bool hasArg, object arg, bool require)
		{
			bool found = false;
			foreach (var c in go.components.ToArray())
			{
				if (c is not MonoBehaviour b || b.Dead) continue;
				var m = Method(b.GetType(), name, hasArg, arg);
				if (m == null) continue;
				found = true;
				Call(b, m, new[] { arg });
			}
			if (!found && require) Print("SendMessage " + name + " has no receiver!");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e)
		{
			var co = new Coroutine { owner = owner };
			co.stack.Push(e);
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.frame = Time.frameCount;
			co.wait = null;
			while (co.stack.Count > 0)
			{
				var top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Error(e); co.done = true; return; }
				if (!more) { co.stack.Pop(); continue; }
				var cur = top.Current;
				if (cur is IEnumerator inner) { co.stack.Push(inner); continue; }
				co.wait = cur;
				if (cur is WaitForSeconds w) co.until = Time.time + w.seconds;
				return;
			}
			co.done = true;
		}

		static bool Ready(Coroutine co) => co.wait switch
		{
			WaitForSeconds _ => Time.time >= co.until - 1e-5f,
			WWW w => w.isDone,
			AsyncOperation a => a.isDone,
			Coroutine c => c.done,
			_ => co.frame < Time.frameCount,
		};

		static void RunCoroutines()
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.owner.Dead) co.done = true;
				else if (Ready(co)) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void RunInvokes()
		{
			foreach (var inv in invokes.ToArray())
			{
				if (inv.owner.Dead) { invokes.Remove(inv); continue; }
				if (Time.time < inv.next - 1e-5f) continue;
				inv.next += inv.rate;
				Call(inv.owner, inv.method);
			}
		}

		/// <summary>
		/// No OnDisable or OnDestroy is called for what is removed here, unlike Unity's Destroy.
		/// </summary>
		internal static void DestroyNow(Object o)
		{
			if (o is GameObject g)
			{
				var sub = new List<GameObject>();
				g.Collect(sub);
				foreach (var x in sub) x.destroyed = true;
				g.transform._parent?.children.Remove(g.transform);
				all.RemoveAll(x => x.destroyed);
			}
			else if (o is Component c)
			{
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}

		// Copies a hierarchy: public fields are copied, references into it point at the copies.
		internal static GameObject Clone(GameObject src, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			bool was = building;
			building = true;
			GameObject root;
			try { root = CloneTree(src, null, map, pairs); }
			finally { building = was; }
			root.name = src.name + "(Clone)";
			foreach (var (s, d) in pairs) CopyFields(s, d, map);
			root.transform.lp = position;
			root.transform.lr = rotation;
			if (!building)
			{
				var objs = new List<GameObject>();
				root.Collect(objs);
				Activate(objs.FindAll(x => x.activeInHierarchy));
			}
			return root;
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var g = new GameObject(s.name) { tag = s.tag };
			g.activeSelf = s.activeSelf;
			map[s] = g; map[s.transform] = g.transform;
			var t = g.transform;
			t.lp = s.transform.lp; t.lr = s.transform.lr; t.ls = s.transform.ls;
			if (parent != null) { t._parent = parent; parent.children.Add(t); }
			foreach (var c in s.components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.components.Add(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (var ch in s.transform.children) CloneTree(ch.gameObject, t, map, pairs);
			return g;
		}

		static void CopyFields(object s, object d, Dictionary<object, object> map)
		{
			bool engine = s.GetType().Assembly == typeof(Object).Assembly;
			for (var t = s.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					// For a game script only public fields are copied, so a private field marked
					// SerializeField keeps its constructor value, unlike Unity's Instantiate.
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || (!engine && !f.IsPublic)) continue;
					f.SetValue(d, MapValue(f.GetValue(s), map));
				}
		}

		static object MapValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (map.TryGetValue(v, out var m)) return m;
			if (v is Object) return v;
			if (v is Array a)
			{
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(MapValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var x in l) n.Add(MapValue(x, map));
				return n;
			}
			if (v.GetType().IsDefined(typeof(SerializableAttribute), false))
			{
				var n = RuntimeHelpers.GetUninitializedObject(v.GetType());
				map[v] = n;
				CopyFields(v, n, map);
				return n;
			}
			// An object of a type not marked Serializable is handed on as the same reference, so
			// original and copy share it; Unity does not serialize such a field.
			return v;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeScale = 1;
		public static int frameCount { get; private set; }
		/// <summary>
		/// deltaTime is always 0.02 times timeScale, not real elapsed time as in Unity: at
		/// timeScale 0.5 each frame adds 0.01.
		/// </summary>
		internal static void Advance() { deltaTime = 0.02f * timeScale; time += deltaTime; frameCount++; }
		internal static void Reset() { deltaTime = 0; time = 0; timeScale = 1; frameCount = 0; }
	}

	public enum KeyCode { None = 0, Space = 32, Escape = 27, F = 102, RightArrow = 275, LeftArrow = 276 }

	public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	/// <summary>Keys by name ("escape", "f", "space", "left", "right"), mouse button 0 and the pointer; the host sets them.</summary>
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static bool mouse, mouseDown;
		static float prevX, dx;
		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get; private set; }

		static string Name(KeyCode k) => k switch
		{
			KeyCode.Escape => "escape", KeyCode.LeftArrow => "left", KeyCode.RightArrow => "right", KeyCode.Space => "space", _ => k.ToString().ToLowerInvariant(),
		};
		public static bool GetKey(string k) => held.Contains(k);
		public static bool GetKeyDown(string k) => down.Contains(k);
		public static bool GetKeyDown(KeyCode k) => down.Contains(Name(k));
		public static bool GetKeyUp(string k) => up.Contains(k);
		/// <summary>
		/// Any other button gives false; Unity throws an ArgumentException for a button not set up.
		/// </summary>
		public static bool GetButtonDown(string b) => b == "Jump" && down.Contains("space");
		public static bool GetMouseButton(int b) => b == 0 && mouse;
		public static bool GetMouseButtonDown(int b) => b == 0 && mouseDown;
		/// <summary>
		/// Mouse X is the raw pointer x change since last frame (300 to 310 gives 10); Unity scales
		/// it by the axis sensitivity.
		/// </summary>
		public static float GetAxis(string a) => a == "Mouse X" ? dx : 0;

		public static void SetKey(string key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
		}
		public static void SetPointer(Vector3 position, bool pressed)
		{
			mousePosition = position;
			if (pressed && !mouse) mouseDown = true;
			mouse = pressed;
			touchCount = pressed ? 1 : 0;
		}
		internal static void BeginFrame() => dx = mousePosition.x - prevX;
		internal static void EndFrame() { down.Clear(); up.Clear(); mouseDown = false; prevX = mousePosition.x; }
		internal static void Reset() { held.Clear(); EndFrame(); mouse = false; mousePosition = Vector3.zero; prevX = 0; touchCount = 0; }
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
		public static int loadedLevel { get; internal set; }
		public static bool isQuitting { get; private set; }
		public static string lastURL;
		public static void LoadLevel(int i) => Host.pendingLevel = i;
		public static AsyncOperation LoadLevelAsync(int i)
		{
			var op = new AsyncOperation { level = i };
			Host.loads.Add(op);
			return op;
		}
		public static void OpenURL(string url) { lastURL = url; Host.Print("OpenURL " + url); }
		public static void Quit() { isQuitting = true; Host.Print("Quit"); }
		internal static void Reset() { platform = RuntimePlatform.WindowsEditor; loadedLevel = 0; isQuitting = false; lastURL = null; }
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Print(message?.ToString() ?? "Null");
	}

	public static class GUI
	{
		public static Color contentColor = Color.white;
		public static readonly List<string> Labels = new List<string>();
		public static void Label(Rect r, string text) => Labels.Add(text);
	}

	public static class Gizmos
	{
		public static Color color;
		public static int Drawn;
		public static void DrawIcon(Vector3 center, string name) => Drawn++;
		public static void DrawSphere(Vector3 center, float radius) => Drawn++;
		public static void DrawLine(Vector3 from, Vector3 to) => Drawn++;
	}

	/// <summary>The on-screen keyboard: the host types into <see cref="current"/>, then closes it.</summary>
	public class TouchScreenKeyboard
	{
		public static TouchScreenKeyboard current;
		public string text = "";
		public bool active;
		public static bool visible => current != null && current.active;
		public static TouchScreenKeyboard Open(string text) => current = new TouchScreenKeyboard { text = text, active = true };
	}
}
