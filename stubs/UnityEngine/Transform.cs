// Stand-in for the engine's Transform and RectTransform: the hierarchy and the values set on it (nothing is drawn).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> Children = new List<Transform>();
		Transform _parent;

		internal Transform() { }

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public IEnumerator GetEnumerator() { return Children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		// Moving under an inactive parent (or out of one) disables (or enables) the object's behaviours, like the engine.
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, _parent)) return;
			var go = gameObject;
			var wasActive = go.activeInHierarchy;
			if (_parent != null) _parent.Children.Remove(this);
			_parent = p;
			if (p != null) p.Children.Add(this);
			if (go._destroyed) return;
			if (!wasActive && go.activeInHierarchy) go.Activate();
			else if (wasActive && !go.activeInHierarchy) go.Deactivate();
		}

		// Takes the place of another transform of the same object in the hierarchy.
		internal void TakePlace(Transform old)
		{
			localPosition = old.localPosition;
			localRotation = old.localRotation;
			_parent = old._parent;
			if (_parent != null) _parent.Children[_parent.Children.IndexOf(old)] = this;
			foreach (var child in old.Children)
			{
				child._parent = this;
				Children.Add(child);
			}
		}
	}

	public partial class RectTransform : Transform
	{
		internal RectTransform() { }

		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
