/*
 * Makes the scene controller the list's data source, reloads the list, then moves straight to the
 * ready state.
 */
namespace LaserTag.Actor.UI.Presets.States {
		public sealed class PresetsInitializeState : PresetsState {
				protected override void OnStart(params object[] args) {
						base.OnStart(args);
						View.LstPresets.ListController = Controller;
						View.LstPresets.InvalidateData();

						Controller.StateMachine.ApplyState<PresetsReadyState>();
				}
		}
}
