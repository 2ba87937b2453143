/*
 * An on-screen debug overlay, drawn with Unity's immediate-mode GUI, that gathers Unity log
 * messages into two text buffers. One buffer is a general console; the other is a protocol view
 * that reformats lines tagged " [In]:" or " [Out]:". LogCallback, which may run off the main
 * thread, appends to the buffers under _logLock, and OnGUI splits the same buffers into pages of
 * kMaxCountLogRows rows for display. A small "..." button cycles through helper buttons, the full
 * panel and hidden, and its text colour shows the worst severity seen since the last Clear. Init
 * must create both buffers before the State setter or OnGUI touch them.
 */
using System;
using System.Reflection;
using UnityEngine;

using LaserTag.Actor.Domain;
using LaserTag.Actor.Hardware.Guns;
using LaserTag.Actor.Hardware.Guns.Domain;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests;
using SyroLio.Core;
using SyroLio.Data;
using SyroLio.Data.Serialization;
using SyroLio.UI;
using SyroLio.Utils;

namespace LaserTag.Actor.UI.Debugs
{
	[CustomInitializedMono]
	public class DebugPanel : MonoSingleton<DebugPanel>
	{
		/// <summary>
		/// Rows per displayed page; LogCallback also uses it to decide whether the console should
		/// keep following the newest page.
		/// </summary>
		private const int kMaxCountLogRows = 100;

		/// <summary>
		/// Starts at Deactivate, the enum's zero value, so the panel begins hidden.
		/// </summary>
		private DebugPanelState _state;
		private DebugPanelPage _currentPage;
		/// <summary>
		/// Shown only while the state is ShowHelpers, and only when it has been set.
		/// </summary>
		private GameObject _nguiDebug;
		private GUIStyle _buttonStyle;

	    /// <summary>
	    /// Fixed when the instance is created, so every SaveLogs call in one session writes to the
	    /// same file name and replaces its contents.
	    /// </summary>
	    private readonly DateTime _sessionTime = DateTime.Now;

	    /// <summary>
	    /// Text of the helper text field, kept between frames because GUI.TextField returns the
	    /// edited text each frame.
	    /// </summary>
	    private string _message = string.Empty;

        private ConsoleParams _console;
        private ConsoleParams _protocol;

	    /// <summary>
	    /// Guards both Log strings, because the threaded log event can append while the GUI clears
	    /// or appends on the main thread.
	    /// </summary>
	    private readonly object _logLock = new object();
	    /// <summary>
	    /// Severity colour: white, yellow after a warning and red after an error. Red is never
	    /// downgraded to yellow, and only Clear resets the colour to white.
	    /// </summary>
	    private Color _buttonColor = Color.white;

		/// <summary>
		/// OnGUI advances the state with ++, so this declaration order is the cycle order:
		/// Deactivate, ShowHelpers, Activate, then back to Deactivate.
		/// </summary>
		public enum DebugPanelState
		{
			Deactivate,
			ShowHelpers,
			Activate,
		}

	    private enum DebugPanelPage
	    {
            Console,
            Protocol,
	    }

        public DebugPanel ()
        {
        }

        protected override void Init ()
        {
            base.Init ();
            // Sizes are captured once here and are readonly afterwards, so the panel layout does
            // not follow later screen-size changes.
            _console = new ConsoleParams(Screen.width, Screen.height);
            _protocol = new ConsoleParams(Screen.width, Screen.height);
        }

		protected override void OnStart ()
		{
			base.OnStart ();
			// The threaded variant also delivers messages logged from worker threads, which is why
			// LogCallback takes _logLock.
			Application.logMessageReceivedThreaded += LogCallback;
		}

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            // Unsubscribes so a released panel stops receiving log messages.
            Application.logMessageReceivedThreaded -= LogCallback;
        }

		public DebugPanelState State {
			get {
				return _state;
			}

			set {
				// The blocker is shown or hidden only when the state crosses into or out of
				// Activate, so setting the same state again does not toggle it twice.
				if (_state == DebugPanelState.Activate && value != DebugPanelState.Activate) {
					UIManager.HideBlocker ();
				}

				if (_state != DebugPanelState.Activate && value == DebugPanelState.Activate) {
					UIManager.ShowBlocker (false);
				}

				_state = value;
			    // Any state change makes the console jump to its last page on the next draw.
			    _console.NeedMoveToEnd = true;

				if (null != _nguiDebug) {
					_nguiDebug.SetActive (_state == DebugPanelState.ShowHelpers);
				}
			}
		}

