// Stand-in for the engine's UnityEngine.Object: names, deferred destroy, "a destroyed object equals null".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
	public partial class Object
	{
		static int _nextId;
		readonly int _id = Interlocked.Increment(ref _nextId);
		string _name;
		internal bool _destroyed;

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return _name; }
		internal virtual void SetName(string value) { _name = value; }

		/// <summary>
		/// The hash is a counter that goes up by one for each object made here, not the engine's
		/// instance ID.
		/// </summary>
		public override int GetHashCode() { return _id; }
		public override bool Equals(object other) { var o = other as Object; return (o != null || other == null) && this == o; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o._destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (ReferenceEquals(b, null)) return a._destroyed;
			if (ReferenceEquals(a, null)) return b._destroyed;
			return false;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// Destroyed at the end of the frame (or after t seconds).
		public static void Destroy(Object obj, float t = 0f)
		{
			if (!obj) return;
			PlayerLoop.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!obj) return;
			// An object that is neither a GameObject nor a Component is only marked as destroyed
			// here; the engine frees the object itself.
			var go = obj as GameObject;
			if (go != null) go.DestroyNow();
			else if (obj is Component) ((Component)obj).DestroyNow();
			else obj._destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject._dontDestroyOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		// Only objects that are active, like the engine.
		static Object[] FindObjectsOfType(Type type)
		{
			var result = new List<Object>();
			foreach (var go in GameObject.All.ToArray())
			{
				if (go._destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) result.Add(go);
				foreach (var c in go._components)
					if (!c._destroyed && type.IsInstanceOfType(c)) result.Add(c);
			}
			return result.ToArray();
		}
	}
}
