/*
 * What the scenes held that the views' field types cannot tell: the tabs of the Menu and of the GameSettings
 * screen, in the order their tab types index them, the Edge connection toggle of the scene views, and the controls
 * that start hidden until the app's own code shows them. Blank placeholders fill the rest.
 */
using System;
using LaserTag.Actor.UI.Components;
using LaserTag.Actor.UI.Game;
using LaserTag.Actor.UI.GameSettings;
using LaserTag.Actor.UI.GameSettings.Elements;
using LaserTag.Actor.UI.Menu;
using LaserTag.Actor.UI.Menu.Panels;
using SyroLio.UI.Controls;
using UnityEngine;
using UObject = UnityEngine.Object;

namespace LaserTag.Actor.UI
{
	internal static class SceneContent
	{
		internal static void Fill(UILaserTagSceneController controller)
		{
			var menu = controller as MenuSceneController;
			if (null != menu)
			{
				menu.View.BtnToogle = EdgeConnectionToogle(menu.View.BtnToogle);
				// Shown once the licence has passed.
				menu.View.BtnToogle.gameObject.SetActive(false);
				menu.View.BtnSettings.gameObject.SetActive(false);
				// MenuState.MenuTabType: Empty, License, FindDevice, FindingDevice, StartGame.
				SetTabs(menu.View.TabNavigator, null, typeof(PanelActivateLicense), null, null, null);
			}
			var game = controller as GameSceneController;
			if (null != game)
			{
				game.View.BtnToogle = EdgeConnectionToogle(game.View.BtnToogle);
				// Shown by the HostageCommand in the hostage modes.
				game.View.BtnScan.gameObject.SetActive(false);
			}
			var settings = controller as GameSettingsSceneController;
			if (null != settings)
			{
				settings.View._btnToogle = EdgeConnectionToogle(settings.View._btnToogle);
				// GameSettingsState.SettingsTabType: Common, Melee, Explosion, GameSettings, CommonWithName.
				var tabs = SetTabs(settings.View.TabNavigator, typeof(CommonSettingsView), typeof(MeleeAttackSettingsView),
					typeof(ExplosionSettingsView), typeof(GameSettingsView), typeof(CommonSettingsView));
				// The Common tab has no name field, so the default settings are saved without a name.
				var common = tabs[0].GetComponent<CommonSettingsView>();
				UObject.DestroyImmediate(common.InptName.gameObject);
				common.InptName = null;
			}
		}

		private static ToogleButton EdgeConnectionToogle(ToogleButton button)
		{
			var parent = button.transform.parent;
			var name = button.name;
			UObject.DestroyImmediate(button.gameObject);
			var result = new GameObject(name).AddComponent<EdgeConnectionToogleButton>();
			result.transform.SetParent(parent, false);
			return result;
		}

		private static GameObject[] SetTabs(TabNavigator navigator, params Type[] views)
		{
			var tabs = new GameObject[views.Length];
			for (var i = 0; i < views.Length; i++)
			{
				tabs[i] = new GameObject(null == views[i] ? "Tab" + i : views[i].Name);
				tabs[i].transform.SetParent(navigator.transform, false);
				if (null != views[i])
				{
					tabs[i].AddComponent(views[i]);
				}
			}
			navigator.Views = tabs;
			return tabs;
		}
	}
}