		/// <summary>
		/// Created lazily because GUI.skin can only be used from inside OnGUI.
		/// </summary>
		private GUIStyle GetButtonStyle ()
		{
			if (_buttonStyle == null) {
				_buttonStyle = new GUIStyle (GUI.skin.button);
				_buttonStyle.fontSize = 20;
			}

			return _buttonStyle;
		}

		/// <summary>
		/// Does nothing until the style exists, so the severity colour takes effect only from the
		/// second GUI frame onward.
		/// </summary>
		private Color ButtonColor {
			get {
				return _buttonStyle != null ? _buttonStyle.normal.textColor : Color.white;
			}
			set {
				if (_buttonStyle != null) {
					_buttonStyle.normal.textColor = value;
					_buttonStyle.active.textColor = value;
					_buttonStyle.focused.textColor = value;
					_buttonStyle.hover.textColor = value;
				}
			}
		}

	    private void OnGUI()
	    {
	        ButtonColor = _buttonColor;
	        var width = 0.05f;
	        var lastColor = GUI.backgroundColor;
	        // A clear background leaves only the "..." text visible, tinted with the severity
	        // colour.
	        GUI.backgroundColor = Color.clear;

            // The button is placed and sized from the screen height. For example, at a height of
            // 1080 it sits at y = 1080 - 291.6 = 788.4 and is 108 wide and 64.8 tall.
            var rect = new Rect(0, Screen.height - Screen.height * 0.27f, Screen.height * width * 2, Screen.height * width * 1.2f);
	        if (GUI.Button(rect, "...", GetButtonStyle()))
	        {
	            // Incrementing from Activate yields the out-of-range value 3, which first runs the
	            // setter (hiding the blocker) and is then replaced by Deactivate.
	            var previousState = State;
	            State++;
	            if (previousState >= DebugPanelState.Activate)
	            {
	                State = DebugPanelState.Deactivate;
	            }
	        }
	        GUI.backgroundColor = lastColor;

	        if (State == DebugPanelState.ShowHelpers)
	        {
	            DrawHelpers();
	        }

	        if (State != DebugPanelState.Activate)
	        {
	            return;
	        }

	        var screenWidth = Screen.width;
	        var screenHeight = Screen.height;
            // A framing box that covers the screen minus fixed pixel margins; the page tabs and
            // page content are drawn inside it.
            GUI.Box(new Rect(50, 40, screenWidth - 100, screenHeight - 50), "Debug Panel");

            GUILayout.BeginArea(new Rect(60, 60, screenWidth - 120, screenHeight - 200));
            GUILayout.BeginHorizontal();

            if (GUILayout.Button("Console"))
            {
                _currentPage = DebugPanelPage.Console;
            }
            if (GUILayout.Button("Protocol"))
            {
                _currentPage = DebugPanelPage.Protocol;
            }

            GUILayout.EndHorizontal();
            GUILayout.EndArea();

	        // Only the selected page is drawn, and its Previous, Next, Clear and Copy buttons act
	        // only on that page's buffer.
	        switch (_currentPage)
	        {
	            case DebugPanelPage.Console:
	                DrawConsole(_console);
	                break;
                case DebugPanelPage.Protocol:
                    DrawProtocol(_protocol);
	                break;
	        }
        }

        /// <summary>
        /// Adds a line to the protocol view directly, without going through Unity's log. It uses
        /// the same reformatting as LogCallback: the text after the first "]:" and before any later
        /// "]:" is prefixed with "LazerTag", the current time and the direction tag. Messages
        /// without either tag are ignored.
        /// </summary>
        public void LogInOut(string message)
        {
            var outMessage = message;
            if (outMessage.Contains(" [Out]:") || outMessage.Contains(" [In]:"))
            {
                var splited = outMessage.Split(new[] {"]:"}, StringSplitOptions.None);
                var type = outMessage.Contains(" [Out]:") ? "[Out]:" : "[In]:";
                outMessage = string.Format("LazerTag {0} {1}{2}", DateUtils.ToHHmmssFFF(DateTime.Now), type, splited[1]);
                lock (_logLock) _protocol.Log += outMessage + "\n";
            }
        }

