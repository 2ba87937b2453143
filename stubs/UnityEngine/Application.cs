// Stand-in for the engine's Application, Time, Screen and Debug: paths from settings, the log and the clock of the loop.
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public delegate void LogCallback(string condition, string stackTrace, LogType type);

	public static partial class Application
	{
		static string _dataPath, _persistentDataPath;

		// The data folder: UNITY_DATA_PATH, else the nearest 003_LaserTag/Assets above the program, the working folder or this source.
		public static string dataPath
		{
			get { return _dataPath ?? (_dataPath = Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? FindDataFolder()); }
		}
		// UNITY_PERSISTENT_DATA_PATH, else a LaserTag folder in the user's local application data.
		public static string persistentDataPath
		{
			get
			{
				if (_persistentDataPath == null)
					_persistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
						?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LaserTag");
				Directory.CreateDirectory(_persistentDataPath);
				return _persistentDataPath;
			}
		}
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		// Points the paths elsewhere (tests, the start program); null keeps one.
		public static void Configure(string dataFolder, string persistentFolder)
		{
			if (dataFolder != null) _dataPath = Path.GetFullPath(dataFolder);
			if (persistentFolder != null) _persistentDataPath = Path.GetFullPath(persistentFolder);
		}

		static string FindDataFolder([CallerFilePath] string source = "")
		{
			foreach (var start in new[] { AppDomain.CurrentDomain.BaseDirectory, Directory.GetCurrentDirectory(), Path.GetDirectoryName(source) })
				for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				{
					var candidate = Path.Combine(dir.FullName, "003_LaserTag", "Assets");
					if (Directory.Exists(candidate)) return candidate;
				}
			return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
		}

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }

		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;

		internal static void Report(string condition, string stackTrace, LogType type)
		{
			var threaded = logMessageReceivedThreaded;
			if (threaded != null) threaded(condition, stackTrace, type);
			var handler = logMessageReceived;
			if (handler != null)
			{
				if (PlayerLoop.IsMainThread) handler(condition, stackTrace, type);
				else PlayerLoop.Post(() => handler(condition, stackTrace, type));
			}
		}

		// The scene's objects (all but DontDestroyOnLoad ones) are unloaded at the end of the frame; then PlayerLoop.LevelLoaded.
		public static void LoadLevel(string name) { PlayerLoop.RequestLevel(name); }
		// Sends OnApplicationQuit at the end of the frame and stops the real-time loop.
		public static void Quit() { PlayerLoop.RequestQuit(); }
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}

	public static partial class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeSinceLevelLoad { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Advance(float seconds)
		{
			frameCount++;
			deltaTime = seconds * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}
		internal static void LevelLoaded() { timeSinceLevelLoad = 0; }
		internal static void Reset()
		{
			time = deltaTime = timeSinceLevelLoad = 0;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static partial class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	// Writes to the console and feeds Application.logMessageReceivedThreaded.
	public static partial class Debug
	{
		static readonly object _lock = new object();
		// False keeps the console quiet (tests); listeners still get every message.
		public static bool WriteToConsole { get; set; } = true;

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
		}

		static void Write(LogType type, object message, string stackTrace = "")
		{
			var text = message == null ? "Null" : message.ToString();
			if (WriteToConsole)
				lock (_lock)
				{
					if (type == LogType.Log) Console.WriteLine(text);
					else Console.WriteLine(type + ": " + text + (stackTrace.Length > 0 ? Environment.NewLine + stackTrace : ""));
				}
			Application.Report(text, stackTrace, type);
		}
	}
}
