/*
 * Holds the editor-assigned widgets of the connect-to-edge screen: a toggle, connection and Wi-Fi
 * labels, IP and port fields, and back and connect buttons. All are internal except the toggle.
 */
#region Usings

using LaserTag.Actor.UI.Components;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace LaserTag.Actor.UI.ConnectToEdge
{
	internal sealed class ConnectToEdgeView : MGComponent
	{
		[SerializeField]
		private ToogleButton _btnToogle;

		[SerializeField]
		internal Text TxtConnectionState;
		[SerializeField]
		internal Text TxtWifiState;

		[SerializeField]
		internal InputField InptIpAdress;
		[SerializeField]
		internal InputField InptPort;

		[SerializeField]
		internal ExtendedButton BtnBack;
		[SerializeField]
		internal ExtendedButton BtnConnect;
	}
}