		/// <summary>
		/// Plain logs are added without a stack trace and may be copied into the protocol view.
		/// Every other type includes its stack trace, updates the severity colour and saves the
		/// console to disk.
		/// </summary>
		private void LogCallback (string condition, string stackTrace, LogType type)
		{
		    lock (_logLock)
		    {
		        if (type == LogType.Log)
		        {
		            _console.Log += type.ToString() + ":\n" + condition + "\n";
		            if (condition.Contains(" [Out]:") || condition.Contains(" [In]:"))
		            {
                        var splited = condition.Split(new[] { "]:" }, StringSplitOptions.None);
                        var direction = condition.Contains(" [Out]:") ? "[Out]:" : "[In]:";
                        condition = string.Format("LazerTag {0} {1}{2}", DateUtils.ToHHmmssFFF(DateTime.Now), direction, splited[1]);
                        _protocol.Log += condition + "\n";
                    }
		        }
		        else
		        {
                    // This Unity message is kept out of the console and out of the saved file, but
                    // it still affects the severity colour.
                    var shouldLog = !condition.Contains("A script behaviour has a different serialization layout when loading.");
                    if (shouldLog)
                        _console.Log += type.ToString() + ":\n" + condition + "\n" + stackTrace + "\n";

		            // Yellow only when not already red, so a later warning never hides an earlier
		            // error.
		            if (type == LogType.Warning && _buttonColor != Color.red)
		                _buttonColor = Color.yellow;
		            // Error, Assert and Exception all set red.
		            if (type != LogType.Log && type != LogType.Warning)
		                _buttonColor = Color.red;
		            if (shouldLog)
		                SaveLogs();
		        }

		        // Follow the newest page only if the reader's page equals the last page after this
		        // append. For example, with Page 0, if the log grows from 100 to 101 rows there
		        // are now 2 pages, and 0 != 1, so the view stays on page 0. This also overrides
		        // any pending jump set by the State setter.
		        _console.NeedMoveToEnd = _console.Page == SplitByCountRows(_console.Log, kMaxCountLogRows).Length - 1;
		    }
		}

        /// <summary>
        /// Splits text on '\n' into pages of at most splitCountRows rows. For example, 250 rows
        /// with 100 per page gives ceil(2.5) = 3 pages of 100, 100 and 50 rows. An empty string
        /// still yields one empty page, so the result is never empty.
        /// </summary>
        private string[] SplitByCountRows(string strValue, int splitCountRows)
        {
            var rows = strValue.Split(new[]{'\n'});
            var pageCount = (int)Mathf.Ceil((float)rows.Length/splitCountRows);
            pageCount = Mathf.Max(1, pageCount);

            var results = new string[pageCount];
            for (var i = 0; i < pageCount ; i++)
            {
                results[i] = string.Join("\n", rows, i * splitCountRows, Mathf.Min(splitCountRows, rows.Length - i * splitCountRows));     
            }

            return results;
        }

        private void DrawConsole(ConsoleParams console)
        {
            // The area is derived from the size captured in ConsoleParams, not from the current
            // screen size.
            GUILayout.BeginArea (new Rect (60, 80, console.Width - 120, console.Height - 100));

            console.Scroll = GUILayout.BeginScrollView(console.Scroll);

            var results = SplitByCountRows(console.Log, kMaxCountLogRows);

            // The jump to the end is applied before clamping, so it always lands on a valid last
            // page.
            if (console.NeedMoveToEnd)
            {
                console.NeedMoveToEnd = false;
                console.Page = results.Length - 1;
            }

            // Keeps Page valid after Clear or other shrinking, because results[Page] would
            // otherwise index out of range.
            console.Page = Mathf.Clamp(console.Page, 0, results.Length - 1);

            GUILayout.Label(results[console.Page]);

            GUILayout.EndScrollView();
            GUILayout.EndArea();

            var width = 80;
            var height = 60;

            // Previous and Next appear only when a neighbouring page exists.
            if (console.Page > 0)
            {
                if (GUI.Button(new Rect(console.Width - 160, console.Height - 340, width, height), "Previous"))
                    console.Page--;
            }

            if (console.Page < results.Length - 1)
            {
                if (GUI.Button(new Rect(console.Width - 160, console.Height - 240, width, height), "Next"))
                    console.Page++;
            }

            // Clearing either page also resets the shared severity colour to white.
            if (GUI.Button(new Rect(console.Width - 160, console.Height - 150, width, height), "Clear"))
            {
                _buttonColor = Color.white;
                lock (_logLock) console.Log = string.Empty;
            }

            // The console copy also includes the protocol text. It is set on the clipboard both
            // through the systemCopyBuffer property and through TextEditor.Copy. The copy also
            // writes the log file and appends a confirmation line, which then appears in later
            // copies too.
            if (GUI.Button(new Rect(console.Width - 160, console.Height - 70, width, height), "Copy"))
            {
                var type = typeof(GUIUtility);
                var copyText = console.Log + "\n\nProtocol\n" + _protocol.Log;
                var property = type.GetProperty("systemCopyBuffer", BindingFlags.NonPublic | BindingFlags.Static);
                property.SetValue(null, copyText, null);

                var editor = new TextEditor();
                editor.text = copyText;
                editor.SelectAll();
                editor.Copy();

                SaveLogs();

                lock (_logLock) console.Log += "\nCopy success";
            }
        }

