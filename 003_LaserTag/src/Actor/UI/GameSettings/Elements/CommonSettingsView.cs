/*
 * Shows the general game settings: name, score and XP per kill, health, team, respawn type and
 * time, and revive ability. Binding a model fills the three combo boxes from enum names and writes
 * the allowed health and respawn-time ranges from GameSettingsConfig. Each model change rewrites
 * the input fields from the model's numbers. The input fields are exposed so other code can read
 * what the user types.
 */
using LaserTag.Actor.Domain;
using LaserTag.Actor.Domain.Settings;
using SyroLio.UI.ComboBox;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LaserTag.Actor.UI.GameSettings.Elements
{
    internal class CommonSettingsView : SettingsView
    {
        [SerializeField]
        private Text _txtHelthsRange;
        [SerializeField]
        private Text _txtRespawnTimeRange;
        [SerializeField]
        internal InputField InptName;
        [SerializeField]
        internal InputField InptScorePerKill;
        [SerializeField]
        internal InputField InptXpPerKill;
        [SerializeField]
        internal InputField InptHealths;
        [SerializeField]
        internal ComboBoxController CmbxTeam;
        [SerializeField]
        internal ComboBoxController CmbxRespawnType;
        [SerializeField]
        internal InputField InptRespawnTime;
        [SerializeField]
        internal ComboBoxController CmbxReviveAbility;

        /// <summary>
        /// Range hints, filled by string.Format with the minimum and maximum from
        /// GameSettingsConfig.
        /// </summary>
        private const string TEXT_RANGE_OFF_HEALTHS = "Enter value from {0} to {1} HP";
        private const string TEXT_RANGE_OFF_RESPAWN_TIME = "Enter value from {0} to {1} sec";
        protected override void OnApplyModel(GameSettingsModel model)
        {
            base.OnApplyModel(model);

            if (null != model)
            {
                // All is removed, so it never appears as a choice for the player's team.
                var teams = new List<String>(Enum.GetNames(typeof(TeamType)));

                teams.Remove(TeamType.All.ToString());

                // The selected index is the raw enum value, which matches the list position only
                // while TeamType values equal their order after All is removed; the two combos
                // below rely on the same rule for their full enum lists.
                CmbxTeam.CreateList<ComboBoxItem>(teams.ToArray(), (int)model.Team);
                CmbxRespawnType.CreateList<ComboBoxItem>(Enum.GetNames(typeof(RespawnType)), (int)model.Respawn);
                CmbxReviveAbility.CreateList<ComboBoxItem>(Enum.GetNames(typeof(ReviveType)), (int)model.ReviveType);

                _txtHelthsRange.text = string.Format(TEXT_RANGE_OFF_HEALTHS, GameSettingsConfig.MIN_HEALTHS_VALUE, GameSettingsConfig.MAX_HEALTHS_VALUE);
                _txtRespawnTimeRange.text = string.Format(TEXT_RANGE_OFF_RESPAWN_TIME, GameSettingsConfig.MIN_RESPAWN_TIME, GameSettingsConfig.MAX_RESPAWN_TIME);
            }
        }

        protected override void OnModelChanged(GameSettingsModel model)
        {
            // The name field is optional and skipped when not assigned; the other four fields must
            // be set.
            if (null != InptName)
            {
                InptName.text = model.Name;
            }

            InptScorePerKill.text = model.Points.ToString();
            InptXpPerKill.text = model.Xp.ToString();
            InptHealths.text = model.Health.ToString();
            // Values are written with ToString and no bounds check, so a value outside the hint's
            // range is still shown as stored.
            InptRespawnTime.text = model.RespawnTime.ToString();
        }
    }
}
