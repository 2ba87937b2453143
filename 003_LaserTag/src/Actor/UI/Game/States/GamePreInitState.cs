/*
 * Prepares the gun before the first round. It shows the toggle button and sends the indoor or
 * outdoor mode to the gun. Once the gun accepts it, health is set to the configured maximum and
 * the machine moves to GameInitState.
 */
using LaserTag.Actor.Hardware.Guns;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests;
using SyroLio.Core;

namespace LaserTag.Actor.UI.Game.States
{
    internal sealed class GamePreInitState : GameState
    {
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            View.BtnToogle.gameObject.SetActive(true);
            // INDOOR takes the inverse of the outdoor flag: with IsOutdoorMode true the gun
            // receives INDOOR(false).
            GunManager.Instance.SendMessageToGun(new INDOOR(!Model.Settings.IsOutdoorMode)).AddResponder(new Responder<StateCommand>(OnIndoorModeSettedSuccess));
        }

        private void OnIndoorModeSettedSuccess(StateCommand command)
        {
            // Health is filled only after the gun accepted the mode, right before GameInitState
            // binds and shows it.
            Model.Health = Model.Settings.Health;
            Controller.StateMachine.ApplyState<GameInitState>();
        }
    }
}
