/*
 * Gives game states short access to the controller's model and view; each read goes through
 * Controller, so it always returns what the controller holds at that moment.
 */
namespace LaserTag.Actor.UI.Game
{
    internal abstract class GameStateAndCommandBaseState : UILaserTagState<GameSceneController>
    {
        protected GameSceneModel Model
        {
            get { return Controller.Model; }
        }

        protected GameSceneView View
        {
            get { return Controller.View; }
        }
    }
}