        /// <summary>
        /// Same layout and paging as DrawConsole, but Copy puts only the protocol text on the
        /// clipboard. SaveLogs still writes the console buffer.
        /// </summary>
        private void DrawProtocol(ConsoleParams console)
        {
            GUILayout.BeginArea(new Rect(60, 80, console.Width - 120, console.Height - 100));

            console.Scroll = GUILayout.BeginScrollView(console.Scroll);

            var results = SplitByCountRows(console.Log, kMaxCountLogRows);

            if (console.NeedMoveToEnd)
            {
                console.NeedMoveToEnd = false;
                console.Page = results.Length - 1;
            }

            console.Page = Mathf.Clamp(console.Page, 0, results.Length - 1);

            GUILayout.Label(results[console.Page]);

            GUILayout.EndScrollView();
            GUILayout.EndArea();

            var width = 80;
            var height = 60;

            if (console.Page > 0)
            {
                if (GUI.Button(new Rect(console.Width - 160, console.Height - 340, width, height), "Previous"))
                    console.Page--;
            }

            if (console.Page < results.Length - 1)
            {
                if (GUI.Button(new Rect(console.Width - 160, console.Height - 240, width, height), "Next"))
                    console.Page++;
            }

            if (GUI.Button(new Rect(console.Width - 160, console.Height - 150, width, height), "Clear"))
            {
                _buttonColor = Color.white;
                lock (_logLock) console.Log = string.Empty;
            }

            if (GUI.Button(new Rect(console.Width - 160, console.Height - 70, width, height), "Copy"))
            {
                var type = typeof(GUIUtility);
                var property = type.GetProperty("systemCopyBuffer", BindingFlags.NonPublic | BindingFlags.Static);
                property.SetValue(null, console.Log, null);

                var editor = new TextEditor();
                editor.text = console.Log;
                editor.SelectAll();
                editor.Copy();

                SaveLogs();

                lock (_logLock) console.Log += "\nCopy success";
            }
        }
        
        /// <summary>
        /// Writes the whole console buffer, without the protocol text, into the local config
        /// directory, creating that directory if needed. CreateText overwrites, so each call
        /// replaces the session's file with the current buffer. '/' and ':' are replaced so the
        /// short date and time cannot add path separators or colons to the file name.
        /// </summary>
        public void SaveLogs()
        {
            var path = Config<AppModel, JSonSerializationPolicy>.GetPath(StorageType.Local);
            if (!System.IO.Directory.Exists(path))
                System.IO.Directory.CreateDirectory(path);

            path = System.IO.Path.Combine(path, string.Format("log{0}__({1}).txt",
                            _sessionTime.ToShortDateString().Replace("/", "_"),
                            _sessionTime.ToShortTimeString().Replace(":", "_")));

            using (var sw = System.IO.File.CreateText(path))
            {
                sw.Write(_console.Log);
            }
            MonoLog.Log(MonoLogChannel.Configs, "Saving log " + path);
        }
        		
		/// <summary>
		/// Lays helper buttons out in columns of six slots that stack upward from 30% above the
		/// bottom. For example, at a screen height of 1000 and i = 7: column 1 gives posX = 200 +
		/// 10 = 210, row 7 - 6 + 1 = 2 gives posY = 1000 - 200 - 300 - 20 = 480.
		/// </summary>
		private bool DrawButton (string message, int i)
		{
			float width = 0.05f;
			float height = Screen.height * width * 2;
			float bottomBtnOffset = Screen.height * width * 4;
			float gap = 10;
			float bottomOffset = Screen.height * 0.3f;

			float posX = Mathf.Floor (i / 6f) * bottomBtnOffset + gap * Mathf.Floor (i / 6f);
			i = i - Mathf.FloorToInt (i / 6f) * 6 + 1;
			float posY = Screen.height - height * i - bottomOffset - gap * i;

			Rect rect = new Rect (posX, posY, bottomBtnOffset, height);

			return GUI.Button (rect, message);
		}

