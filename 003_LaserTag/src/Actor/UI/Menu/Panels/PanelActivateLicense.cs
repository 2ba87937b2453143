/*
 * Widgets of the License tab: the key input, the Activate button and the error text that the
 * license states fill.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LaserTag.Actor.UI.Menu.Panels
{
	public sealed class PanelActivateLicense : MGComponent
	{
		#region Config
		[SerializeField]
		internal Button BtnActivate;

		[SerializeField]
		internal InputField InptLicenseKey;

		[SerializeField]
		internal Text TxtError;

		#endregion
	}
}
