/*
 * Copies the WiFi client adapter's state into the app model's edge connection each time the
 * adapter reports a change, for as long as the command runs. It then marks that entry changed with
 * SetChanged. AppModel.Instance and its EdgeConnection must exist when an event arrives.
 */
using LaserTag.Actor.Edge.WiFi;
using SyroLio.Core;

namespace LaserTag.Actor.Commands
{
    public sealed class DetectEdgeStateChangedCommand : StateCommand
    {
        public DetectEdgeStateChangedCommand()
        {

        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            WiFiClientAdapter.Instance.StateChanged += OnStateChanged;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            WiFiClientAdapter.Instance.StateChanged -= OnStateChanged;
        }

        private void OnStateChanged()
        {
            AppModel.Instance.EdgeConnection.State = WiFiClientAdapter.Instance.State;
            AppModel.Instance.EdgeConnection.SetChanged();
        }
    }
}
