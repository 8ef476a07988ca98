// Stand-in for the Unity engine (UnityEngine): plain holders for rendering, animation, audio and
// text that remember what was set or played, and a plain box physics (no real physics engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string n, float v) => floats[n] = v;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		/// <summary>
		/// Both this and sharedMaterial return one Material per renderer, made on first read, while
		/// Unity's material getter clones the shared material on first use.
		/// </summary>
		public Material material { get => mat ??= new Material(); set => mat = value; }
		public Material sharedMaterial { get => material; set => mat = value; }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1, volume = 1;
		public bool isPlaying;
		public string lastPlayed;
		/// <summary>
		/// Play only sets isPlaying, and it stays true until Stop, whereas Unity's isPlaying turns
		/// false when the clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1);
		/// <summary>
		/// volumeScale is ignored and nothing plays: the clip's name is stored and logged as a
		/// sound event.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale)
		{
			lastPlayed = c ? c.name : "";
			Host.Event("sound " + lastPlayed);
		}
	}

	[Serializable]
	public class AnimationState
	{
		public string name;
		public float time, speed = 1, length = 1;
		// A clip that scales its object (a window that opens) sets this scale when played.
		public bool scales;
		public Vector3 scale;
	}

	// Remembers the clip playing; clips don't advance, so one plays until stopped or replaced.
	public class Animation : Behaviour
	{
		public string clip = "";
		public List<AnimationState> states = new List<AnimationState>();
		public string playing, queued;
		public bool isPlaying => playing != null;

		/// <summary>
		/// An unknown name adds a new default state instead of giving null as Unity does.
		/// </summary>
		public AnimationState this[string n]
		{
			get
			{
				var s = states.Find(x => x.name == n);
				if (s == null) states.Add(s = new AnimationState { name = n });
				return s;
			}
		}

		public void Play() => Play(clip);
		/// <summary>
		/// Always returns true, even for a name with no state, where Unity returns false.
		/// </summary>
		public bool Play(string n)
		{
			if (playing != n) Host.Event("play " + Host.PathOf(gameObject) + " " + n);
			playing = n;
			var s = states.Find(x => x.name == n);
			if (s != null && s.scales) transform.localScale = s.scale;
			queued = null;
			return true;
		}
		public void Stop() => playing = null;
		public void Rewind(string n) => this[n].time = 0;
		public void CrossFade(string n) => Play(n);
		public void CrossFade(string n, float fadeLength) => Play(n);
		/// <summary>
		/// Only records the name, and Play clears it, while Unity plays the queued clip when the
		/// current one ends.
		/// </summary>
		public void CrossFadeQueued(string n, float fadeLength) => queued = n;
	}

	public class Camera : Behaviour
	{
		public float fov = 60;
		public static Camera main
		{
			get
			{
				var g = Host.all.Find(o => o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>());
				return g ? g.GetComponent<Camera>() : null;
			}
		}
		// A screen point is a world offset from the camera, across its right and up.
		public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position + transform.rotation * new Vector3(p.x, p.y, 0), transform.forward);
		public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + transform.rotation * new Vector3(p.x, p.y, 0) + transform.forward * p.z;
	}

	public class Collider : Component
	{
		internal virtual bool Box(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
		internal bool Live => !Dead && gameObject.activeInHierarchy;
	}

	// An axis-aligned box in world space, scaled by the object's scale; rotation turns only its center.
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public bool isTrigger;
		internal override bool Box(out Vector3 min, out Vector3 max)
		{
			var s = transform.lossyScale;
			var c = transform.position + transform.rotation * new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
			var h = new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) / 2;
			min = c - h; max = c + h;
			return h.x != 0 && h.y != 0 && h.z != 0; // a box scaled to nothing is never met
		}
	}

	public sealed class CharacterController : Collider
	{
		public float height = 2, radius = 0.5f;
		public Vector3 center;
		public bool isGrounded { get; private set; }

		internal override bool Box(out Vector3 min, out Vector3 max)
		{
			var c = transform.position + center;
			var h = new Vector3(radius, height / 2, radius);
			min = c - h; max = c + h;
			return true;
		}

		// Moves freely, but lands on the top of a solid box under it.
		public void Move(Vector3 v)
		{
			var p = transform.position;
			var np = p + v;
			isGrounded = false;
			if (v.y <= 0)
			{
				float best = float.NegativeInfinity;
				foreach (var b in Physics.Boxes())
				{
					if (b is not BoxCollider bc || bc.isTrigger) continue;
					if (!b.Box(out var min, out var max)) continue;
					if (np.x < min.x || np.x > max.x || np.z < min.z || np.z > max.z) continue;
					if (max.y <= p.y + center.y && np.y + center.y - height / 2 <= max.y && max.y > best) best = max.y;
				}
				if (best > float.NegativeInfinity)
				{
					np.y = best - center.y + height / 2;
					isGrounded = true;
				}
			}
			transform.position = np;
		}
	}

	public static class Physics
	{
		internal static IEnumerable<Collider> Boxes()
		{
			foreach (var g in Host.all.ToArray())
				if (g.activeInHierarchy)
					foreach (var c in g.components.ToArray())
						if (c is Collider col && !c.destroyed) yield return col;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) => Raycast(ray.origin, ray.direction, out hit, distance);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Raycast(origin, direction, out hit, float.PositiveInfinity);

		// The nearest box the ray meets; boxes holding the origin are skipped.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = default;
			var d = direction.normalized;
			float best = distance;
			bool found = false;
			foreach (var c in Boxes())
			{
				// Character controllers are never hit, though Unity's Raycast would meet them.
				if (c is not BoxCollider) continue;
				if (!c.Box(out var min, out var max)) continue;
				if (Inside(origin, min, max)) continue;
				if (Slab(origin, d, min, max, out float t) && t <= best)
				{
					best = t; found = true;
					hit = new RaycastHit { collider = c, distance = t, point = origin + d * t };
				}
			}
			return found;
		}

		internal static bool Inside(Vector3 p, Vector3 min, Vector3 max) =>
			p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;

		internal static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax) =>
			amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;

		static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t)
		{
			float t0 = 0, t1 = float.PositiveInfinity;
			float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dd[i]) < 1e-8f)
				{
					if (oo[i] < lo[i] || oo[i] > hi[i]) { t = 0; return false; }
					continue;
				}
				float a = (lo[i] - oo[i]) / dd[i], b = (hi[i] - oo[i]) / dd[i];
				if (a > b) (a, b) = (b, a);
				t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
				if (t0 > t1) { t = 0; return false; }
			}
			t = t0;
			return true;
		}

		// Each fixed step: the controllers' boxes entering, staying in and leaving trigger boxes.
		static HashSet<(CharacterController, BoxCollider)> contacts = new HashSet<(CharacterController, BoxCollider)>();
		internal static void Reset() => contacts.Clear();
		internal static void StepTriggers()
		{
			var all = new List<Collider>(Boxes());
			var now = new HashSet<(CharacterController, BoxCollider)>();
			foreach (var a in all)
			{
				if (a is not CharacterController cc) continue;
				cc.Box(out var amin, out var amax);
				foreach (var b in all)
				{
					if (b is not BoxCollider bc || !bc.isTrigger) continue;
					if (bc.Box(out var bmin, out var bmax) && Overlap(amin, amax, bmin, bmax)) now.Add((cc, bc));
				}
			}
			// Trigger messages go only to the trigger's object; Unity also sends them to the
			// controller's object.
			foreach (var p in now)
				if (p.Item1.Live && p.Item2.Live)
					Host.Send(p.Item2.gameObject, contacts.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter", true, p.Item1, false);
			foreach (var p in contacts)
				if (!now.Contains(p) && p.Item1.Live && p.Item2.Live)
					Host.Send(p.Item2.gameObject, "OnTriggerExit", true, p.Item1, false);
			contacts = now;
		}
	}
}
