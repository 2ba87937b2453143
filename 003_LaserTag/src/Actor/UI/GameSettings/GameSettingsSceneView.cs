/*
 * Holds the scene-wide controls: back and next buttons, the tab navigator whose views the states
 * switch between, and the preset-name label, which is refreshed from the model's Name on every
 * change.
 */
using LaserTag.Actor.UI.Components;
using SyroLio.UI;
using SyroLio.UI.Controls;
using UnityEngine;
using UnityEngine.UI;

namespace LaserTag.Actor.UI.GameSettings
{
	internal sealed class GameSettingsSceneView : MGComponentWithModel< LaserTag.Actor.Domain.Settings.GameSettingsModel >
	{
		[SerializeField] 
		internal ToogleButton _btnToogle;

		[SerializeField] 
		internal ExtendedButton BtnBack;

		[SerializeField] 
		internal ExtendedButton BtnNext;

		[SerializeField]
		internal TabNavigator TabNavigator;

		[SerializeField]
		internal Text _txtPresetName;

		protected override void OnModelChanged (LaserTag.Actor.Domain.Settings.GameSettingsModel model)
		{
			_txtPresetName.text = model.Name;
		}
	}
}
