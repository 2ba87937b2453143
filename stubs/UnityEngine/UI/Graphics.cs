// Stand-in for the engine's UI drawing types (Graphic, Text, Image, Sprite, Canvas, CanvasGroup): state only, nothing is rendered.
namespace UnityEngine
{
	// A sprite is missing art: blank, known by its name.
	public sealed partial class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
	}

	[RequireComponent(typeof(RectTransform))]
	public sealed partial class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}

	// Its interactable flag reaches the selectables below it.
	public sealed partial class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public partial class Graphic : MonoBehaviour
	{
		[SerializeField]
		private Color m_Color = Color.white;

		public Color color { get { return m_Color; } set { m_Color = value; } }
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public partial class Text : Graphic
	{
		[SerializeField]
		private string m_Text = string.Empty;

		public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
	}

	public partial class Image : Graphic
	{
		[SerializeField]
		private float m_FillAmount = 1f;

		public Sprite sprite { get; set; }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}
}
