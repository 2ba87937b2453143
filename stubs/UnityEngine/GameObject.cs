// Stand-in for the engine's GameObject: components, activation, lookup by name, SendMessage, blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal static readonly List<GameObject> All = new List<GameObject>();
		const int MaxPlaceholderDepth = 4;
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true, _dontDestroyOnLoad;
		int _depth;
		Transform _transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.Attach(this);
			_components.Add(_transform);
			All.Add(this);
		}

		// A blank placeholder stands for scene or prefab content: it answers GetComponent for a missing type by adding it.
		public bool isPlaceholder { get; set; }
		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get { return !_destroyed && _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value || _destroyed) return;
			var parent = _transform.parent;
			var wasActive = activeInHierarchy;
			_activeSelf = value;
			if (parent != null && !parent.gameObject.activeInHierarchy) return;
			if (value && !wasActive) Activate();
			else if (!value && wasActive) Deactivate();
		}

		internal void Activate()
		{
			foreach (var c in _components.ToArray()) PlayerLoop.OnActivated(c);
			foreach (var child in _transform.Children.ToArray())
				if (child.gameObject._activeSelf) child.gameObject.Activate();
		}

		internal void Deactivate()
		{
			foreach (var c in _components.ToArray()) PlayerLoop.OnDeactivated(c);
			foreach (var child in _transform.Children.ToArray())
				if (child.gameObject._activeSelf) child.gameObject.Deactivate();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// Made through its parameterless constructor (non-public too) with gameObject set before the constructor body runs.
		public Component AddComponent(Type type)
		{
			if (_destroyed) return null;
			// Off the main thread this stub logs the error and still adds the component, where
			// Unity throws.
			if (!PlayerLoop.IsMainThread) Debug.LogError("AddComponent can only be called from the main thread: " + type.Name);
			if (typeof(Transform).IsAssignableFrom(type)) return typeof(RectTransform).IsAssignableFrom(type) ? ToRect() : _transform;
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && FindComponent(t) == null && !t.IsAbstract) AddComponent(t);
			var c = (Component)FormatterServices.GetUninitializedObject(type);
			c.Attach(this);
			_components.Add(c);
			var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try { if (ctor != null) ctor.Invoke(c, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			// Unity makes no placeholders, so an unassigned reference field stays unset there.
			FillPlaceholders(c);
			if (activeInHierarchy) PlayerLoop.OnActivated(c);
			return c;
		}

		static bool IsReference(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(Fields))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						yield return f;
		}

		// Unassigned serialized references get a placeholder child named after the field; arrays and lists of them become empty.
		void FillPlaceholders(Component c)
		{
			foreach (var f in SerializedFields(c.GetType()))
			{
				var ft = f.FieldType;
				if (f.GetValue(c) != null) continue;
				if (ft.IsArray && IsReference(ft.GetElementType()))
					f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsReference(ft.GetGenericArguments()[0]))
					f.SetValue(c, Activator.CreateInstance(ft));
				else if (IsReference(ft) && !ft.IsAbstract && _depth < MaxPlaceholderDepth)
				{
					var child = new GameObject(f.Name) { isPlaceholder = true, _depth = _depth + 1 };
					child._transform.SetParent(_transform, false);
					f.SetValue(c, ft == typeof(GameObject) ? (object)child : child.GetComponent(ft));
				}
			}
		}

		internal RectTransform ToRect()
		{
			var rect = _transform as RectTransform;
			if (rect != null) return rect;
			rect = new RectTransform();
			rect.Attach(this);
			rect.TakePlace(_transform);
			_components[_components.IndexOf(_transform)] = rect;
			_transform = rect;
			return rect;
		}

		internal Component FindComponent(Type type)
		{
			foreach (var c in _components)
				if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			var c = FindComponent(type);
			// On a placeholder this adds the missing component; Unity's GetComponent returns null
			// when the component is absent.
			if (c == null && isPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) c = AddComponent(type);
			return c;
		}
		public T[] GetComponents<T>() { return _components.Where(c => !c._destroyed && c is T).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return _components.Where(c => !c._destroyed && type.IsInstanceOfType(c)).ToArray(); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			return (Component)GetComponentsInChildren(type, includeInactive).FirstOrDefault();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		internal IEnumerable<object> GetComponentsInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			foreach (var c in GetComponents(type)) yield return c;
			foreach (var child in _transform.Children.ToArray())
				foreach (var c in child.gameObject.GetComponentsInChildren(type, includeInactive)) yield return c;
		}
		public T GetComponentInParent<T>()
		{
			for (var t = _transform; t != null; t = t.parent)
			{
				var c = t.gameObject.FindComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		// Active objects only.
		public static GameObject Find(string name)
		{
			return All.ToArray().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		// Calls the method of that name on every behaviour of the object; from another thread it runs at the next frame.
		public void SendMessage(string methodName, object value = null)
		{
			// Unity throws when SendMessage is called off the main thread instead of deferring the
			// call.
			if (!PlayerLoop.IsMainThread)
			{
				PlayerLoop.Post(() => SendMessage(methodName, value));
				return;
			}
			if (!activeInHierarchy) return;
			var received = false;
			foreach (var c in _components.OfType<MonoBehaviour>().ToArray())
			{
				var m = PlayerLoop.FindMethod(c.GetType(), methodName, value);
				if (m == null || c._destroyed) continue;
				received = true;
				PlayerLoop.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal void DestroyNow()
		{
			if (_destroyed) return;
			if (activeInHierarchy) Deactivate();
			_destroyed = true;
			foreach (var child in _transform.Children.ToArray()) child.gameObject.DestroyNow();
			// Like the engine, each component's OnDestroy runs while its siblings still stand.
			foreach (var c in _components.ToArray()) if (c._awoken) { c._awoken = false; PlayerLoop.Call(c, "OnDestroy"); }
			foreach (var c in _components.ToArray()) c.DestroyNow();
			_transform.SetParent(null, false);
			All.Remove(this);
		}
	}
}
