// Stand-in for the engine's player loop: frames driven by Tick (tests) or RunRealTime (the start program).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static partial class PlayerLoop
	{
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		static readonly List<Behaviour> _behaviours = new List<Behaviour>();
		static readonly List<Behaviour> _pendingStart = new List<Behaviour>();
		static readonly List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
		static readonly ConcurrentQueue<Action> _posted = new ConcurrentQueue<Action>();
		static readonly Dictionary<(Type, string, int, Type), MethodInfo> _methods = new Dictionary<(Type, string, int, Type), MethodInfo>();
		static Thread _mainThread;
		static string _levelToLoad;
		static bool _quitRequested;

		// Around the OnGUI calls of a frame (the IMGUI stand-in begins and ends its frame here).
		public static event Action BeforeGui, AfterGui;
		// After Application.LoadLevel has unloaded the scene's objects at the end of a frame.
		public static event Action<string> LevelLoaded;

		public static bool HasQuit { get; private set; }
		public static bool IsMainThread { get { return _mainThread == null || _mainThread == Thread.CurrentThread; } }
		public static GameObject[] RootObjects
		{
			get { return GameObject.All.Where(go => !go._destroyed && go.transform.parent == null).ToArray(); }
		}

		// Thread-safe: runs the action on the loop's thread at the start of the next frame.
		public static void Post(Action action) { _posted.Enqueue(action); }

		// One frame: posted actions, Start, Update, coroutines, LateUpdate, OnGUI, destroys, a requested level load or quit.
		public static void Tick(float seconds)
		{
			_mainThread = Thread.CurrentThread;
			Time.Advance(seconds);
			Input.BeginFrame();
			Action action;
			for (var n = _posted.Count; n > 0 && _posted.TryDequeue(out action); n--)
				Safe(action);
			foreach (var b in _pendingStart.ToArray())
				if (b._destroyed) _pendingStart.Remove(b);
				else if (b.isActiveAndEnabled)
				{
					_pendingStart.Remove(b);
					b._started = true;
					Call(b, "Start");
				}
			CallAll("Update");
			foreach (var c in Coroutines.ToArray())
				if (!c.Done && c.IsReady()) c.Step();
			CallAll("LateUpdate");
			Safe(BeforeGui);
			CallAll("OnGUI");
			Safe(AfterGui);
			DestroyDue();
			if (_levelToLoad != null)
			{
				LoadLevel();
				// What the unloaded scene destroys goes with it, before the new scene starts.
				DestroyDue();
			}
			if (_quitRequested && !HasQuit)
			{
				HasQuit = true;
				foreach (var b in _behaviours.ToArray()) Call(b, "OnApplicationQuit");
			}
		}

		public static void RunRealTime(Func<bool> keepRunning, int fps = 60)
		{
			_mainThread = Thread.CurrentThread;
			var clock = Stopwatch.StartNew();
			var last = 0.0;
			while (!HasQuit && (keepRunning == null || keepRunning()))
			{
				var now = clock.Elapsed.TotalSeconds;
				Tick((float)(now - last));
				last = now;
				var rest = 1.0 / fps - (clock.Elapsed.TotalSeconds - now);
				if (rest > 0) Thread.Sleep((int)(rest * 1000));
			}
		}

		// For tests: destroys every object and clears time, input, posted work and the quit state.
		public static void Reset()
		{
			_mainThread = Thread.CurrentThread;
			// OnDestroy may make new objects (e.g. a singleton asked for), so until none is left.
			for (var round = 0; round < 10 && RootObjects.Length > 0; round++)
				foreach (var go in RootObjects) Object.DestroyImmediate(go);
			GameObject.All.Clear();
			_behaviours.Clear();
			_pendingStart.Clear();
			_destroys.Clear();
			Coroutines.Clear();
			Action a;
			while (_posted.TryDequeue(out a)) { }
			_levelToLoad = null;
			_quitRequested = HasQuit = false;
			Time.Reset();
			Input.Reset();
		}

		internal static void ScheduleDestroy(Object obj, float delay) { _destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }
		internal static void RequestLevel(string name) { _levelToLoad = name; }
		internal static void RequestQuit() { _quitRequested = true; }

		static void DestroyDue()
		{
			foreach (var d in _destroys.ToArray())
				if (d.Value <= Time.time)
				{
					_destroys.Remove(d);
					Object.DestroyImmediate(d.Key);
				}
		}

		static void LoadLevel()
		{
			var name = _levelToLoad;
			_levelToLoad = null;
			foreach (var go in RootObjects)
				if (!go._dontDestroyOnLoad) Object.DestroyImmediate(go);
			Time.LevelLoaded();
			if (LevelLoaded != null) Safe(() => LevelLoaded(name));
		}

		internal static void OnActivated(Component c)
		{
			if (!c._awoken)
			{
				c._awoken = true;
				var b = c as Behaviour;
				if (b != null)
				{
					_behaviours.Add(b);
					_pendingStart.Add(b);
				}
				Call(c, "Awake");
			}
			if (c is Behaviour && ((Behaviour)c).isActiveAndEnabled) Call(c, "OnEnable");
		}

		internal static void OnDeactivated(Component c)
		{
			if (c is Behaviour && c._awoken && ((Behaviour)c)._enabled) Call(c, "OnDisable");
			foreach (var co in Coroutines.Where(co => co.Owner == c).ToArray()) co.Stop();
		}

		internal static void Forget(Component c)
		{
			var b = c as Behaviour;
			if (b == null) return;
			_behaviours.Remove(b);
			_pendingStart.Remove(b);
		}

		static void CallAll(string method)
		{
			foreach (var b in _behaviours.ToArray())
				if (b._started && b.isActiveAndEnabled) Call(b, method);
		}

		// Calls a script method found by name (private too); an exception is logged and the loop goes on.
		internal static void Call(Component c, string method, params object[] args)
		{
			var m = FindMethod(c.GetType(), method, args.Length == 0 ? null : args[0], args.Length);
			if (m != null) Call(c, m, args.Length == 0 ? null : args);
		}

		internal static void Call(Component c, MethodInfo m, object[] args)
		{
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void Safe(Action action)
		{
			try { if (action != null) action(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		// The most derived method of that name taking no argument or one that accepts the value.
		internal static MethodInfo FindMethod(Type type, string name, object value, int arity = -1)
		{
			var key = (type, name, arity, value == null ? null : value.GetType());
			MethodInfo found;
			lock (_methods)
				if (_methods.TryGetValue(key, out found)) return found;
			for (var t = type; t != null && found == null && t != typeof(Component); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && !m.IsGenericMethodDefinition)
					.FirstOrDefault(m => Accepts(m.GetParameters(), value, arity));
			lock (_methods) _methods[key] = found;
			return found;
		}

		static bool Accepts(ParameterInfo[] ps, object value, int arity)
		{
			if (arity >= 0 && ps.Length != arity) return false;
			if (ps.Length == 0) return true;
			if (ps.Length != 1) return false;
			return value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value);
		}
	}

	public partial class YieldInstruction { }

	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	// Waited on as a nested routine while keepWaiting is true.
	public abstract partial class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public partial class AsyncOperation : YieldInstruction { }

	public sealed partial class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour Owner;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		object _wait;
		float _waitStart;
		int _frame;
		internal bool Done { get; private set; }

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner;
			_stack.Push(routine);
		}

		internal void Stop()
		{
			Done = true;
			PlayerLoop.Coroutines.Remove(this);
		}

		internal bool IsReady()
		{
			if (_frame == Time.frameCount) return false;
			if (_wait is WaitForSeconds) return Time.time - _waitStart >= ((WaitForSeconds)_wait).Seconds;
			if (_wait is Coroutine) return ((Coroutine)_wait).Done;
			return true;
		}

		// Runs the routine to its next wait; a yielded IEnumerator runs nested.
		internal void Step()
		{
			_frame = Time.frameCount;
			while (_stack.Count > 0 && !Done)
			{
				var top = _stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					break;
				}
				if (!moved)
				{
					_stack.Pop();
					continue;
				}
				_wait = top.Current;
				_waitStart = Time.time;
				if (_wait is IEnumerator) _stack.Push((IEnumerator)_wait);
				else return;
			}
			Stop();
		}
	}
}
