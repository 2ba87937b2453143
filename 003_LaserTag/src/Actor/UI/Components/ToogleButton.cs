/*
 * A visual on/off switch. SwitchState swaps the sprites, slides the indicator horizontally, sets
 * the label and shifts it the opposite way. Interactable enables the button and dims an optional
 * canvas group while disabled.
 */
#region Usings

using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace LaserTag.Actor.UI.Components
{
	[RequireComponent(typeof(Button))]
	public class ToogleButton : MGComponent
	{
		private const int POS_FOR_INDIKATOR_Y = 0;

		[SerializeField]
		private string _textOn = "ON";

		[SerializeField]
		private string _textOff = "OFF";

		[SerializeField]
		private ExtendedImage _imgOfButton;

		[SerializeField]
		private ExtendedImage _imgIndicator;

		[SerializeField]
		private Text _txtState;

		/// <summary>
		/// With the default 80, the indicator sits at x 80 when on and at x -80 when off, always at
		/// y 0.
		/// </summary>
		[SerializeField]
		private int _shiftXForIndecator = 80;

		/// <summary>
		/// With the default 7, the label sits at x -7 when on and at x 7 when off, keeping its y.
		/// </summary>
		[SerializeField]
		private int _shiftXForText = 7;

		[SerializeField]
		private CanvasGroup _canvasGroup;

		public Button Button;

		/// <summary>
		/// Setter only. The current value is held by the Button.
		/// </summary>
		public bool Interactable
		{
			set
			{
				Button.interactable = value;
				if(_canvasGroup != null)
				{
					// A disabled button is shown at a third of full opacity.
					_canvasGroup.alpha = value ? 1f : 0.33f;
				}
			}
		}

		public void SwitchState(bool on)
		{
			if (on)
			{
				_imgOfButton.SetSprite(ToogleButtonAtlas.ToogleBtnOn);
				_imgIndicator.SetSprite(ToogleButtonAtlas.IndicatorOn);
				_imgIndicator.Image.rectTransform.anchoredPosition = new Vector2(_shiftXForIndecator, POS_FOR_INDIKATOR_Y);
				_txtState.text = _textOn;
				_txtState.rectTransform.anchoredPosition = new Vector2(-_shiftXForText, _txtState.rectTransform.anchoredPosition.y);
			}
			else
			{
				_imgOfButton.SetSprite(ToogleButtonAtlas.ToogleBtnOff);
				_imgIndicator.SetSprite(ToogleButtonAtlas.IndicatorOff);
				_imgIndicator.Image.rectTransform.anchoredPosition = new Vector2(-_shiftXForIndecator, POS_FOR_INDIKATOR_Y);
				_txtState.text = _textOff;
				_txtState.rectTransform.anchoredPosition = new Vector2(_shiftXForText, _txtState.rectTransform.anchoredPosition.y);
			}
		}
	}
}
