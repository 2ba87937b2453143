/*
 * Base for settings screens with Back and Next buttons. On start it labels Next and routes Back,
 * the escape key and Next to the subclass handlers, and on release it unhooks them again.
 */
using System;
using LaserTag.Actor.Domain.Settings;
namespace LaserTag.Actor.UI.GameSettings.State
{
	public abstract class ShowSettingsState : GameSettingsState
	{
		/// <summary>
		/// Subclasses override this to change the label that OnStart writes on the Next button.
		/// </summary>
		protected virtual String TextForNextButton
		{
			get{return "Next";}
		}


		protected override void OnStart( params object[] args)
		{
			base.OnStart( args);
			View.BtnNext.Label.text = TextForNextButton;

			Controller.EscapeButtonClick+= OnBackClick;
			View.BtnBack.onClick.AddListener(OnBackClick);
			View.BtnNext.onClick.AddListener(OnNextClick);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			Controller.EscapeButtonClick-= OnBackClick;
			// RemoveAllListeners also drops any listeners that other code added to these buttons.
			if (null != View && null != View.BtnBack)
			{
				View.BtnBack.onClick.RemoveAllListeners();
				View.BtnNext.onClick.RemoveAllListeners();
			}
		}
		/// <summary>
		/// Returns the controller's shared settings object, so a state's edits are seen by later
		/// states and by the controller.
		/// </summary>
		protected GameSettingsModel Model
		{get {return Controller.SettingModel;}}

		// The number typed, or the current value when the text is empty or not an int.
		protected static int ParseOr(string value, int current)
		{
			int result;
			return int.TryParse(value, out result) ? result : current;
		}

		protected abstract void OnBackClick();
		protected abstract void OnNextClick();
	}
}
