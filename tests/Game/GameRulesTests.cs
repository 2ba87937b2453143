using System;
using LaserTag.Actor.Domain;
using LaserTag.Actor.UI.Game.Commands;
using LaserTag.Actor.UI.Game.Commands.ExplodeCommands;
using LaserTag.Actor.UI.Game.Commands.MeleeActivationCommands;
using LaserTag.Actor.UI.Game.Commands.RespawnCommands;
using LaserTag.Actor.UI.Game.Commands.ReviveCommands;
using LaserTag.Actor.UI.Game.States;
using Xunit;

namespace Tests.Game
{
    // The rules the game rests on: which hits count, and the commands and modes that the settings choose.
    [Collection("PlayerLoop")]
    public sealed class GameRulesTests
    {
        [Fact]
        public void Hits_OwnIdOwnTeamAndNonDamageBulletsDoNotCount_DamageIsOneMoreAndCappedAtHealth()
        {
            var kit = new GameKit();
            kit.Hit("$HIT,0,127,0,9,0,0,*");
            kit.Hit("$HIT,0,5,3,9,0,0,*");
            kit.Hit("$HIT,1,5,0,9,0,0,*");
            Assert.Equal(200, kit.Health);
            kit.Hit("$HIT,10,5,0,9,0,0,*");
            Assert.Equal(190, kit.Health);
            Assert.Contains(kit.Sounds[0], SoundName.kPlayerGrenadeHits);
            kit.Hit("$HIT,13,5,0,0,0,0,*");
            Assert.Equal(189, kit.Health);
            kit.Hit("$HIT,0,5,0,255,0,0,*");
            Assert.Equal("0/200", kit.Game.View.TxtHealth.text);
            Assert.IsType<GameOverState>(kit.Game.StateMachine.State);

            kit = new GameKit(s => s.IsImmuneToMeleeAttack = true);
            kit.Hit("$HIT,13,5,0,9,0,0,*");
            Assert.Equal(200, kit.Health);
        }

        [Theory]
        [InlineData(MeleeActivationType.Button, ReviveType.Off, RespawnType.Auto, VipType.Off, typeof(ButtonMeleeActivationCommand), typeof(DisableReviveActivationCommand), typeof(AutoRespawnCommand))]
        [InlineData(MeleeActivationType.Hit, ReviveType.Button, RespawnType.Button, VipType.Off, typeof(HitMeleeActivationCommand), typeof(ButtonReviveActivationCommand), typeof(ButtonRespawnCommand))]
        [InlineData(MeleeActivationType.Auto, ReviveType.Auto, RespawnType.RespawnSignal, VipType.Off, typeof(AutoMeleeActivationCommand), typeof(AutoReviveActivationCommand), typeof(SignalRespawnCommand))]
        [InlineData(MeleeActivationType.Accelerometer, ReviveType.Off, RespawnType.Auto, VipType.Vip, null, typeof(DisableReviveActivationCommand), typeof(AutoRespawnCommand))]
        [InlineData(MeleeActivationType.Auto, ReviveType.Off, RespawnType.Auto, VipType.Individual, null, typeof(DisableReviveActivationCommand), typeof(AutoRespawnCommand))]
        public void Settings_ChooseMeleeReviveAndRespawnCommands_VipHasNoMeleeNorExplosion(MeleeActivationType melee, ReviveType revive, RespawnType respawn, VipType vip, Type meleeCommand, Type reviveCommand, Type respawnCommand)
        {
            var kit = new GameKit(s => { s.MeleeActivationType = melee; s.ReviveType = revive; s.Respawn = respawn; s.VipType = vip; });
            var meleeFound = kit.Command<MeleeActivationCommand>();
            Assert.Equal(meleeCommand, null == meleeFound ? null : meleeFound.GetType());
            Assert.NotNull(kit.Game.GetComponent(reviveCommand));
            Assert.Equal(vip == VipType.Off, null != kit.Command<ButtonExplodeCommand>());
            Assert.Equal(vip.IsHostage(), null != kit.Command<HostageCommand>());
            Assert.Equal(vip != VipType.Off, kit.Sent.Contains("$GLOW,3,20,1500,10,100,*"));
            kit.Hit("$HIT,0,5,0,255,0,0,*");
            Assert.Null(kit.Game.GetComponent(reviveCommand));
            Assert.NotNull(kit.Game.GetComponent(respawnCommand));
            Assert.Contains(vip == VipType.Off ? "$LED,3,0,*" : "$LED,6,0,*", kit.Sent);
        }

        [Fact]
        public void VipAndHostageModes_MapToTheirComboIndexesAndBack()
        {
            Assert.Equal(new[] { VipType.Off, VipType.Vip }, new[] { VipTypeExtensions.VipModeByVipIndex(0), VipTypeExtensions.VipModeByVipIndex(1) });
            Assert.Equal(new[] { VipType.Off, VipType.All, VipType.Individual },
                new[] { VipTypeExtensions.VipModeByHostageIndex(0), VipTypeExtensions.VipModeByHostageIndex(1), VipTypeExtensions.VipModeByHostageIndex(2) });
            foreach (VipType vip in Enum.GetValues(typeof(VipType)))
            {
                Assert.Equal(vip.IsHostage() ? 0 : (int) vip, vip.VipModeIndex());
                Assert.Equal(vip, vip.IsHostage() ? VipTypeExtensions.VipModeByHostageIndex(vip.HostageModeIndex()) : VipTypeExtensions.VipModeByVipIndex(vip.VipModeIndex()));
                Assert.Equal(vip.ToString(), LaserTag.Edge.Client.Domain.Actor.Extensions.VipTypeExtensions.GetTO(vip).ToString());
            }
            Assert.Equal(0, VipType.Vip.HostageModeIndex());
            Assert.Equal(VipTypeExtensions.HostageModeNames.Length - 1, VipType.Individual.HostageModeIndex());
        }
    }
}
