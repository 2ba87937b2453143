/*
 * Builds the melee-attack tab: once a model is applied it fills the combo boxes and the range hint
 * labels, and on every model change it copies the model's melee values into the input fields,
 * toggles and dimmed groups. The controls are internal so ShowMeleeAttackGameSettingsCommand can
 * subscribe to them and write edits back to the model, which then calls OnModelChanged again.
 */
using LaserTag.Actor.Domain;
using SyroLio.Extentions;
using SyroLio.UI.ComboBox;
using UnityEngine;
using UnityEngine.UI;

namespace LaserTag.Actor.UI.GameSettings.Elements
{
	internal sealed class MeleeAttackSettingsView : SettingsView
	{
		/// <summary>
		/// Hint formats: {0} and {1} receive the matching MIN and MAX constants from
		/// GameSettingsConfig.
		/// </summary>
		private const string TEXT_RANGE_OFF_DAMAGE = "Enter value from {0} to {1} HP";
		private const string TEXT_RANGE_OFF_RANGE = "Enter value from {0}% to {1}%";
		private const string TEXT_RANGE_OFF_RATE_OF_FIRE = "Enter value from {0} to {1}";

		[SerializeField]
		private Text _txtDamageRange;

		[SerializeField]
		private Text _txtRangeRange;

		[SerializeField]
		private Text _txtRateOfFireRange;

		[SerializeField]
		internal InputField InptDamage;

		[SerializeField]
		internal InputField InptRange;

		[SerializeField]
		internal InputField InptRateOfFire;

		[SerializeField]
		internal ComboBoxController CmbxActivation;

		[SerializeField]
		internal ComboBoxController CmbxDuration;

		[SerializeField]
		internal ComboBoxController CmbxDirection;

		[SerializeField]
		internal CanvasGroup CGDuration;

		[SerializeField]
		internal CanvasGroup CGImmuneMelee;

		[SerializeField]
		internal Components.ToogleButton TglBtnLed;

		[SerializeField]
		internal Components.ToogleButton TglBtnImmuneMelee;

		protected override void OnApplyModel (Domain.Settings.GameSettingsModel model)
		{
			base.OnApplyModel (model);
			if (null != model) {
				// Each list is built from enum names, with the model's value as the selected
				// index; the state handlers turn a chosen index back into a value by indexing
				// EnumUtils.GetValues for the same enum. A null model leaves the lists and labels
				// untouched.
				CmbxDirection.CreateList<ComboBoxItem> (System.Enum.GetNames (typeof(Hardware.Guns.Domain.IRDirection)),
					model.MeleeDirection.GetValueIndex ());
				CmbxActivation.CreateList<ComboBoxItem> (System.Enum.GetNames(typeof(MeleeActivationType)),
					model.MeleeActivationType.GetValueIndex ());
				// The entry at index model.MeleeDuration is selected, so the entry index and the
				// stored duration are the same number.
				CmbxDuration.CreateList<ComboBoxItem> (GetNamesForDuration (GameSettingsConfig.MIN_DURATION_VALUE, GameSettingsConfig.MAX_DURATION_VALUE), model.MeleeDuration);
				_txtDamageRange.text = string.Format (TEXT_RANGE_OFF_DAMAGE, GameSettingsConfig.MIN_DAMAGE_VALUE, GameSettingsConfig.MAX_DAMAGE_VALUE);
				_txtRangeRange.text = string.Format (TEXT_RANGE_OFF_RANGE, GameSettingsConfig.MIN_RANGE_VALUE, GameSettingsConfig.MAX_RANGE_VALUE);
				_txtRateOfFireRange.text = string.Format (TEXT_RANGE_OFF_RATE_OF_FIRE, GameSettingsConfig.MIN_RATE_OF_FIRE_VALUE, GameSettingsConfig.MAX_RATE_OF_FIRE_VALUE);
			}
		}

		protected override void OnModelChanged (Domain.Settings.GameSettingsModel model)
		{
			InptDamage.text = model.MeleeDamage.ToString ();
			InptRange.text = model.MeleeRange.ToString ();
			InptRateOfFire.text = model.MeleeRateOfFire.ToString ();
			var isAutoType = model.MeleeActivationType == MeleeActivationType.Auto;
			// With Auto activation the duration group is dimmed to 0.33 alpha and made
			// non-interactive.
			CGDuration.alpha = isAutoType ? 0.33f : 1f;
			CGDuration.interactable = !isAutoType;
			if (VipType.Off == model.VipType) {
				CGImmuneMelee.alpha = 1f;
				CGImmuneMelee.interactable = true;
			} else {
				// Any VipType other than Off sets IsImmuneToMeleeAttack to true on the model
				// itself before the toggle is refreshed, and locks the immunity group.
				model.IsImmuneToMeleeAttack = true;
				CGImmuneMelee.alpha = 0.33f;
				CGImmuneMelee.interactable = false;
			}
			TglBtnLed.SwitchState (model.IsUsedLedOnAttack);
			TglBtnImmuneMelee.SwitchState (model.IsImmuneToMeleeAttack);
		}

		/// <summary>
		/// Builds duration labels by index: value 0 becomes "ONE attack" and every other value its
		/// own number. With from 0 and to 4 the result is ["ONE attack", "1", "2", "3"]; the upper
		/// bound gets no entry.
		/// </summary>
		private string[] GetNamesForDuration (int from, int to)
		{
			string[] arrayForDurationAttack = new string[to - from];
			for (int i = from; i < to; i++) {
				if (i == 0) {
					arrayForDurationAttack [i] = "ONE attack";
				} else {
					arrayForDurationAttack [i] = i.ToString ();
				}
			}
			return arrayForDurationAttack;
		}
	}
}
