/*
 * Controls the Menu scene. On start it enters MenuVerifyLicenseState, so every visit to the menu
 * begins with the license check before device pairing.
 */
using LaserTag.Actor.UI.Menu.State;
using SyroLio.UI;
using UnityEngine;
using LaserTag.Actor.Triggers;

namespace LaserTag.Actor.UI.Menu
{
	[UISceneName("Menu")]
	[WaitForAppReadyTrigger]
	public sealed class MenuSceneController : UILaserTagSceneController
	{
		[SerializeField]
		internal MenuSceneView View;
		protected override void OnStart( params object[] args)
		{
			base.OnStart(args);
			StateMachine.ApplyState<MenuVerifyLicenseState>();
		}
	}
}
