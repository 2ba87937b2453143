// Stand-in for the phone's hardware as the console touchscreen works it: the headset, the camera and shaking.
using System.IO;

namespace UnityEngine
{
	public static class DeviceConsole
	{
		// The connected headset sends a line (e.g. "$HIT,...*"); CR LF is added.
		public static void HeadsetSends(string line) { Headset.Send(line); }

		// The headset's link drops; it stays out of range for the given seconds.
		public static void LoseHeadset(float seconds = 0f) { Headset.Lose(seconds); }

		// The camera sees this image file (PNG, JPEG, ...) from now on.
		public static void CameraImage(string file)
		{
			if (!File.Exists(file)) Debug.LogWarning("camera: no such file: " + file);
			WebCamTexture.ImagePath = Path.GetFullPath(file);
		}

		public static void Shake() { Input.Shake(); }
	}
}
