// Stand-in for the engine's UnityEngine.Events: UnityEvent and UnityAction (a listener's exception is logged, the others still run).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> _listeners = new List<Delegate>();

		public void RemoveAllListeners() { _listeners.Clear(); }

		internal void Add(Delegate call) { _listeners.Add(call); }
		/// <summary>
		/// Only the first matching entry is taken out, so a listener added twice still runs once;
		/// the engine's RemoveListener drops every match.
		/// </summary>
		internal void Remove(Delegate call) { _listeners.Remove(call); }

		internal void Raise(Action<Delegate> call)
		{
			foreach (var listener in _listeners.ToArray())
			{
				try { call(listener); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { Raise(d => ((UnityAction)d)()); }
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { Raise(d => ((UnityAction<T0>)d)(arg0)); }
	}
}
