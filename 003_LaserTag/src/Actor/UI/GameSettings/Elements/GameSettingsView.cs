/*
 * Shows the general game options: vibration, outdoor mode, friendly fire, accelerometer
 * sensitivity, VIP and hostage modes, and a delete button. VIP and hostage modes are both stored
 * in a single VipType. The two combo boxes are filled from separate name lists in
 * VipTypeExtensions. Each model change re-derives which controls the user may touch.
 */
using LaserTag.Actor.Domain;
using LaserTag.Actor.Domain.Settings;
using LaserTag.Actor.UI.Components;
using SyroLio.Extentions;
using SyroLio.UI;
using SyroLio.UI.ComboBox;
using System;
using UnityEngine;

namespace LaserTag.Actor.UI.GameSettings.Elements
{
    internal sealed class GameSettingsView : SettingsView
    {
        [SerializeField]
        internal ToogleButton TglBtnVibration;
        [SerializeField]
        internal ToogleButton TglOutdoorMode;
        [SerializeField]
        internal ToogleButton TglFriendlyFire;
        [SerializeField]
        internal ComboBoxController CmbxVip;
        [SerializeField]
        internal ComboBoxController CmbxHostage;
        [SerializeField]
        internal ComboBoxController CmbxSensivity;
        [SerializeField]
        internal ExtendedButton BtnDelete;

        protected override void OnApplyModel(GameSettingsModel model)
        {
            base.OnApplyModel(model);

            if (null != model)
            {
                CmbxSensivity.CreateList<ComboBoxItem>(Enum.GetNames(typeof(AccelerometerSensitivity)), model.Sensitivity.GetValueIndex());

                // Both combos are filled from one VipType: VipModeIndex and HostageModeIndex each
                // map it to a position in their own list.
                CmbxVip.CreateList<ComboBoxItem>(VipTypeExtensions.VipModeNames, VipTypeExtensions.VipModeIndex(model.VipType));

                CmbxHostage.CreateList<ComboBoxItem>(VipTypeExtensions.HostageModeNames, VipTypeExtensions.HostageModeIndex(model.VipType));
            }
        }

        protected override void OnModelChanged(GameSettingsModel model)
        {
            TglBtnVibration.SwitchState(model.IsUsedVibration);
            TglOutdoorMode.SwitchState(model.IsOutdoorMode);
            TglFriendlyFire.SwitchState(model.IsFriendlyFire);

            // Friendly fire is locked for hostage modes and for Vip.
            TglFriendlyFire.Interactable = !(model.VipType.IsHostage() || model.VipType == VipType.Vip);

            // With a hostage mode selected, the hostage combo stays enabled and the VIP combo is
            // disabled unless the type is Off; with Vip selected, only the VIP combo stays
            // enabled.
            CmbxHostage.Interactable = (model.VipType.IsHostage() || model.VipType == VipType.Off);
            CmbxVip.Interactable = (!model.VipType.IsHostage() || model.VipType == VipType.Off);

            // The CanvasGroup is set back to interactable after the Interactable setters run; each
            // combo needs a CanvasGroup component, or GetComponent returns null and this line
            // throws.
            CmbxHostage.GetComponent<CanvasGroup>().interactable = true;
            CmbxVip.GetComponent<CanvasGroup>().interactable = true;
        }
    }
}
