using System;
using System.Collections.Generic;
using System.Linq;
using LaserTag.Actor.Domain.Settings;
using LaserTag.Actor.Hardware.Bluetooth;
using LaserTag.Actor.Services;
using LaserTag.Actor.UI.Game;
using LaserTag.Actor.UI.Game.States;
using LaserTag.Actor.UI.Menu.State;
using SyroLio.UI;
using Tests.App;
using UnityEngine;

namespace Tests.Game
{
    // The game behind a stored licence: the Menu pairs the default headset (PIN 1234) and starts the game with the
    // settings given; records what the headset gets and the sounds played. Runs in game time.
    internal sealed class GameKit
    {
        public readonly List<string> Sent = new List<string>();
        public readonly List<string> Sounds = new List<string>();
        public readonly GameSceneController Game;

        public GameKit(Action<GameSettingsModel> settings = null)
        {
            var folder = AppKit.NewModelFolder();
            AppKit.StartMenu(folder);
            AppKit.StoreLicense(DateTime.Now.AddDays(30));
            var menu = AppKit.StartMenu(folder);
            AppKit.Pump(() => menu.StateMachine.State is MenuPrepareState);
            if (null != settings) settings(menu.SettingModel);
            BluetoothManager.Instance.MessageSent += line => Sent.Add(line.TrimEnd());
            SoundManager.Instance.SoundPlayed += Sounds.Add;
            menu.View.InptHeadsetPin.EndEdit("1234");
            menu.View.BtnPair.Press();
            Run(() => menu.StateMachine.State is MenuReadyState);
            menu.View.BtnStartGame.Press();
            Run(() => UIManager.CurrentSceneController is GameSceneController);
            Game = (GameSceneController) UIManager.CurrentSceneController;
            Run(() => Game.StateMachine.State is GamePlayState);
            Wait(0.1f);
        }

        public int Health { get { return Game.Model.Health; } }

        // Ticks the loop until the condition holds, at most the given game seconds.
        public static void Run(Func<bool> until, float seconds = 30)
        {
            for (var t = 0f; !until(); t += 0.02f)
            {
                if (t > seconds) throw new TimeoutException("The game did not get there.");
                PlayerLoop.Tick(0.02f);
            }
        }

        public static void Wait(float seconds)
        {
            var end = Time.time + seconds;
            Run(() => Time.time >= end, seconds + 1);
        }

        // The headset sends a line; returns what it got back meanwhile.
        public string[] Hit(string line, float seconds = 0.1f)
        {
            var before = Sent.Count;
            DeviceConsole.HeadsetSends(line);
            Wait(seconds);
            return Sent.Skip(before).ToArray();
        }

        public T Command<T>() where T : Component
        {
            return Game.GetComponent<T>();
        }
    }
}
