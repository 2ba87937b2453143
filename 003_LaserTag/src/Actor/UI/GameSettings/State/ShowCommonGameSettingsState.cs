/*
 * First step of the settings wizard. It edits health, score, XP, respawn, team, revive and the
 * optional preset name. OnStart selects the common tab and subscribes handlers that parse each
 * value, clamp it where needed and write it to the model followed by SetChanged;
 * OnReleaseResources removes the same handlers. Next moves to the melee step only after the name
 * passes validation, and Back leaves without saving.
 */
using SyroLio.UI;
using SyroLio.Utils;
using UnityEngine;
using UnityEngine.UI;
using LaserTag.Actor.Domain;
using LaserTag.Actor.Domain.Settings;
using LaserTag.Actor.UI.GameSettings.Elements;

namespace LaserTag.Actor.UI.GameSettings.State
{
	public sealed class ShowCommonGameSettingsState : ShowSettingsState
	{
		private const string kInsertName = "Insert  name";
		private const string kNameAlreadyExists = "Name already exists, please choose another name";

		/// <summary>
		/// Resolves the common tab through the navigation mapping on every read; an empty slot
		/// yields null, which OnReleaseResources checks for.
		/// </summary>
		private CommonSettingsView _subView {
			get {
				var index = Controller.GetNavigationTabIndex (SettingsTabType.Common);
				if (null == View.TabNavigator.Views [index]) {
					return null;
				}
				return View.TabNavigator.Views [index].GetComponent <CommonSettingsView> ();
			}
		}

		protected override void OnBackClick ()
		{
			Controller.LeaveWithoutSaving ();
		}

		protected override void OnNextClick ()
		{
			// Name checks run only when this tab has a name field. They read the field's text, so
			// an empty field keeps the user on this step and shows a placeholder prompt.
			if (null != _subView.InptName) {
				if (string.IsNullOrEmpty (_subView.InptName.text)) {
					_subView.InptName.placeholder.GetComponent <Text> ().text = kInsertName;
					return;
				}
				// If another preset has the same name, a warning blocks the step. The model itself
				// is excluded from the search, so keeping its current name passes.
				var presetWithName = AppModel.Instance.Presets.Find (delegate(GameSettingsModel preset) {
					return !preset.Equals (Controller.SettingModel) && preset.Name.Equals (_subView.InptName.text);
				});
				if (null != presetWithName) {
					UIManager.ShowWarningDialog (kNameAlreadyExists);
					return;
				}
			}
			Controller.StateMachine.ApplyState<ShowMeleeAttackGameSettingsCommand> ();
		}

		protected override void OnStart (object[] args)
		{
			base.OnStart (args);
			View.TabNavigator.SelecedIndex = Controller.GetNavigationTabIndex (SettingsTabType.Common);
			_subView.InptHealths.onEndEdit.AddListener (OnEndEditHealths);
			_subView.InptScorePerKill.onEndEdit.AddListener (OnEndScorePerKill);
			if (null != _subView.InptName) {
				_subView.InptName.onEndEdit.AddListener (OnEndName);
			}
			_subView.InptXpPerKill.onEndEdit.AddListener (OnEndXpPerKill);
			_subView.InptRespawnTime.onEndEdit.AddListener (OnEndRespawnTime);
			_subView.CmbxTeam.ChangedItem += OnItemTeamChanged;
			_subView.CmbxRespawnType.ChangedItem += OnItemRespawnChanged;
			_subView.CmbxReviveAbility.ChangedItem += OnItemReviveAbilityChanged;
		}

		protected override void OnReleaseResources ()
		{
			base.OnReleaseResources ();
			if (null == _subView) {
				return;
			}
			_subView.InptHealths.onEndEdit.RemoveListener (OnEndEditHealths);
			_subView.InptScorePerKill.onEndEdit.RemoveListener (OnEndScorePerKill);
			if (null != _subView.InptName) {
				_subView.InptName.onEndEdit.RemoveListener (OnEndName);
			}
			_subView.InptXpPerKill.onEndEdit.RemoveListener (OnEndXpPerKill);
			_subView.InptRespawnTime.onEndEdit.RemoveListener (OnEndRespawnTime);
			_subView.CmbxTeam.ChangedItem -= OnItemTeamChanged;
			_subView.CmbxRespawnType.ChangedItem -= OnItemRespawnChanged;
			_subView.CmbxReviveAbility.ChangedItem -= OnItemReviveAbilityChanged;
		}

		private void OnEndEditHealths (string value)
		{
			// The current health is passed as ParseOr's fallback, and the result is then clamped,
			// so an entry above MAX_HEALTHS_VALUE is stored as that maximum.
			int health = ParseOr (value, Model.Health);
			health = Mathf.Clamp (health, GameSettingsConfig.MIN_HEALTHS_VALUE, GameSettingsConfig.MAX_HEALTHS_VALUE);
			Model.Health = health;
			Model.SetChanged ();
		}

		private void OnEndScorePerKill (string value)
		{
			// Points, like XP below, are parsed but not clamped.
			int point = ParseOr (value, Model.Points);
			Model.Points = point;
			Model.SetChanged ();
		}

		private void OnEndName (string value)
		{
			Model.Name = value;
			Model.SetChanged ();
		}

		private void OnEndXpPerKill (string value)
		{
			int xp = ParseOr (value, Model.Xp);
			Model.Xp = xp;
			Model.SetChanged ();
		}

		private void OnEndRespawnTime (string value)
		{
			int respawnTime = ParseOr (value, Model.RespawnTime);
			respawnTime = Mathf.Clamp (respawnTime, GameSettingsConfig.MIN_RESPAWN_TIME, GameSettingsConfig.MAX_RESPAWN_TIME);
			Model.RespawnTime = respawnTime;
			Model.SetChanged ();
		}

		private void OnItemTeamChanged (int index)
		{
			// The index selects the value at the same position in EnumUtils.GetValues<TeamType>();
			// respawn and revive below work the same way.
			Model.Team = EnumUtils.GetValues<TeamType> () [index];
			Model.SetChanged ();
		}

		private void OnItemRespawnChanged (int index)
		{
			Model.Respawn = EnumUtils.GetValues<RespawnType> () [index];
			Model.SetChanged ();
		}

		private void OnItemReviveAbilityChanged (int index)
		{
			Model.ReviveType = EnumUtils.GetValues<ReviveType> () [index];
			Model.SetChanged ();
		}
	}
}
