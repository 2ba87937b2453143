/*
 * Holds the game settings and a mutable health value that starts at the settings' Health.
 */
using LaserTag.Actor.Domain.Settings;
using SyroLio.Domain;

namespace LaserTag.Actor.UI.Game
{
    internal sealed class GameSceneModel : DomainObject
    {
        public int Health
        {
            // Changes during play, while the Settings reference stays fixed.
            get; set;
        }

        public readonly GameSettingsModel Settings;

        public GameSceneModel(GameSettingsModel settings)
        {
            Settings = settings;
            Health   = settings.Health;
        }
    }
}
