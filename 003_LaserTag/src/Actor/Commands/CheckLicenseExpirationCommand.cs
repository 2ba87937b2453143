/*
 * Checks the controller's license expiry on a schedule. Once the license has expired or is
 * missing, it quits the current scene to the menu and finishes.
 */
using System;
using LaserTag.Actor.Configs;
using LaserTag.Actor.States;
using SyroLio.Core;
using LaserTag.Actor.UI;
using LaserTag.Actor.UI.Menu;
using SyroLio.UI;
using UnityEngine;

namespace LaserTag.Actor.Commands
{
    public sealed class CheckLicenseExpirationCommand : StateWithTypeCommand<LicenseInfo>
    {

        public CheckLicenseExpirationCommand()
        {

        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // Spaces the checks 60 seconds apart; the true flag is passed to the scheduler as
            // given.
            ScheduleUpdate(60.0f, true);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();

            // Treats a missing controller as expired. The cast below expects the current scene to
            // be a UILaserTagSceneController.
            if (null == Controller || Controller.ExpireAt <= DateTime.Now)
            {
                var scene = (UILaserTagSceneController)UIManager.CurrentSceneController;
                scene.QuitTo<MenuSceneController>();

                FinishCommand(true);
            }
        }
    }
}
