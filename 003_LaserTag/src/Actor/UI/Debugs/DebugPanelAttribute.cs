/*
 * Diagnostic attribute that creates the DebugPanel singleton when it is missing and destroys the
 * panel's GameObject on release. Its string form marks debug builds.
 */
#region Usings

using SyroLio.Core;
using SyroLio.UI.Diagnostics;
using UnityEngine;

#endregion

namespace LaserTag.Actor.UI.Debugs
{
	public sealed class DebugPanelAttribute : DiagnosticAttribute
	{
		private DebugPanel _panel;
		private string _version;

		public override void OnStart()
		{
			if (null == MonoSingleton<DebugPanel>.Instance)
			{
				MonoSingleton<DebugPanel>.Initialize();
			}
			_panel = MonoSingleton<DebugPanel>.Instance;
			_version = AppConfig.ClienVersion;
		}

		public override void OnUpdate()
		{
			// do nothing
		}

		public override void OnRelease()
		{
			if (null != _panel)
			{
				// Destroys the panel even if it existed before OnStart ran.
				Object.Destroy(_panel.gameObject);
			}
		}

		public override string ToString()
		{
			// Returns " (Debug)" when the client version is empty or "0", and an empty string for
			// any other version.
			return string.IsNullOrEmpty(_version) || _version.Equals("0") ? " (Debug)" : string.Empty;
		}
	}
}
