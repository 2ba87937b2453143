/*
 * Leaves the game and loads another scene. The controller type of the target scene arrives as the
 * first start argument. The state turns off the camera if it is active, then sends the gun the
 * same reset messages as GameInitState. Once the send ends, whether it succeeded or failed, it
 * loads the target scene.
 */
using LaserTag.Actor.Hardware.Guns;
using LaserTag.Actor.Hardware.Guns.Domain;
using LaserTag.Actor.Hardware.Guns.Domain.Messages;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests;
using SyroLio.Core;
using SyroLio.UI;
using System;
using System.Collections.Generic;
using TeamType = LaserTag.Actor.Domain.TeamType;

namespace LaserTag.Actor.UI.Game.States
{
    internal sealed class QuitGameState : GameState
    {
        private Type _sceneControllerType;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // args must hold a Type at index 0: an empty array throws IndexOutOfRangeException,
            // and another object type throws InvalidCastException.
            _sceneControllerType = (Type)args[0];

            // SwitchCameraEnabling toggles the camera, so it is only called while the camera is
            // active.
            if (View.CameraBehaviour.IsActive)
            {
                View.CameraBehaviour.SwitchCameraEnabling();
            }

            GunManager.Instance.SendMessagesToGun(CreateMessages()).AddResponder(new Responder<StateCommand>(OnMessagesSended, OnMessagesSendedFault));
        }

        private void OnMessagesSended(StateCommand command)
        {
            if (IsRunning)
            {
                UIManager.Load(_sceneControllerType);
            }
        }

        /// <summary>
        /// A failed reset still loads the target scene, so leaving the game never depends on the
        /// gun answering.
        /// </summary>
        private void OnMessagesSendedFault(StateCommand command)
        {
            if (IsRunning)
            {
                UIManager.Load(_sceneControllerType);
            }
        }

        private List<IMessage> CreateMessages()
        {
            var messages = new List<IMessage>();

            messages.Add(new HLOOP(LedEffectType.Disable, 0));

            messages.Add(new BLINK(LedColorType.Red, 0, 0, 0, BlinkLoopType.Off));

            messages.Add(new GLOW(LedColorType.Red, 0, 0, 0, BlinkLoopType.Off));

            messages.Add(new LED(LedColorType.Red, false));
            messages.Add(new CHASE(LedColorType.Red, 0, 0,BlinkLoopType.Off));

            messages.Add(new IRTX(IRDirection.Front, BulletType.Bullet, 0,
                TeamType.Red, 0, false, 0, 0, 0, 0, false));

            return messages;
        }
    }
}
