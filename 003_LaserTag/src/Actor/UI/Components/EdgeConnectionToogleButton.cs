/*
 * A toggle button that mirrors whether the edge connection is online. It observes the model's
 * EdgeConnection and syncs on start. Clicking it opens the connect-to-edge pop-up.
 */
#region Usings

using LaserTag.Actor.UI.PopUps.ConnectToEdge;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine.UI;

#endregion

namespace LaserTag.Actor.UI.Components
{
	public sealed class EdgeConnectionToogleButton : ToogleButton, IObserver
	{
		protected override void OnStart()
		{
			base.OnStart();

			// With no AppModel at start, the button never tracks the state but still opens the
			// pop-up.
			if (AppModel.Instance != null)
			{
				AppModel.Instance.EdgeConnection.AddObserver(this);
				// Passes null because the handler ignores its argument and reads the model
				// directly.
				OnObjectChanged(null);
			}

			Button.onClick.AddListener(OnEdgeConnectionButtonClicked);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();

			if (AppModel.Instance != null)
			{
				AppModel.Instance.EdgeConnection.RemoveObserver(this);
			}

			if (null != Button)
			{
				// Removes every click listener, not only the one added in OnStart.
				Button.onClick.RemoveAllListeners();
			}
		}

		public void OnObjectChanged(Observable observable)
		{
			SwitchState(AppModel.Instance.EdgeConnection.IsOnline);
		}

		private void OnEdgeConnectionButtonClicked()
		{
			UIManager.CurrentSceneController.OpenPopUp<ConnectToEdgePopUpController>();
		}
	}
}
