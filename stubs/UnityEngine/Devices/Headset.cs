// Stand-in for the Bluetooth headset (LTPsensor) behind the Android plugin: it answers through the BluetoothManager object's messages.
using System;
using System.Linq;

namespace UnityEngine
{
	internal static class Headset
	{
		// Headsets in range: "name;mac" entries, comma-separated.
		const string kSetting = "LASERTAG_HEADSETS";
		const string kDefault = "LTPsensor-1234-DevB;00:11:22:33:44:55";
		const string kTail = "\r\n";

		static string _connected, _lost;
		static float _lostUntil;

		static string[][] InRange()
		{
			return (Environment.GetEnvironmentVariable(kSetting) ?? kDefault)
				.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(e => e.Trim().Split(';'))
				.Where(h => h.Length == 2 && !(Same(h[1], _lost) && Time.time < _lostUntil))
				.ToArray();
		}

		static bool Same(string a, string b) { return string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }

		// The PIN is the part of the name between the prefix and "-DevB".
		static string Pin(string name)
		{
			var parts = name.Split('-');
			return parts.Length > 1 ? parts[1] : name;
		}

		internal static void Initialize() { _connected = _lost = null; }

		internal static bool Discover()
		{
			var i = 0;
			foreach (var h in InRange())
			{
				var found = h[0] + ";" + h[1];
				Later(0.5f + 0.25f * i++, () => Answer("OnDiscoverDeviceFound", found));
			}
			Later(2f, () => Answer("OnDiscoverFinished", string.Empty));
			return true;
		}

		// Connects only to a headset in range with that address and PIN.
		internal static void Connect(string mac, string pin)
		{
			Later(0f, () => Answer("OnConnectionChanged", "2"));
			Later(0.5f, () =>
			{
				var h = InRange().FirstOrDefault(e => Same(e[1], mac) && Same(Pin(e[0]), pin));
				_connected = h == null ? null : h[1];
				Answer("OnConnectionChanged", h == null ? "1" : "3");
			});
		}

		internal static void Disconnect()
		{
			Later(0f, () =>
			{
				if (_connected == null) return;
				_connected = null;
				Answer("OnConnectionChanged", "0");
			});
		}

		// The headset shows each line it gets; the plugin confirms each line as sent.
		internal static void Write(string message)
		{
			Later(0f, () =>
			{
				if (_connected == null) return;
				foreach (var line in message.Split(new[] { kTail }, StringSplitOptions.RemoveEmptyEntries))
				{
					Debug.Log("headset < " + line);
					Answer("OnMessageSent", line + kTail);
				}
			});
		}

		internal static void Send(string line)
		{
			Later(0f, () =>
			{
				if (_connected == null)
				{
					Debug.LogWarning("headset: not connected, line dropped");
					return;
				}
				Debug.Log("headset > " + line);
				Answer("OnMessageReceived", line.EndsWith(kTail) ? line : line + kTail);
			});
		}

		// The link drops; the headset stays out of range for the given seconds.
		internal static void Lose(float seconds)
		{
			Later(0f, () =>
			{
				if (_connected == null) return;
				_lost = _connected;
				_lostUntil = Time.time + seconds;
				_connected = null;
				Answer("OnConnectionChanged", "0");
			});
		}

		static void Answer(string method, string value)
		{
			var manager = GameObject.Find("BluetoothManager");
			if (manager == null) Debug.LogWarning("SendMessage: object BluetoothManager not found");
			else manager.SendMessage(method, value);
		}

		// Runs the action on the loop after the given seconds of game time; callable from any thread.
		internal static void Later(float seconds, Action action)
		{
			var due = float.NaN;
			Action step = null;
			step = () =>
			{
				if (float.IsNaN(due)) due = Time.time + seconds;
				if (Time.time >= due) action();
				else PlayerLoop.Post(step);
			};
			PlayerLoop.Post(step);
		}
	}
}
