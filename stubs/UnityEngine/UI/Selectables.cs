// Stand-in for the engine's UI controls (Selectable, Button, InputField); the console presses and types through Press and EndEdit.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public partial class Selectable : MonoBehaviour
	{
		[SerializeField]
		private bool m_Interactable = true;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		// Interactable itself and under every CanvasGroup above it, like the engine.
		public bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (var t = transform; t != null; t = t.parent)
				foreach (var group in t.GetComponents<CanvasGroup>())
					if (group.enabled && !group.interactable) return false;
			return true;
		}
	}

	public partial class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField]
		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } }

		// A tap on the button: onClick runs when it is active and interactable.
		public bool Press()
		{
			if (!isActiveAndEnabled || !IsInteractable()) return false;
			m_OnClick.Invoke();
			return true;
		}
	}

	public partial class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[SerializeField]
		private Graphic m_Placeholder;
		[SerializeField]
		private string m_Text = string.Empty;
		[SerializeField]
		private SubmitEvent m_OnEndEdit = new SubmitEvent();

		public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
		public Graphic placeholder { get { return m_Placeholder; } }
		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } }

		// Typing into the field and leaving it: sets the text and fires onEndEdit when it is active and interactable.
		public bool EndEdit(string value)
		{
			if (!isActiveAndEnabled || !IsInteractable()) return false;
			text = value;
			m_OnEndEdit.Invoke(m_Text);
			return true;
		}
	}
}
