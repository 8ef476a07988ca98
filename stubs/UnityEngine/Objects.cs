// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and scripts.
// The frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal string _name = "";
		internal bool destroyed;
		public virtual string name { get => _name; set => _name = value; }
		internal virtual bool Dead => destroyed;

		// A destroyed or missing object is false and == null, as in Unity.
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.Dead;
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		/// <summary>
		/// Compares references only, so a destroyed object's Equals(null) gives false here; Unity's
		/// Equals compares the way == does, so the same call gives true there.
		/// </summary>
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original is Component c) return Host.Clone(c.gameObject, position, rotation).GetComponent(c.GetType());
			return Host.Clone((GameObject)original, position, rotation);
		}
		public static void Destroy(Object o) { if (o) Host.pendingDestroy.Add(o); }
		public static void DestroyImmediate(Object o) { if (o) Host.DestroyNow(o); }
		/// <summary>
		/// Returns the bare name; Unity appends the type in parentheses.
		/// </summary>
		public override string ToString() => name;
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			_name = name;
			transform = new Transform { go = this };
			components.Add(transform);
			Host.all.Add(this);
		}

		public bool activeInHierarchy => activeSelf && !destroyed && (transform._parent == null || transform._parent.gameObject.activeInHierarchy);
		public bool active { get => activeSelf; set => SetActive(value, false); }
		public void SetActiveRecursively(bool b) => SetActive(b, true);

		void SetActive(bool b, bool recursive)
		{
			var subtree = new List<GameObject>();
			Collect(subtree);
			var was = new HashSet<GameObject>();
			foreach (var g in subtree) if (g.activeInHierarchy) was.Add(g);
			if (recursive) foreach (var g in subtree) g.activeSelf = b;
			else activeSelf = b;
			if (Host.building) return;
			var woke = subtree.FindAll(g => g.activeInHierarchy && !was.Contains(g));
			Host.Activate(woke);
		}

		internal void Collect(List<GameObject> list)
		{
			list.Add(this);
			foreach (var c in transform.children.ToArray()) c.gameObject.Collect(list);
		}

		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			components.Add(c);
			if (c is TextMesh && !GetComponent<Renderer>()) AddComponent(typeof(Renderer));
			if (c is MonoBehaviour b && !Host.building && activeInHierarchy) Host.Wake(new List<MonoBehaviour> { b });
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type t) => components.Find(c => t.IsInstanceOfType(c) && !c.destroyed);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		// The object itself first, then its children depth-first; active ones only.
		public Component[] GetComponentsInChildren(Type t)
		{
			var objs = new List<GameObject>();
			Collect(objs);
			var res = new List<Component>();
			foreach (var g in objs)
				if (g.activeInHierarchy) res.AddRange(g.components.FindAll(c => t.IsInstanceOfType(c)));
			return res.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component => Array.ConvertAll(GetComponentsInChildren(typeof(T)), c => (T)c);

		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();

		public void SendMessage(string m) => Host.Send(this, m, false, null, true);
		public void SendMessage(string m, object arg) => Host.Send(this, m, true, arg, true);
		public void SendMessage(string m, SendMessageOptions o) => Host.Send(this, m, false, null, o == SendMessageOptions.RequireReceiver);
		public void SendMessage(string m, object arg, SendMessageOptions o) => Host.Send(this, m, true, arg, o == SendMessageOptions.RequireReceiver);

		// A name with '/' is followed as a path below an object of the first name.
		public static GameObject Find(string name)
		{
			var parts = name.Split(new[] { '/' }, 2);
			foreach (var g in Host.all.ToArray())
			{
				if (g.name != parts[0] || !g.activeInHierarchy) continue;
				if (parts.Length == 1) return g;
				var t = g.transform.Find(parts[1]);
				if (t && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		/// <summary>
		/// Any tag string is accepted, so an undefined tag gives null in this stub; Unity throws
		/// for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Host.all.Find(g => g.tag == tag && g.activeInHierarchy);
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public override string name { get => go.name; set => go.name = value; }
		internal override bool Dead => destroyed || go == null || go.destroyed;
		public Renderer renderer => go.GetComponent<Renderer>();
		public Animation animation => go.GetComponent<Animation>();
		public AudioSource audio => go.GetComponent<AudioSource>();
		public Camera camera => go.GetComponent<Camera>();
		public Component GetComponent(Type t) => go.GetComponent(t);
		public T GetComponent<T>() where T : Component => go.GetComponent<T>();
		public Component[] GetComponentsInChildren(Type t) => go.GetComponentsInChildren(t);
		public void SendMessage(string m) => go.SendMessage(m);
		public void SendMessage(string m, object arg) => go.SendMessage(m, arg);
	}

	public class Transform : Component
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }

		// Scale is not inherited: world position is the parent's position plus its rotation of ours.
		public Vector3 position
		{
			get => _parent == null ? lp : _parent.position + _parent.rotation * lp;
			set => lp = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
		}
		public Quaternion rotation
		{
			get => _parent == null ? lr : _parent.rotation * lr;
			set => lr = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}
		/// <summary>
		/// Multiplies the local scales up the parent chain component by component and ignores
		/// rotation; Unity derives lossyScale from the world matrix, so it differs under rotated
		/// parents with non-uniform scale.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				var s = ls;
				for (var p = _parent; p != null; p = p._parent) s = new Vector3(s.x * p.ls.x, s.y * p.ls.y, s.z * p.ls.z);
				return s;
			}
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
		public Vector3 forward => rotation * Vector3.forward;

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get => _parent;
			set
			{
				Vector3 p = position; Quaternion r = rotation;
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
				position = p; rotation = r;
			}
		}

		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];

		// Searches the children by a path of names, inactive ones too.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.Find(c => c.name == part && !c.Dead);
				if (t == null) return null;
			}
			return t;
		}

		public void Rotate(Vector3 e) => lr = lr * Quaternion.Euler(e.x, e.y, e.z);
		public void LookAt(Transform t) => rotation = Quaternion.LookRotation(t.position - position);
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here: setting it calls no OnEnable or OnDisable, unlike Unity's enabled
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => Host.StartCoroutine(this, routine);
		public void InvokeRepeating(string method, float delay, float rate) =>
			Host.invokes.Add(new Host.Invoke { owner = this, method = method, next = Time.time + delay, rate = rate });
		public static void print(object message) => Debug.Log(message);
	}

	public class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int level;
		public float progress;
		public int priority;
		public bool isDone;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
