/*
 * Controller of the "Game" scene. On start it builds the scene model from the settings and enters
 * GamePreInitState. It also runs ApplicationLockingCommand on its own object. Quitting to another
 * scene goes through QuitGameState, which receives the target scene type.
 */
using SyroLio.Core;
using LaserTag.Actor.UI.Game.Commands;
using LaserTag.Actor.UI.Game.States;
using SyroLio.UI;
using LaserTag.Actor.Triggers;

namespace LaserTag.Actor.UI.Game
{
    [WaitForAppReadyTrigger]
    [UISceneName("Game")]
    internal class GameSceneController : UILaserTagSceneController
    {
        internal GameSceneModel Model { get; private set; }

        [UnityEngine.SerializeField]
        internal GameSceneView View;

		public System.Action Died;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // Model is created before the first state is applied.
            Model = new GameSceneModel(SettingModel);
            
            StateMachine.ApplyState<GamePreInitState>();

            MonoCommand.ExecuteOn<ApplicationLockingCommand>(gameObject);
        }

        public override void QuitTo<T>()
        {
            // The target type is passed as a Type argument because a state takes its arguments as
            // objects.
            StateMachine.ApplyState<QuitGameState>(typeof(T));
        }
    }
}
