// Stand-in for the engine's Component, Behaviour and MonoBehaviour (coroutines).
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public partial class Component : Object
	{
		GameObject _gameObject;
		internal bool _awoken, _started;

		internal void Attach(GameObject go) { _gameObject = go; }
		/// <summary>
		/// Nothing in these accessors checks _destroyed, so a destroyed component still reaches its
		/// game object, its transform and its components, unlike Unity, which throws
		/// MissingReferenceException.
		/// </summary>
		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		internal override string GetName() { return _gameObject.name; }
		internal override void SetName(string value) { _gameObject.name = value; }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }

		internal void DestroyNow()
		{
			if (_destroyed) return;
			if (this is Transform && !_gameObject._destroyed)
			{
				Debug.LogError("Can't destroy Transform component of " + name);
				return;
			}
			if (_gameObject.activeInHierarchy) PlayerLoop.OnDeactivated(this);
			if (_awoken) PlayerLoop.Call(this, "OnDestroy");
			PlayerLoop.Forget(this);
			_gameObject._components.Remove(this);
			_destroyed = true;
		}
	}

	public partial class Behaviour : Component
	{
		internal bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (_awoken && !_destroyed && gameObject.activeInHierarchy) PlayerLoop.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && !_destroyed && gameObject.activeInHierarchy; } }
	}

	public partial class MonoBehaviour : Behaviour
	{
		// Runs at once up to the first yield, like the engine; null when the object is inactive.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			PlayerLoop.Coroutines.Add(c);
			c.Step();
			return c;
		}
		public void StopAllCoroutines()
		{
			foreach (var c in PlayerLoop.Coroutines.Where(c => c.Owner == this).ToArray()) c.Stop();
		}
	}
}
