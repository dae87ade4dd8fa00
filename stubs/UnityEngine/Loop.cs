// Stand-in for the game engine (UnityEngine): the frame loop, messages, coroutines, Time and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Host loop: no engine runs here, so the caller drives frames.
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> comps = new List<Component>();
		internal static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static int frame;

		// One frame: Start for new behaviours, Update for all live ones, then coroutines.
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.t += deltaTime;
			frame++;
			var snap = new List<MonoBehaviour>();
			foreach (Component c in comps) if (c is MonoBehaviour mb) snap.Add(mb);
			foreach (MonoBehaviour mb in snap)
				if (!mb.started && !mb.destroyed && mb.enabled && mb.go.Live) { mb.started = true; Send(mb, "Start"); }
			foreach (MonoBehaviour mb in snap)
				if (mb.started && !mb.destroyed && mb.enabled && mb.go.Live) Send(mb, "Update");
			foreach (Coroutine co in running.ToArray())
			{
				if (co.done || co.frame >= frame) continue;
				if (co.owner.destroyed || !co.owner.go.Live) { Stop(co); continue; }
				if ((co.waitFor != null && !co.waitFor.done) || Time.t < co.until) continue;
				Step(co);
			}
		}

		// Calls a parameterless message: the first declared on the type or a base, up to MonoBehaviour.
		internal static void Send(MonoBehaviour mb, string msg)
		{
			Type type = mb.GetType();
			if (!messages.TryGetValue((type, msg), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(msg, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				messages[(type, msg)] = m;
			}
			// DoNotWrapExceptions: an exception thrown by the message reaches the caller as is.
			m?.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		// The MonoBehaviours of g and of its descendants that are active below it.
		internal static List<MonoBehaviour> Collect(GameObject g, List<MonoBehaviour> l = null)
		{
			l = l ?? new List<MonoBehaviour>();
			foreach (Component c in g.comps) if (c is MonoBehaviour mb) l.Add(mb);
			foreach (Transform k in g.transform.kids) if (k.go.self) Collect(k.go, l);
			return l;
		}

		internal static void Activate(List<MonoBehaviour> l)
		{
			foreach (MonoBehaviour mb in l)
				if (!mb.awoken && !mb.destroyed && mb.go.Live) { mb.awoken = true; Send(mb, "Awake"); }
			foreach (MonoBehaviour mb in l)
				if (mb.enabled && !mb.destroyed && mb.go.Live) Send(mb, "OnEnable");
		}

		// After g's activity in hierarchy may have changed (was = before).
		internal static void Changed(GameObject g, bool was)
		{
			if (!g.inScene || g.destroyed || was == g.activeInHierarchy) return;
			List<MonoBehaviour> l = Collect(g);
			if (!was) { Activate(l); return; }
			foreach (MonoBehaviour mb in l)
				if (mb.awoken && mb.enabled && !mb.destroyed) Send(mb, "OnDisable");
			StopWhere(c => !c.owner.go.Live);
		}

		internal static void Destroy(GameObject g)
		{
			if (g.destroyed) return;
			g.transform.p?.kids.Remove(g.transform);
			g.transform.p = null;
			Remove(g);
			StopWhere(c => c.owner.destroyed);
		}
		static void Remove(GameObject g)
		{
			foreach (Transform k in g.transform.kids.ToArray()) Remove(k.go);
			foreach (Component c in g.comps) { c.destroyed = true; comps.Remove(c); }
			g.destroyed = true;
			objects.Remove(g);
		}

		internal static void Destroy(Component c)
		{
			c.destroyed = true;
			c.go.comps.Remove(c);
			comps.Remove(c);
			StopWhere(k => k.owner.destroyed);
		}

		internal static IEnumerable<Object> Find(Type type)
		{
			foreach (Component c in comps.ToArray()) if (type.IsInstanceOfType(c) && c.go.Live) yield return c;
			foreach (GameObject g in objects.ToArray()) if (type.IsInstanceOfType(g) && g.Live) yield return g;
		}

		// Runs one step of a coroutine and records what it waits for.
		internal static void Step(Coroutine co)
		{
			co.frame = frame;
			bool more;
			try { more = co.e.MoveNext(); }
			catch { Stop(co); throw; }
			if (!more) { Stop(co); return; }
			object cur = co.e.Current;
			co.waitFor = cur as Coroutine;
			co.until = cur is WaitForSeconds w ? Time.t + w.seconds - 0.0001 : double.NegativeInfinity;
		}
		static void Stop(Coroutine co) { co.done = true; running.Remove(co); }
		internal static void StopWhere(Predicate<Coroutine> p)
		{
			foreach (Coroutine co in running.ToArray()) if (p(co)) Stop(co);
		}

		// Clears the scene: every scene object is destroyed, every coroutine stopped.
		internal static void Clear()
		{
			foreach (GameObject g in objects) g.destroyed = true;
			foreach (Component c in comps) c.destroyed = true;
			foreach (Coroutine co in running) co.done = true;
			objects.Clear(); comps.Clear(); running.Clear();
		}
	}

	public static class Time
	{
		internal static double t;
		public static float deltaTime { get; internal set; }
		public static float time => (float)t;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator e;
		internal MonoBehaviour owner;
		internal Coroutine waitFor;
		internal double until;
		internal int frame;
		internal bool done;
		internal Coroutine() { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// There are no scene files here: loading a scene just clears the current one.
		public static void LoadScene(int sceneBuildIndex) => Engine.Clear();
		public static void LoadScene(string sceneName) => Engine.Clear();
	}
}
