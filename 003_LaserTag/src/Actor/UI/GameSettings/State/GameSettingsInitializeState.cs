/*
 * Hands the controller's single SettingModel to every tab view and to the scene view, so all tabs
 * edit one object, then moves to the common tab.
 */
using LaserTag.Actor.UI.GameSettings.Elements;

namespace LaserTag.Actor.UI.GameSettings.State
{
	public sealed class GameSettingsInitializeState : GameSettingsState
	{
		protected override void OnStart (object[] args)
		{
			base.OnStart (args);
			foreach (var item in View.TabNavigator.GetViews<SettingsView>()) {
				item.Model = Controller.SettingModel;
			}
			Controller.View.Model = Controller.SettingModel;
			Controller.StateMachine.ApplyState<ShowCommonGameSettingsState> ();
		}
	}
}
