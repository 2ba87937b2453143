// Stand-in for the engine's Input: keys and mouse buttons pressed by the console (down for one frame, up the next).
using System.Collections.Generic;

namespace UnityEngine
{
	// The phone's back button is Escape; a touch is Mouse0.
	public enum KeyCode { Escape = 27, Mouse0 = 323 }

	public static partial class Input
	{
		static readonly List<KeyCode> _pending = new List<KeyCode>();
		static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>(), _held = new HashSet<KeyCode>(), _up = new HashSet<KeyCode>();

		public static bool multiTouchEnabled { get; set; } = true;

		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		// Thread-safe: the key goes down in the next frame and up in the frame after.
		public static void Press(KeyCode key) { lock (_pending) _pending.Add(key); }
		// A tap: mouse button 0 (the touch) down and up.
		public static void Tap() { Press(KeyCode.Mouse0); }

		internal static void BeginFrame()
		{
			_up.Clear();
			_up.UnionWith(_held);
			_held.Clear();
			_down.Clear();
			lock (_pending)
			{
				_down.UnionWith(_pending);
				_pending.Clear();
			}
			_held.UnionWith(_down);
			_up.ExceptWith(_down);
		}

		internal static void Reset()
		{
			lock (_pending) _pending.Clear();
			_down.Clear();
			_held.Clear();
			_up.Clear();
		}
	}
}
