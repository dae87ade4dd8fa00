// Stand-in for the game engine (UnityEngine): Object, GameObject, components, Transform and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string nm = "";
		public Object() { }
		public virtual string name { get => nm; set => nm = value; }

		// A destroyed Object compares equal to null.
		static bool IsNull(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is null ? IsNull(this) : o is Object u && this == u;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static Object Instantiate(Object original) => Clone(original, false, default, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, true, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, false, default, default);

		static Object Clone(Object o, bool place, Vector3 pos, Quaternion rot)
		{
			if (IsNull(o)) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject src = o as GameObject ?? (o as Component)?.gameObject;
			if (src is null)
			{
				Object k = (Object)o.MemberwiseClone();
				k.name = o.name + "(Clone)";
				CopyFields(k, map);
				return k;
			}
			GameObject g = CloneTree(src, map);
			g.name = src.name + "(Clone)";
			g.transform.localPosition = place ? pos : src.transform.position;
			g.transform.localRotation = place ? rot : src.transform.rotation;
			foreach (Object c in new List<Object>(map.Values))
				if (c is Component && !(c is Transform)) CopyFields(c, map);
			if (g.Live) Engine.Activate(Engine.Collect(g));
			return map[o];
		}

		static GameObject CloneTree(GameObject o, Dictionary<Object, Object> map)
		{
			var g = new GameObject(o.name) { layer = o.layer, tag = o.tag };
			g.self = o.self;
			Transform t = g.transform, ot = o.transform;
			map[o] = g; map[ot] = t;
			t.localPosition = ot.localPosition; t.localRotation = ot.localRotation; t.localScale = ot.localScale;
			foreach (Component c in o.comps)
			{
				if (c is Transform) continue;
				var k = (Component)c.MemberwiseClone();
				if (k is MonoBehaviour m) m.awoken = m.started = false;
				g.Attach(k);
				map[c] = k;
			}
			foreach (Transform ch in ot.kids)
			{
				GameObject cg = CloneTree(ch.gameObject, map);
				cg.transform.p = t; t.kids.Add(cg.transform);
			}
			return g;
		}

		// Gives a clone its own arrays and lists, and points references into the cloned hierarchy at the clones.
		static void CopyFields(Object o, Dictionary<Object, Object> map)
		{
			// Every instance field is carried over, private or not, with or without
			// SerializeField. Unity's Instantiate copies only serialized fields, and the rest
			// start as in a new object.
			for (Type t = o.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					object v = f.GetValue(o);
					if (v is Object r) { if (map.TryGetValue(r, out Object n)) f.SetValue(o, n); }
					else if (v is Array a)
					{
						var n = (Array)a.Clone();
						if (a.Rank == 1) for (int i = 0; i < n.Length; i++) n.SetValue(Map(n.GetValue(i), map), i);
						f.SetValue(o, n);
					}
					else if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						var n = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in l) n.Add(Map(e, map));
						f.SetValue(o, n);
					}
				}
		}
		static object Map(object v, Dictionary<Object, Object> map) => v is Object r && map.TryGetValue(r, out Object n) ? n : v;

		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			// Destruction happens at once and sends no OnDisable or OnDestroy. Unity defers it to
			// the end of the frame and sends both.
			if (obj is GameObject g) Engine.Destroy(g);
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is Component c) Engine.Destroy(c);
			else obj.destroyed = true;
		}

		// Components (or GameObjects) of active scene objects, in creation order.
		public static Object FindObjectOfType(Type type) { foreach (Object o in Engine.Find(type)) return o; return null; }
		public static T FindObjectOfType<T>() where T : Object => FindObjectOfType(typeof(T)) as T;
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var l = new List<T>();
			foreach (Object o in Engine.Find(typeof(T))) l.Add((T)o);
			return l.ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool inScene, self = true;
		public Transform transform { get; }
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag here, while Unity rejects a tag that is not defined in
		/// the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool scene)
		{
			this.name = name;
			inScene = scene;
			if (scene) Engine.objects.Add(this);
			transform = new Transform();
			Attach(transform);
		}

		internal void Attach(Component c)
		{
			c.go = this; c.destroyed = false;
			comps.Add(c);
			if (inScene) Engine.comps.Add(c);
		}

		public bool activeSelf => self;
		public bool activeInHierarchy => self && (transform.p is null || transform.p.gameObject.activeInHierarchy);
		internal bool Live => inScene && !destroyed && activeInHierarchy;

		public void SetActive(bool value)
		{
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			Engine.Changed(this, was);
		}

		public bool CompareTag(string t) => tag == t;

		public Component AddComponent(Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
				throw new ArgumentException("AddComponent: cannot add " + type);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour mb && Live) Engine.Activate(new List<MonoBehaviour> { mb });
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() => GetComponent(typeof(T)) is T r ? r : default;
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.tag == t;
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponent<T>() => go.GetComponent<T>();
	}

	/// <summary>
	/// Setting enabled only changes the flag and sends no OnEnable or OnDisable, unlike Unity,
	/// which sends them when it changes on an active object.
	/// </summary>
	public class Behaviour : Component
	{
		// A disabled MonoBehaviour gets no OnEnable, Start or Update.
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new ArgumentNullException(nameof(routine));
			if (destroyed || !go.Live)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { e = routine, owner = this };
			Engine.running.Add(co);
			Engine.Step(co);
			return co;
		}
		public void StopCoroutine(IEnumerator routine) => Engine.StopWhere(c => ReferenceEquals(c.owner, this) && ReferenceEquals(c.e, routine));
		public void StopCoroutine(Coroutine routine) => Engine.StopWhere(c => ReferenceEquals(c, routine));
		public void StopAllCoroutines() => Engine.StopWhere(c => ReferenceEquals(c.owner, this));
	}

	public class Transform : Component
	{
		internal Transform p;
		internal readonly List<Transform> kids = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get => p is null ? localPosition : p.TransformPoint(localPosition);
			set => localPosition = p is null ? value : p.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => p is null ? localRotation : p.rotation * localRotation;
			set => localRotation = p is null ? value : Quaternion.Inverse(p.rotation) * value;
		}

		// Keeps the world position and rotation; moving under an inactive (or active) parent toggles activity.
		public Transform parent
		{
			get => p;
			set
			{
				if (ReferenceEquals(value, p)) return;
				for (Transform a = value; !(a is null); a = a.p) if (ReferenceEquals(a, this)) return;
				Vector3 wp = position; Quaternion wr = rotation;
				bool was = go.activeInHierarchy;
				p?.kids.Remove(this);
				p = value;
				p?.kids.Add(this);
				position = wp; rotation = wr;
				Engine.Changed(go, was);
			}
		}
		public void SetParent(Transform parent) => this.parent = parent;
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];

		public void Translate(Vector3 v) => position += rotation * v;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

		public Vector3 TransformPoint(Vector3 v)
		{
			Vector3 l = localPosition + localRotation * Vector3.Scale(localScale, v);
			return p is null ? l : p.TransformPoint(l);
		}
		public Vector3 InverseTransformPoint(Vector3 v)
		{
			Vector3 l = Quaternion.Inverse(localRotation) * ((p is null ? v : p.InverseTransformPoint(v)) - localPosition);
			Vector3 s = localScale;
			return new Vector3(s.x != 0 ? l.x / s.x : 0, s.y != 0 ? l.y / s.y : 0, s.z != 0 ? l.z / s.z : 0);
		}
	}

	public class ScriptableObject : Object
	{
		// As in the engine, one made with new has no native part and compares equal to null;
		// CreateInstance and loaded assets have one.
		[ThreadStatic] static bool creating;
		public ScriptableObject() { destroyed = !creating; creating = false; }
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		internal static ScriptableObject CreateInstance(Type t) { creating = true; return (ScriptableObject)Activator.CreateInstance(t, true); }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	/// <summary>
	/// Only center and size are kept. Nothing collides and no collision or trigger messages are
	/// sent, unlike Unity's physics.
	/// </summary>
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
		public int order { get; set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
