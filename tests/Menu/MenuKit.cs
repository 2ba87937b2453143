using System;
using System.Collections.Generic;
using System.Linq;
using LaserTag.Actor.UI;
using LaserTag.Actor.UI.GameSettings;
using LaserTag.Actor.UI.Menu;
using LaserTag.Actor.UI.Menu.State;
using SyroLio.UI;
using Tests.App;
using UnityEngine;
using UnityEngine.UI;

namespace Tests.Menu
{
    // The Menu behind a stored licence (licence server unreachable), and the touches of the player's console.
    internal static class MenuKit
    {
        public static MenuSceneController Licensed(string folder, double days = 30)
        {
            AppKit.StartMenu(folder);
            AppKit.StoreLicense(DateTime.Now.AddDays(days));
            var menu = AppKit.StartMenu(folder);
            AppKit.Pump(() => menu.StateMachine.State is MenuPrepareState);
            return menu;
        }

        // The states the scene's machine goes through from now on.
        public static List<Type> States(UILaserTagSceneController scene)
        {
            var states = new List<Type>();
            scene.StateMachine.Changed += machine => states.Add(machine.State.GetType());
            return states;
        }

        public static void Pair(MenuSceneController menu, string pin)
        {
            menu.View.InptHeadsetPin.text = pin;
            var states = States(menu);
            Press(menu.View.BtnPair);
            AppKit.Pump(() => menu.StateMachine.State is MenuReadyState || states.Count > 1 && menu.StateMachine.State is MenuPrepareState);
        }

        public static MenuSceneController Paired(string folder, double days = 30)
        {
            var menu = Licensed(folder, days);
            Pair(menu, "1234");
            return menu;
        }

        public static GameSettingsSceneView EnemySettings(string folder, double days = 30)
        {
            Press(Paired(folder, days).View.BtnEnemySettings);
            return Scene<GameSettingsSceneController>().View;
        }

        public static void Next(GameSettingsSceneView view, int times)
        {
            for (var i = 0; i < times; i++) Press(view.BtnNext);
        }

        public static void Press(Button button)
        {
            if (!button.Press()) throw new InvalidOperationException("Not pressable: " + button.name);
        }

        // The scene once its first state runs and what that state made has started.
        public static T Scene<T>() where T : UILaserTagSceneController
        {
            AppKit.Pump(() => UIManager.CurrentSceneController is T && null != ((T) UIManager.CurrentSceneController).StateMachine.State);
            PlayerLoop.Tick(0.02f);
            return (T) UIManager.CurrentSceneController;
        }

        public static T Child<T>(Component root, string name) where T : Component
        {
            return root.GetComponentsInChildren<T>().Last(c => c.name == name);
        }

        public static void Type(Component root, string input, string value)
        {
            Child<InputField>(root, input).EndEdit(value);
        }

        // The text of the open dialog, which closes by its button.
        public static string Dialog(string button = null)
        {
            Func<UIPopUpController> dialog = () => UIManager.PopUps.LastOrDefault(p => p.name == "PromptDialogPopUpController");
            AppKit.Pump(() => null != dialog() && Child<Text>(dialog(), "_txtText").text.Length > 0);
            var text = Child<Text>(dialog(), "_txtText").text;
            if (null != button) Press(Child<Button>(dialog(), button));
            return text;
        }
    }
}
