/*
 * Third wizard step, for explosion damage, range, direction and explode-on-death. On start it
 * selects the explosion tab and subscribes handlers that write into the shared model; on release
 * it removes them. Back returns to the melee step and Next goes to the final settings step.
 */
using SyroLio.Utils;
using UnityEngine;
using LaserTag.Actor.Domain;
using LaserTag.Actor.Hardware.Guns.Domain;
using LaserTag.Actor.UI.GameSettings.Elements;

namespace LaserTag.Actor.UI.GameSettings.State
{
	internal sealed class ShowExplosionGameSettingsState : ShowSettingsState
	{	
		/// <summary>
		/// Found by component type in the tab navigator, not through the navigation mapping.
		/// </summary>
		private ExplosionSettingsView _subView {get { return View.TabNavigator.GetView <ExplosionSettingsView> ();}}

		protected override void OnBackClick ()
		{
			Controller.StateMachine.ApplyState<ShowMeleeAttackGameSettingsCommand>();
		}

		protected override void OnNextClick ()
		{
			Controller.StateMachine.ApplyState<ShowGameSettingsState> ();
		}

		protected override void OnStart (object[] args)
		{
			base.OnStart (args);
			View.TabNavigator.SelecedIndex = Controller.GetNavigationTabIndex (SettingsTabType.Explosion);
			_subView.InptDamage.onEndEdit.AddListener (OnEndEditDamage);
			_subView.InptRange.onEndEdit.AddListener (OnEndEditRange);
			_subView.CmbxDirection.ChangedItem += OnDirectionChanged;
			_subView.TglBtnExplodeOnDeath.Button.onClick.AddListener (OnExplodeOnDeathChanged);
		}

		protected override void OnReleaseResources ()
		{
			base.OnReleaseResources ();
			_subView.InptDamage.onEndEdit.RemoveListener (OnEndEditDamage);
			_subView.InptRange.onEndEdit.RemoveListener (OnEndEditRange);
			_subView.CmbxDirection.ChangedItem -= OnDirectionChanged;
			_subView.TglBtnExplodeOnDeath.Button.onClick.RemoveListener (OnExplodeOnDeathChanged);
		}

		private void OnEndEditDamage (string value)
		{
			int damage = ParseOr (value, Model.ExplosionDamage);
			// Damage and range use the same bounds from GameSettingsConfig as melee; out-of-range
			// input is clamped, not rejected.
			damage = Mathf.Clamp (damage, GameSettingsConfig.MIN_DAMAGE_VALUE, GameSettingsConfig.MAX_DAMAGE_VALUE);
			Model.ExplosionDamage = damage;
			Model.SetChanged ();
		}

		private void OnEndEditRange (string value)
		{
			int range = ParseOr (value, Model.ExplosionRange);
			range = Mathf.Clamp (range, GameSettingsConfig.MIN_RANGE_VALUE, GameSettingsConfig.MAX_RANGE_VALUE);
			Model.ExplosionRange = range;
			Model.SetChanged ();
		}

		private void OnDirectionChanged (int index)
		{
			Model.ExplosionDirection = EnumUtils.GetValues<IRDirection> () [index];
			Model.SetChanged ();
		}

		private void OnExplodeOnDeathChanged ()
		{
			// The click flips the model flag instead of reading the button, so the model, not the
			// button, holds the value.
			Model.IsExplodeOnDeath = !Model.IsExplodeOnDeath;
			Model.SetChanged ();
		}
	}
}
