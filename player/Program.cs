// The start: boots the engine stand-in's loop in real time, loads the first scene through UIManager and reads the
// console touchscreen, one command a line (see Usage).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using LaserTag.Actor.UI.Menu;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	public static class Program
	{
		private const string Usage = "show | click PATH|LABEL | type PATH TEXT | key escape | tap | wait SECONDS | call METHOD | headset LINE|lose [SECONDS] | camera FILE | shake | quit";

		// Player.exe [SCENE]: SCENE names a scene controller to load first (e.g. TestEdgeConnection); the Menu by default.
		public static int Main(string[] args)
		{
			var scene = FindScene(args.Length > 0 ? args[0] : "Menu");
			if (null == scene)
			{
				Console.Error.WriteLine("No scene controller named '{0}'.", args[0]);
				return 1;
			}
			Console.WriteLine("Console: " + Usage);
			PlayerLoop.Post(() => UIManager.Load(scene));
			new Thread(ReadConsole) { IsBackground = true }.Start();
			PlayerLoop.RunRealTime((Func<bool>) null);
			Environment.Exit(0);
			return 0;
		}

		private static Type FindScene(string name)
		{
			return typeof(MenuSceneController).Assembly.GetTypes().FirstOrDefault(t => typeof(UISceneController).IsAssignableFrom(t) && !t.IsAbstract
				&& (t.Name == name || t.Name == name + "SceneController" || UIManager.GetSceneName(t) == name));
		}

		// Commands run on the loop's thread; wait pauses the reading; the end of the input quits.
		private static void ReadConsole()
		{
			string read;
			while (null != (read = Console.ReadLine()))
			{
				var line = read.Trim();
				if (line.Length == 0)
				{
					continue;
				}
				var parts = line.Split(new[] { ' ' }, 2);
				var argument = parts.Length > 1 ? parts[1].Trim() : string.Empty;
				if (parts[0] == "wait")
				{
					float seconds;
					Thread.Sleep(float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds) ? (int) (seconds * 1000) : 0);
					continue;
				}
				PlayerLoop.Post(() => Execute(line, parts[0], argument));
				if (parts[0] == "quit")
				{
					return;
				}
			}
			PlayerLoop.Post(Application.Quit);
		}

		private static void Execute(string line, string command, string argument)
		{
			Console.WriteLine("> " + line);
			switch (command)
			{
				case "show":
					Show();
					break;
				case "click":
					Click(argument);
					break;
				case "type":
					var split = argument.Split(new[] { ' ' }, 2);
					var input = Find<InputField>(split[0]);
					Report(null != input && input.EndEdit(split.Length > 1 ? split[1] : string.Empty), "typed into " + Path(input));
					break;
				case "key":
					Input.Press((KeyCode) Enum.Parse(typeof(KeyCode), argument, true));
					break;
				case "tap":
					Input.Tap();
					break;
				case "call":
					var controller = UIManager.CurrentSceneController;
					var method = null == controller ? null : controller.GetType().GetMethod(argument, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
					if (null != method)
					{
						method.Invoke(controller, null);
					}
					Report(null != method, "called " + argument);
					break;
				case "headset":
					// "headset lose [SECONDS]": the link drops and the headset stays out of range that long.
					if (argument.StartsWith("lose"))
					{
						float seconds;
						DeviceConsole.LoseHeadset(float.TryParse(argument.Substring(4).Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds) ? seconds : 0);
					}
					else
					{
						DeviceConsole.HeadsetSends(argument);
					}
					break;
				case "camera":
					DeviceConsole.CameraImage(argument);
					break;
				case "shake":
					DeviceConsole.Shake();
					break;
				case "quit":
					Application.Quit();
					break;
				default:
					Console.WriteLine("Commands: " + Usage);
					break;
			}
		}

		private static void Report(bool done, string what)
		{
			Console.WriteLine(done ? what : "not found, hidden or not interactable");
		}

		// A scene button by path or label, else an IMGUI button by label.
		private static void Click(string target)
		{
			if (UIManager.IsBlocked)
			{
				// The blocker covers the scene's buttons, not the IMGUI drawn over them.
				Console.WriteLine(GUI.Click(target) ? "clicked GUI button " + target : "blocked: the screen is waiting");
				return;
			}
			var button = Find<Button>(target) ?? Active<Button>().LastOrDefault(b => Label(b) == target);
			if (null != button)
			{
				Report(button.Press(), "clicked " + Path(button));
				return;
			}
			Report(GUI.Click(target), "clicked GUI button " + target);
		}

		// The last (topmost) active T whose path is PATH or ends with /PATH.
		private static T Find<T>(string path) where T : Component
		{
			return Active<T>().LastOrDefault(c => Path(c) == path || Path(c).EndsWith("/" + path));
		}

		private static IEnumerable<T> Active<T>() where T : Component
		{
			return PlayerLoop.RootObjects.SelectMany(root => root.GetComponentsInChildren<T>()).Where(c => c.gameObject.activeInHierarchy);
		}

		private static string Label(Button button)
		{
			var text = button.GetComponentInChildren<Text>();
			return null == text ? null : text.text;
		}

		private static string Path(Component component)
		{
			if (null == component)
			{
				return null;
			}
			var names = new List<string>();
			for (var t = component.transform; null != t; t = t.parent)
			{
				names.Insert(0, t.name);
			}
			return string.Join("/", names);
		}

		// The active objects of the scene and its pop-ups with their texts, inputs and buttons, then the IMGUI.
		private static void Show()
		{
			var controller = UIManager.CurrentSceneController;
			Console.WriteLine("scene: {0}{1}", null == controller ? "none" : controller.name, UIManager.IsBlocked ? " (blocked)" : string.Empty);
			foreach (var popUp in UIManager.PopUps)
			{
				Console.WriteLine("pop-up: " + popUp.name);
			}
			foreach (var text in Active<Text>().Where(t => !string.IsNullOrEmpty(t.text) && null == t.GetComponentInParent<InputField>()))
			{
				Console.WriteLine("  {0}: \"{1}\"", Path(text), text.text);
			}
			foreach (var input in Active<InputField>())
			{
				Console.WriteLine("  {0} [input{1}]: \"{2}\"", Path(input), input.interactable ? string.Empty : ", off", input.text);
			}
			foreach (var button in Active<Button>())
			{
				Console.WriteLine("  {0} [button{1}]{2}", Path(button), button.interactable ? string.Empty : ", off", Label(button) == null ? string.Empty : " \"" + Label(button) + "\"");
			}
			foreach (var label in GUI.DrawnLabels)
			{
				Console.WriteLine("  GUI label: \"{0}\"", label);
			}
			foreach (var label in GUI.DrawnButtons)
			{
				Console.WriteLine("  GUI button: \"{0}\"", label);
			}
		}
	}
}
