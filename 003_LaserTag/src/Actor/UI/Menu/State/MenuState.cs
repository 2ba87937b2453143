/*
 * Base for every menu state. It gives access to the scene view, quits the app on the escape key
 * and opens the license info popup from the Settings button, and it unhooks both on release.
 */
using LaserTag.Actor.UI.PopUps;
using SyroLio.UI;
using UnityEngine;

namespace LaserTag.Actor.UI.Menu.State
{
	public abstract class MenuState : UILaserTagState<MenuSceneController>
	{
		/// <summary>
		/// The values are cast to int for TabNavigator.SelecedIndex (Empty=0 through StartGame=4),
		/// so reordering the members changes which tab index each state selects.
		/// </summary>
		public enum MenuTabType
		{
			Empty,
			License,
			FindDevice,
			FindingDevice,
			StartGame,
		}
		#region get
		internal MenuSceneView View
		{get {return Controller.View;}}
		#endregion

		protected override void OnStart( params object[] args)
		{
			base.OnStart(args);
			Controller.EscapeButtonClick += OnEscapeBtnClick;
			View.BtnSettings.onClick.AddListener(OnBtnSettingsClick);
		}
		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			Controller.EscapeButtonClick -= OnEscapeBtnClick;
			View.BtnSettings.onClick.RemoveAllListeners();
		}

		#region Event Handler
		private void OnEscapeBtnClick()
		{
			Application.Quit();
		}
		private void OnBtnSettingsClick()
		{
			UIManager.OpenPopUp<LicenseInfoPopUpController>();
		}
		#endregion
	}
}
