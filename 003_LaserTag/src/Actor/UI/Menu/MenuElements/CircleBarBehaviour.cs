/*
 * Exposes the fill fraction of a filled Image as Value, so that AbilityBarBehaviour can draw
 * progress.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LaserTag.Actor.UI.Menu.MenuElements
{
	public sealed class CircleBarBehaviour : MGComponent
	{
		#region Config
		[SerializeField]
		private Image _fillBar;
		#endregion

		public float Value
		{
			get{return _fillBar.fillAmount;}
			set{_fillBar.fillAmount = value;}
		}
	}
}
