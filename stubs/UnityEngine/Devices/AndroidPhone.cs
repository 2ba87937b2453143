// Stand-in for the phone's Java side: UnityPlayer's activity with the Bluetooth plugin (to the headset stand-in) and the Wi-Fi service.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	internal static class AndroidPhone
	{
		internal static Type FindClass(string className)
		{
			if (className == "com.unity3d.player.UnityPlayer") return typeof(JavaUnityPlayer);
			throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}
	}

	internal static class JavaUnityPlayer
	{
		public static readonly JavaActivity currentActivity = new JavaActivity();
	}

	// The activity's Bluetooth plugin methods, as the app calls them.
	internal sealed class JavaActivity
	{
		public void Initialize() { Headset.Initialize(); }
		public bool Discover() { return Headset.Discover(); }
		public void Connect(string mac, string pin) { Headset.Connect(mac, pin); }
		public void Write(string message) { Headset.Write(message); }
		public void Disconnect() { Headset.Disconnect(); }
		public object getSystemService(string name) { return name == "wifi" ? new JavaWifiManager() : null; }
	}

	internal sealed class JavaWifiManager
	{
		public JavaWifiInfo getConnectionInfo() { return new JavaWifiInfo(); }
	}

	internal sealed class JavaWifiInfo
	{
		// This machine's first network interface other than loopback; Android's hidden-address value when there is none.
		public string getMacAddress()
		{
			try
			{
				foreach (var dir in Directory.GetDirectories("/sys/class/net").OrderBy(d => d))
				{
					var file = Path.Combine(dir, "address");
					if (Path.GetFileName(dir) == "lo" || !File.Exists(file)) continue;
					var mac = File.ReadAllText(file).Trim();
					if (mac.Length == 17 && mac != "00:00:00:00:00:00") return mac;
				}
			}
			catch (IOException) { }
			catch (UnauthorizedAccessException) { }
			return "02:00:00:00:00:00";
		}
	}
}
