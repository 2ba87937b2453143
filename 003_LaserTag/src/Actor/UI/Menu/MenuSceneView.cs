/*
 * Holds the menu scene's widgets, assigned in the Inspector. The menu states read them through
 * MenuState.View, switch tabs through TabNavigator, and add and remove button listeners as they
 * start and release. BarAbility serves as the progress ring for both scanning and connecting.
 */
using LaserTag.Actor.UI.Components;
using SyroLio.UI;
using UnityEngine.UI;
using UnityEngine;
using LaserTag.Actor.UI.Menu.MenuElements;
using SyroLio.UI.Controls;

namespace LaserTag.Actor.UI.Menu
{
	internal class MenuSceneView : MGComponent
	{
		#region Config
		[SerializeField]
		internal ToogleButton BtnToogle;
		[SerializeField]
		internal InputField InptHeadsetPin;
		[SerializeField]
		internal Text TxtHeadsetPinConnectionState;
		[SerializeField]
		internal Button BtnPair;
		[SerializeField]
		internal Button BtnEnemySettings;
		[SerializeField]
		internal Button BtnStartGame;
		[SerializeField]
		internal Button BtnPresets;
		[SerializeField]
		internal AbilityBarBehaviour BarAbility;
		[SerializeField]
		internal TabNavigator TabNavigator;
		[SerializeField]
		internal Text TxtPresetName;
		[SerializeField]
		internal Button BtnSettings;
		#endregion
	}
}
