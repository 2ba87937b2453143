// Stand-in for the phone's vibrator and accelerometer; the console shakes the phone.
namespace UnityEngine
{
	public static partial class Handheld
	{
		public static void Vibrate() { Debug.Log("vibrate"); }
	}

	public static partial class Input
	{
		const float kShakeG = 3f;
		const int kShakeFrames = 8;
		static int _shake;

		// In g; the phone lies face up, or swings along x while shaken.
		public static Vector3 acceleration { get { return new Vector3(kShakeG * _shake, 0f, -1f); } }

		// A burst of large values, alternating each frame.
		internal static void Shake()
		{
			var frame = 0;
			System.Action step = null;
			step = () =>
			{
				_shake = ++frame < kShakeFrames ? (frame % 2 == 0 ? 1 : -1) : 0;
				if (_shake != 0) PlayerLoop.Post(step);
			};
			PlayerLoop.Post(step);
		}
	}
}
