/*
 * One segment of the health bar. It sets its colour while keeping its current alpha, and fades its
 * alpha over half a second through an iTween value tween.
 */
using SyroLio.Extentions;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LaserTag.Actor.UI.Game.Elements
{
	public class HealthsDivision : MGComponent
	{
		private const float ANIM_TIME_CHANGING_ALPHA = 0.5f;

		[SerializeField]
		private Image _imgDivision;

		public HealthsDivision()
		{
		}

		public void SetActive(bool state)
		{
			gameObject.SetActive(state);
		}

		public void ChangeMainColor(Color color)
		{
			// The current alpha is kept, so a colour change does not cut across a running fade.
			color.a = _imgDivision.color.a;
			_imgDivision.color = color;
		}

		public void ChangeAlpha(float alpha)
		{
			// Stopping all tweens on the object first lets a new fade replace a running one
			// instead of both writing the alpha.
			iTween.Stop(gameObject);
			gameObject.ValueTo(_imgDivision.color.a, alpha, iTween.EaseType.linear, ANIM_TIME_CHANGING_ALPHA, 0, OnUpdateAlpha);
		}

		private void OnUpdateAlpha(float value)
		{
            var color = _imgDivision.color;
            color.a = value;
			_imgDivision.color = color;
		}
	}
}
