/*
 * Shows the explosion settings: explode on death, damage, range percentage and IR direction.
 * Binding a model fills the direction combo box and writes the damage and range limits from
 * GameSettingsConfig. Each model change rewrites the two input fields and sets the toggle.
 */
using LaserTag.Actor.Domain;
using LaserTag.Actor.Domain.Settings;
using LaserTag.Actor.Hardware.Guns.Domain;
using LaserTag.Actor.UI.Components;
using SyroLio.Extentions;
using SyroLio.UI.ComboBox;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace LaserTag.Actor.UI.GameSettings.Elements
{
    internal sealed class ExplosionSettingsView : SettingsView
    {
        [SerializeField]
        private Text _txtDamageRange;
        [SerializeField]
        private Text _txtRangeRange;

        [SerializeField]
        internal ToogleButton TglBtnExplodeOnDeath;
        [SerializeField]
        internal InputField InptDamage;
        [SerializeField]
        internal InputField InptRange;
        [SerializeField]
        internal ComboBoxController CmbxDirection;

        private const string TEXT_RANGE_OFF_DAMAGE = "Enter value from {0} to {1} HP";

        /// <summary>
        /// The range hint is shown as a percentage, for example "Enter value from {0}% to {1}%"
        /// with the config limits filled in.
        /// </summary>
        private const string TEXT_RANGE_OFF_RANGE = "Enter value from {0}% to {1}%";
        protected override void OnApplyModel(GameSettingsModel model)
        {
            base.OnApplyModel(model);

            if (null != model)
            {
                // The direction combo lists every IRDirection name, and its selection comes from
                // GetValueIndex of the stored direction rather than a cast to int.
                CmbxDirection.CreateList<ComboBoxItem>(Enum.GetNames(typeof(IRDirection)), model.ExplosionDirection.GetValueIndex());
                _txtDamageRange.text = string.Format(TEXT_RANGE_OFF_DAMAGE, GameSettingsConfig.MIN_DAMAGE_VALUE, GameSettingsConfig.MAX_DAMAGE_VALUE);
                _txtRangeRange.text = string.Format(TEXT_RANGE_OFF_RANGE, GameSettingsConfig.MIN_RANGE_VALUE, GameSettingsConfig.MAX_RANGE_VALUE);
            }
        }

        protected override void OnModelChanged(GameSettingsModel model)
        {
            InptDamage.text = model.ExplosionDamage.ToString();
            InptRange.text = model.ExplosionRange.ToString();
            // SwitchState is given the model's flag, so the toggle follows the stored setting on
            // every change.
            TglBtnExplodeOnDeath.SwitchState(model.IsExplodeOnDeath);
        }
    }
}
