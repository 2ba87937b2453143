/*
 * Once the app is ready, it starts commands that watch edge-state changes and device disconnects.
 * Until released, it saves the app model every time the model reports a change.
 */
#region Usings

using LaserTag.Actor.Commands;
using SyroLio.Core;

#endregion

namespace LaserTag.Actor.States
{
	public sealed class AppReadyState : AppState, IObserver
	{
		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);
			Controller.StateMachine.Execute<DetectEdgeStateChangedCommand>(this);
			Controller.StateMachine.Execute<DetectDeviceDisconnectCommand>();
			Controller.Model.AddObserver(this);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			Controller.Model.RemoveObserver(this);
		}

		public void OnObjectChanged(Observable observable)
		{
			// Every reported change triggers a full save of the model.
			Controller.Model.Save();
		}
	}
}
