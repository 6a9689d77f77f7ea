// Stand-in for the Unity engine (UnityEngine): the player loop. One static entry (Engine.Run) runs N seconds of game
// time at a fixed step: next-frame actions, triggers, Start/Update, Invoke timers, coroutines, animations, LateUpdate,
// then the destroys queued during the frame (with OnDestroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Each frame advances game time by exactly 1/30 s, while in Unity the frame time varies
		/// from frame to frame.
		/// </summary>
		public const float Step = 1f / 30f;
		public static float Time { get; private set; }
		public static int FrameCount { get; private set; }
		public static bool QuitRequested { get; internal set; }
		/// <summary>Exceptions thrown by game callbacks; like Unity, they are logged and the frame goes on.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		static readonly List<GameObject> _objects = new List<GameObject>();
		static List<Action> _later = new List<Action>();
		static readonly List<Timer> _timers = new List<Timer>();
		static readonly List<Routine> _routines = new List<Routine>();
		static readonly List<Object> _toDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

		class Timer { public MonoBehaviour target; public string method; public float due, repeat; }
		class Routine { public MonoBehaviour owner; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public object wait; public Coroutine handle; }

		/// <summary>Empties the scene and every queue, for a fresh start in the same process (tests).</summary>
		public static void Reset()
		{
			_objects.Clear(); _later.Clear(); _timers.Clear(); _routines.Clear(); _toDestroy.Clear(); Errors.Clear();
			Time = 0; FrameCount = 0; QuitRequested = false;
			Input.Clear();
			Prefabs.Clear();
			Physics.Clear();
			EasyTouch.ClearListeners();
		}

		internal static void Register(GameObject go) { _objects.Add(go); }
		public static IEnumerable<GameObject> Objects() { return _objects.Where(g => !g._destroyed).ToList(); }

		/// <summary>Runs the action at the start of the next frame (plug-in answers, WWW completion).</summary>
		public static void Later(Action action) { _later.Add(action); }

		/// <summary>True while something the game waits on is going on: animations, tweens, Invoke, coroutines, next-frame actions.</summary>
		public static bool Busy
		{
			get
			{
				if (_later.Count > 0 || _routines.Count > 0 || _timers.Any(t => t.repeat < 0 && !t.target._destroyed)) return true;
				foreach (GameObject go in _objects)
					if (go.activeInHierarchy)
						foreach (Component c in go._components)
							if ((c is Animation && ((Animation)c).isPlaying) || (c is iTween && !c._destroyed)) return true;
				return false;
			}
		}

		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds / Step - 1e-4));
			for (int i = 0; i < frames && !QuitRequested; i++) Frame();
		}

		/// <summary>Runs frames until nothing is busy (at least minSeconds, at most maxSeconds).</summary>
		public static void Settle(float minSeconds, float maxSeconds)
		{
			float start = Time;
			do Frame(); while (!QuitRequested && Time - start < maxSeconds && (Time - start < minSeconds || Busy));
		}

		public static void Frame()
		{
			Time += Step;
			FrameCount++;
			List<Action> now = _later;
			_later = new List<Action>();
			foreach (Action a in now) Guard(a);

			Physics.Step(_objects);

			List<MonoBehaviour> behaviours = Live().ToList();
			foreach (MonoBehaviour mb in behaviours)
			{
				if (!Runs(mb)) continue;
				if (!mb._started) { mb._started = true; Call(mb, "Start", null); }
				Call(mb, "Update", null);
			}

			foreach (Timer t in _timers.ToList())
			{
				if (t.target._destroyed) { _timers.Remove(t); continue; }
				if (t.due > Time + 1e-4f) continue;
				if (t.repeat < 0) _timers.Remove(t); else t.due += Math.Max(t.repeat, Step);
				Call(t.target, t.method, null);
			}

			foreach (Routine r in _routines.ToList()) StepRoutine(r);

			foreach (MonoBehaviour mb in behaviours)
				if (Runs(mb) && mb._started) Call(mb, "LateUpdate", null);

			// Animations advance here after LateUpdate, so their events arrive late in the frame;
			// Unity samples animations between Update and LateUpdate.
			foreach (Animation anim in _objects.SelectMany(g => g._components.OfType<Animation>()).ToList())
				if (!anim._destroyed && anim.enabled && anim.gameObject.activeInHierarchy) Guard(() => anim.Tick(Step));

			FlushDestroys();
			Input.EndFrame();
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in _objects.ToList())
				foreach (Component c in go._components.ToList())
					if (c is MonoBehaviour) yield return (MonoBehaviour)c;
		}

		static bool Runs(MonoBehaviour mb) { return !mb._destroyed && mb._awoken && mb.enabled && mb.gameObject.activeInHierarchy; }

		internal static void Awake(Component c)
		{
			Animation anim = c as Animation;
			if (anim != null) anim.OnActivated();
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb._awoken) return;
			mb._awoken = true;
			Call(mb, "Awake", null);
			if (!mb._destroyed && mb.enabled) Call(mb, "OnEnable", null);
		}

		/// <summary>Wakes every component of an object that has just become active, and its active children.</summary>
		internal static void Activate(GameObject go)
		{
			foreach (GameObject g in go.transform.Subtree().ToList())
				if (g.activeInHierarchy)
					foreach (Component c in g._components.ToList()) Awake(c);
		}

		internal static void Destroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj._destroyed || _toDestroy.Contains(obj)) return;
			_toDestroy.Add(obj);
		}

		static void FlushDestroys()
		{
			while (_toDestroy.Count > 0)
			{
				Object obj = _toDestroy[0];
				_toDestroy.RemoveAt(0);
				if (obj._destroyed) continue;
				GameObject go = obj as GameObject;
				if (go != null)
				{
					List<GameObject> tree = go.transform.Subtree().ToList();
					foreach (GameObject g in tree)
						foreach (Component c in g._components.ToList()) DestroyComponent(c);
					foreach (GameObject g in tree) { g._destroyed = true; _objects.Remove(g); }
					if (go.transform._parent != null) go.transform._parent._children.Remove(go.transform);
				}
				else if (obj is Component) { DestroyComponent((Component)obj); ((Component)obj)._go._components.Remove((Component)obj); }
				else obj._destroyed = true;
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c._destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb._awoken) Call(mb, "OnDestroy", null);
			c._destroyed = true;
			_timers.RemoveAll(t => t.target == c);
			_routines.RemoveAll(r => ReferenceEquals(r.owner, c));
		}

		internal static void AddTimer(MonoBehaviour target, string method, float time, float repeat)
		{
			_timers.Add(new Timer { target = target, method = method, due = Time + time, repeat = repeat });
		}
		internal static void CancelTimers(MonoBehaviour target, string method) { _timers.RemoveAll(t => t.target == target && (method == null || t.method == method)); }
		internal static bool HasTimer(MonoBehaviour target, string method) { return _timers.Any(t => t.target == target && t.method == method); }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { owner = owner, handle = new Coroutine() };
			r.stack.Push(routine);
			_routines.Add(r);
			StepRoutine(r);
			return r.handle;
		}
		internal static void StopCoroutines(MonoBehaviour owner) { _routines.RemoveAll(r => ReferenceEquals(r.owner, owner)); }

		static void StepRoutine(Routine r)
		{
			// Only destroying the owner ends a coroutine here; Unity also stops all of a
			// behaviour's coroutines when its GameObject is deactivated.
			if (r.owner._destroyed) { _routines.Remove(r); return; }
			WWW www = r.wait as WWW;
			if (www != null && !www.isDone) return;
			WaitForSeconds wfs = r.wait as WaitForSeconds;
			if (wfs != null && Time < wfs.until) return;
			Coroutine co = r.wait as Coroutine;
			if (co != null && !co.done) return;
			r.wait = null;
			while (r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				bool more = false;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); r.stack.Clear(); break; }
				if (!more) { r.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
				wfs = y as WaitForSeconds;
				if (wfs != null) wfs.until = Time + wfs.seconds;
				r.wait = y;
				return;
			}
			r.handle.done = true;
			_routines.Remove(r);
		}

		/// <summary>Calls a method by name on a component, private ones too, with an optional argument. False when there is none.</summary>
		internal static bool Call(Component target, string method, object arg)
		{
			MethodInfo m = Find(target.GetType(), method);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { Convert(arg, ps[0].ParameterType) };
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
			return true;
		}

		static MethodInfo Find(Type type, string name)
		{
			MethodInfo m;
			if (_methods.TryGetValue((type, name), out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			_methods[(type, name)] = m;
			return m;
		}

		static object Convert(object arg, Type type)
		{
			if (arg == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(arg)) return arg;
			if (arg is string && type.IsEnum) return Enum.Parse(type, (string)arg);
			return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		static void Guard(Action a)
		{
			try { a(); } catch (Exception e) { Report(e); }
		}

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Debug.Log("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}
	}

	public class Coroutine { internal bool done; }
	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds, until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
