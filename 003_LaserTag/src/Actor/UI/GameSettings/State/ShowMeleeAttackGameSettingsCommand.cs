/*
 * Second wizard step, for melee damage, range, rate of fire, direction, activation, duration, LED
 * use and melee immunity. On start it selects the melee tab and subscribes handlers that clamp or
 * map each edit and write it to the shared model followed by SetChanged; MeleeAttackSettingsView
 * then redraws from the model. Back goes to the common step and Next to the explosion step.
 */
using SyroLio.Utils;
using UnityEngine;
using LaserTag.Actor.Domain;
using LaserTag.Actor.Hardware.Guns.Domain;
using LaserTag.Actor.UI.GameSettings.Elements;

namespace LaserTag.Actor.UI.GameSettings.State
{
	internal sealed class ShowMeleeAttackGameSettingsCommand : ShowSettingsState
	{
		private MeleeAttackSettingsView _subView {get { return View.TabNavigator.GetView <MeleeAttackSettingsView> ();}}

		protected override void OnBackClick ()
		{
			Controller.StateMachine.ApplyState<ShowCommonGameSettingsState>();
		}

		protected override void OnNextClick ()
		{
			Controller.StateMachine.ApplyState<ShowExplosionGameSettingsState> ();
		}

		protected override void OnStart (object[] args)
		{
			base.OnStart (args);
			View.TabNavigator.SelecedIndex = Controller.GetNavigationTabIndex (SettingsTabType.Melee);
			_subView.InptDamage.onEndEdit.AddListener (OnEndEditDamage);
			_subView.InptRange.onEndEdit.AddListener (OnEndEditRange);
			_subView.InptRateOfFire.onEndEdit.AddListener (OnEndEditRateOfFire);
			_subView.CmbxDirection.ChangedItem += OnDirectionChanged;
			_subView.CmbxActivation.ChangedItem += OnChangeActivation;
			_subView.CmbxDuration.ChangedItem += OnChangeDuration;
			_subView.TglBtnLed.Button.onClick.AddListener (OnLedOnAttackChanged);
			_subView.TglBtnImmuneMelee.Button.onClick.AddListener (OnImmuneToMeleeAttackChanged);
		}

		protected override void OnReleaseResources ()
		{
			base.OnReleaseResources ();
			_subView.InptDamage.onEndEdit.RemoveListener (OnEndEditDamage);
			_subView.InptRange.onEndEdit.RemoveListener (OnEndEditRange);
			_subView.InptRateOfFire.onEndEdit.RemoveListener (OnEndEditRateOfFire);
			_subView.CmbxDirection.ChangedItem -= OnDirectionChanged;
			_subView.CmbxActivation.ChangedItem -= OnChangeActivation;
			_subView.CmbxDuration.ChangedItem -= OnChangeDuration;
			// Button listeners are cleared wholesale, which also drops any other listener on these
			// buttons.
			_subView.TglBtnLed.Button.onClick.RemoveAllListeners ();
			_subView.TglBtnImmuneMelee.Button.onClick.RemoveAllListeners ();
		}

		private void OnEndEditDamage (string value)
		{
			// The current damage is passed as ParseOr's fallback, and the result is clamped to the
			// damage bounds that explosion damage also uses.
			int damage = ParseOr (value, Model.MeleeDamage);
			damage = Mathf.Clamp (damage, GameSettingsConfig.MIN_DAMAGE_VALUE, GameSettingsConfig.MAX_DAMAGE_VALUE);
			Model.MeleeDamage = damage;
			Model.SetChanged ();
		}

		private void OnEndEditRange (string value)
		{
			int range = ParseOr (value, Model.MeleeRange);
			range = Mathf.Clamp (range, GameSettingsConfig.MIN_RANGE_VALUE, GameSettingsConfig.MAX_RANGE_VALUE);
			Model.MeleeRange = range;
			Model.SetChanged ();
		}

		private void OnEndEditRateOfFire (string value)
		{
			// Rate of fire has its own bounds, the same ones shown in the view's hint label.
			int rof = ParseOr (value, Model.MeleeRateOfFire);
			rof = Mathf.Clamp (rof, GameSettingsConfig.MIN_RATE_OF_FIRE_VALUE, GameSettingsConfig.MAX_RATE_OF_FIRE_VALUE);
			Model.MeleeRateOfFire = rof;
			Model.SetChanged ();
		}

		private void OnDirectionChanged (int index)
		{
			Model.MeleeDirection = EnumUtils.GetValues<IRDirection> () [index];
			Model.SetChanged ();
		}

		private void OnChangeActivation (int index)
		{
			// Switching to Auto makes the view dim the duration combo, but the stored
			// MeleeDuration is kept.
			Model.MeleeActivationType = EnumUtils.GetValues<MeleeActivationType> ()[index];
			Model.SetChanged ();
		}

		private void OnChangeDuration (int value)
		{
			// The combo index is the duration itself; index 0 is the entry labelled "ONE attack".
			Model.MeleeDuration = value;
			Model.SetChanged ();
		}

		private void OnLedOnAttackChanged ()
		{
			Model.IsUsedLedOnAttack = !Model.IsUsedLedOnAttack;
			Model.SetChanged ();
		}

		private void OnImmuneToMeleeAttackChanged ()
		{
			// While a VIP or hostage mode is set, the view sets this flag back to true on its next
			// refresh and disables the toggle.
			Model.IsImmuneToMeleeAttack = !Model.IsImmuneToMeleeAttack;
			Model.SetChanged ();
		}
	}
}
