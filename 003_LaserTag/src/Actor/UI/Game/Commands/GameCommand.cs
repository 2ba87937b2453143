using LaserTag.Actor.Domain;
using LaserTag.Actor.Hardware.Guns;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Notifications;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests;
using LaserTag.Actor.Services;
using LaserTag.Actor.UI.Game.Elements;
using LaserTag.Actor.UI.Game.States;
using SyroLio.Core;
using SyroLio.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace LaserTag.Actor.UI.Game.Commands
{
    abstract class GameCommand : GameStateAndCommandBaseState
    {
        protected GameCommand()
        {
        }
    }
}
