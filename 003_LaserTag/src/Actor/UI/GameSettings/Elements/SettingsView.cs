/*
 * Common base for tab views that display and edit a GameSettingsModel.
 */
using LaserTag.Actor.Domain.Settings;
using SyroLio.UI;

namespace LaserTag.Actor.UI.GameSettings.Elements
{
	public abstract class SettingsView : MGComponentWithModel< GameSettingsModel >
	{
	}
}
