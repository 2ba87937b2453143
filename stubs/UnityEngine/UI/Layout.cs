// Stand-in for the engine's UI layout types (ScrollRect, LayoutElement, VerticalLayoutGroup, RectOffset, TextAnchor).
using System;
using UnityEngine.Events;

namespace UnityEngine
{
	/// <summary>
	/// Only one of the engine's nine anchors exists in this stub.
	/// </summary>
	public enum TextAnchor { UpperLeft }

	[Serializable]
	public class RectOffset
	{
		public int left, top;
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public partial class ScrollRect : MonoBehaviour
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField]
		private RectTransform m_Content;
		[SerializeField]
		private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		public RectTransform content { get { return m_Content; } }
		public bool vertical { get; set; } = true;
		public Vector2 velocity { get; set; }
		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } }

		public void StopMovement() { velocity = Vector2.zero; }
	}

	[RequireComponent(typeof(RectTransform))]
	public partial class LayoutElement : MonoBehaviour
	{
		public float preferredWidth { get; set; } = -1;
		public float preferredHeight { get; set; } = -1;
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract partial class LayoutGroup : MonoBehaviour
	{
		[SerializeField]
		private RectOffset m_Padding = new RectOffset();

		public RectOffset padding { get { return m_Padding; } }
		public TextAnchor childAlignment { get; set; }
	}

	public abstract partial class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
		public bool childForceExpandWidth { get; set; } = true;
		public bool childForceExpandHeight { get; set; } = true;
	}

	public partial class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		// Stacks the active children from the top padding down, each as tall as its LayoutElement wants (else its own height).
		public void SetLayoutVertical()
		{
			float y = padding.top;
			foreach (Transform child in transform)
			{
				var rect = child as RectTransform;
				if (rect == null || !child.gameObject.activeSelf) continue;
				var elements = child.GetComponents<LayoutElement>();
				var height = elements.Length > 0 && elements[0].preferredHeight >= 0 ? elements[0].preferredHeight : rect.sizeDelta.y;
				// Only the position is set here; the engine also sizes each child, and neither
				// childAlignment nor childForceExpand is applied in this stub.
				rect.anchoredPosition = new Vector2(padding.left, -y);
				y += height + spacing;
			}
		}
	}
}