		/// <summary>
		/// Uses the same slot grid as DrawButton, but the button is 0.07 of the screen height tall
		/// and aligned to the top of its 0.1-high slot.
		/// </summary>
		private bool DrawHalfSizedButton (string message, int i)
		{
			float width = 0.05f;
			float height = Screen.height * width * 1.4f;
			float baseHeight = Screen.height * width * 2;
			float bottomBtnOffset = Screen.height * width * 4;
			float gap = 10;
			float bottomOffset = Screen.height * 0.3f;

			float posX = Mathf.Floor (i / 6f) * bottomBtnOffset + gap * Mathf.Floor (i / 6f);
			i = i - Mathf.FloorToInt (i / 6f) * 6 + 1;
			float posY = Screen.height - baseHeight * i - bottomOffset - gap * i;

			Rect rect = new Rect (posX, posY, bottomBtnOffset, height);

			return GUI.Button (rect, message);
		}

		/// <summary>
		/// Shifted down by 0.065 of the screen height and 0.035 tall, so the text field sits at the
		/// bottom of its 0.1-high slot. Returns the possibly edited text.
		/// </summary>
		private string DrawLabel (string message, int i)
		{
			float width = 0.05f;
			float height = Screen.height * width * 2;
			float labelHeight = Screen.height * width * 0.7f;
			float bottomBtnOffset = Screen.height * width * 4;
			float gap = 10;
			float bottomOffset = Screen.height * 0.3f;

			float posX = Mathf.Floor (i / 6f) * bottomBtnOffset + gap * Mathf.Floor (i / 6f);
			i = i - Mathf.FloorToInt (i / 6f) * 6 + 1;
			float posY = Screen.height - height * i - bottomOffset - gap * i + Screen.height * width * 1.3f;

			Rect rect = new Rect (posX, posY, bottomBtnOffset, labelHeight);

			return GUI.TextField (rect, message);
		}
		
		private void DrawHelpers ()
		{
			// Slot index shared by the helper controls; each call consumes the next grid slot in
			// order.
			int i = 0;

			if (DrawButton("Send test command", i++))
		    {
                // Sends one fixed IRTX request to the gun through GunManager.
                MonoSingleton<GunManager>.Instance.Write(new IRTX(IRDirection.Front, 
			                                                     BulletType.Admin,
			                                                     11,
                                                                 TeamType.Green,
			                                                     17,
			                                                     true,
			                                                     100,
			                                                     100,
			                                                     1,
			                                                     0,
			                                                     true));
            }

            if (DrawButton("Send log", i++))
            {
                OnSendLog();
            }

			// Besides destroying the panel, this narrows MonoLog to the Exceptions channel only.
			if (DrawButton("Destroy debug", i++))
			{
				Destroy(gameObject);
                MonoLog.Channels.Clear();
				MonoLog.Channels.Add(MonoLogChannel.Exceptions);
			}

		    _message = DrawLabel(_message, i++);
		}

        /// <summary>
        /// Builds a mailto URL whose subject holds the client version, or the current time if no
        /// version is set. The body holds the console and protocol text, and each part is
        /// URL-escaped before being handed to the platform.
        /// </summary>
        private void OnSendLog()
        {
            var email = WWW.EscapeURL("dev.one@studio.example,dev.two@studio.example");
            var version = string.IsNullOrEmpty(AppConfig.ClienVersion) ? DateTime.Now.ToString() : AppConfig.ClienVersion;
            var subject = WWW.EscapeURL("Logs " + version);
            var body = WWW.EscapeURL(string.Format("{0}\n\nProtocol\n{1}\n\nDate:{2}\nVersion:{3}\n", _console.Log, _protocol.Log, DateTime.Now.ToString(), version));
            var url = string.Format("mailto:{0}?subject={1}&body={2}&attachment=", email, subject, body);
            Application.OpenURL(url);
        }

		/// <summary>
		/// Pads to at least two characters, for example 7 becomes "07" and 12 stays "12".
		/// </summary>
		private static string FormatDigit (int value)
		{
			return (string.Format ("{0}{1}", value < 10 ? "0" : string.Empty, value));
		}

        /// <summary>
        /// Per-view state shared between the log callback and the GUI: fixed size, scroll position,
        /// current page, text buffer and whether to jump to the last page.
        /// </summary>
        private class ConsoleParams
        {
            public readonly float Width;
            public readonly float Height;
            public Vector2 Scroll;
            public int Page;
            public string Log;
            public bool NeedMoveToEnd;

            public ConsoleParams(float width, float height)
            {
                Width = width;
                Height = height;
                // Starts true so the first draw shows the newest page.
                NeedMoveToEnd = true;
                Page = 0;
                Log = string.Empty;
            }
        }
	}

}
