/*
 * The base for the presets states, exposing the scene's view as View.
 */
namespace LaserTag.Actor.UI.Presets.States {
		public abstract class PresetsState : UILaserTagState<PresetsSceneController> {
				protected PresetsSceneView View {
						get { return Controller.View; }
				}
		}
}
