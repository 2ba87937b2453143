/*
 * Base for the settings states; SettingsTabType values index the controller's navigation array,
 * and View is a shortcut to the scene view.
 */
namespace LaserTag.Actor.UI.GameSettings.State
{
	public abstract class GameSettingsState : UILaserTagState< GameSettingsSceneController >
	{
		public enum SettingsTabType
		{
			Common = 0,
			Melee = 1,
			Explosion = 2,
			GameSettings = 3,
			CommonWithName = 4
		}

		internal GameSettingsSceneView View { get { return Controller.View; } }
	}
}
