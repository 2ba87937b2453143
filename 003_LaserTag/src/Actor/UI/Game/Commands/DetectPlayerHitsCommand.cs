/*
 * Turns HIT messages from the gun hardware into game effects for the local player. Each HIT is
 * routed by bullet type. Admin hits with value 4 are handled as kills, utility-box hits are
 * answered according to their action type, and damaging types reduce Model.Health. Damage and
 * deaths are reported to the edge over Wi-Fi while EdgeConnection is online. Offline, only a death
 * produces output, as an IRTX written through the gun by SendScores.
 */
using System;
using SyroLio.Core;
using SyroLio.Utils;
using LaserTag.Actor.Services;
using LaserTag.Actor.Domain;
using LaserTag.Actor.Hardware.Guns;
using LaserTag.Actor.Hardware.Guns.Domain;
using LaserTag.Actor.Edge.WiFi;
using LaserTag.Actor.Hardware.Guns.Domain.Messages;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Notifications;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests;

namespace LaserTag.Actor.UI.Game.Commands
{
    sealed class DetectPlayerHitsCommand : GameCommand
    {
        


        public DetectPlayerHitsCommand()
        {
        }

        //-------------------------------------------------------------------
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
			
			MonoSingleton<GunManager>.Instance.MessageReceived += OnMessageReceived;
        }

        //-------------------------------------------------------------------
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
			
			MonoSingleton<GunManager>.Instance.MessageReceived -= OnMessageReceived;
        }

        //-------------------------------------------------------------------
        private void OnMessageReceived(IMessage message)
        {
            // Ignores messages delivered while the command is not running.
            if(!IsRunning)
                return;

            var hit = message as HIT;
            if (hit != null)
            {
                // Admin hits with any value other than 4 are ignored.
                if (hit.BulletType == BulletType.Admin)
                {
                    if (hit.Value == 4)
                    {
                        ProcessKillMessage(hit);
                    }
                }
                else if (hit.BulletType == BulletType.UtilityBox)
                {
                    ProcessMessageFromUtilityBox(hit);
                }
                else if (IsDamageMessage(hit))
                {
                    ProcessHitMessage(hit);
                }
            }
        }


        /// <summary>
        /// hit.Value is the shooter's player id: it is compared with this headset's id and passed
        /// on as the attacker. Self-hits are dropped, same-team hits are dropped unless friendly
        /// fire is on, and melee hits are dropped when the player is immune.
        /// </summary>
        private void ProcessHitMessage(HIT hit)
        {
            if (hit.Value == AppConfig.Headset.PlayerId)
            {
                return;
            }

            if(hit.Team == Model.Settings.Team && !Model.Settings.IsFriendlyFire)
            {
                return;
            }

            if (IsAcceptImmunitetForMeleeAttack(hit))
            {
                return;
            }

            // The LED write happens for every accepted hit, before health changes.
            MonoSingleton<GunManager>.Instance.Write(GameService.GetLedBySettings(Model.Settings));

			// The stored damage is one below the health cost, so hit.Damage 0 costs 1 health. The
			// cost is capped at the remaining health: Health 3 and Damage 4 give damage 5,
			// damageApplied 3 and Health 0.
			var damage = hit.Damage + 1;
			var damageApplied = Math.Min(Model.Health, damage);
            Model.Health -= damageApplied;
            // Keeps Health from ever being left below zero.
            Model.Health = Math.Max(Model.Health, 0);

            var isDied = Model.Health == 0;

            // Online, every hit sends a damage notification and a death adds an exterminated-by
            // notification. Offline, only a death produces output, through SendScores.
            if (AppModel.Instance.EdgeConnection.IsOnline)
            {
                MonoSingleton<WiFiClientAdapter>.Instance.SendDamageNotification(hit.Team, hit.Value, damageApplied, isDied);

                if (isDied)
                {
                    MonoSingleton<WiFiClientAdapter>.Instance.SendExterminatedByNotification(hit.Team, hit.Value, Model.Settings.Points, Model.Settings.VipType,Model.Settings.Team, Model.Settings.Xp);
                }
            }
            else if(isDied)
            {
                SendScores(hit.Value);
            }

            // Vibration runs only while the player is still alive; 0.1 becomes
            // DevicePulseCommand's scheduled finish delay.
            if (Model.Settings.IsUsedVibration && Model.Health > 0)
            {
                Controller.StateMachine.Execute<DevicePulseCommand>(0.1f);
            }

			// SetChanged is called once per accepted hit, after all health updates.
			Model.SetChanged();

            if(!isDied)
            {
				// No hit sound plays on the fatal hit.
				var sound = hit.BulletType == BulletType.Grenade ? SoundName.kPlayerGrenadeHits : SoundName.kPlayerStandardHits;
                MonoSingleton<SoundManager>.Instance.PlaySound(sound.GetRandom());
            }
        }


        void SendScores(int playerId)
        {
            MonoLog.Log(MonoLogChannel.Game, "Send score");

            // The killer's id goes in the fifth IRTX argument, after this player's id and team.
            MonoSingleton<GunManager>.Instance.Write(new IRTX((IRDirection)200, BulletType.StunShot, AppConfig.Headset.PlayerId, Model.Settings.Team, playerId, false, 0, 100, 1, 1, true));
        }


        bool IsAcceptImmunitetForMeleeAttack(HIT hit)
        {
            // Immunity applies only to melee hits; every other type passes.
            return Model.Settings.IsImmuneToMeleeAttack && hit.BulletType == BulletType.Melee;
        }


        bool IsDamageMessage(HIT hit)
        {
            // Admin and UtilityBox are tested earlier in OnMessageReceived, so only these six
            // types reach ProcessHitMessage. Any other type is ignored.
            return hit.BulletType == BulletType.Bullet ||
                    hit.BulletType == BulletType.Concusion ||
                    hit.BulletType == BulletType.Grenade ||
					hit.BulletType == BulletType.PingPlayer ||
                    hit.BulletType == BulletType.MissShotBullet ||
                    hit.BulletType == BulletType.Melee;

        }


        /// <summary>
        /// Lights the LEDs and, if online, reports the kill. Health is not changed, and nothing is
        /// sent while offline.
        /// </summary>
        void ProcessKillMessage(HIT hit)
        {
            MonoSingleton<GunManager>.Instance.Write(GameService.GetLedBySettings(Model.Settings));

            if (AppModel.Instance.EdgeConnection.IsOnline)
            {
				MonoSingleton<WiFiClientAdapter>.Instance.SendExterminatedByNotification(hit.Team, hit.Value, Model.Settings.Points, Model.Settings.VipType, Model.Settings.Team, Model.Settings.Xp);
            }
        }


        void ProcessMessageFromUtilityBox(HIT hit)
        {
            // ParseSafe returns null when hit.Value matches no UBoxActionType, and such hits are
            // ignored.
            var nullableActionType = EnumUtils.ParseSafe<UBoxActionType>(hit.Value);
            if (nullableActionType == null)
            {
                return;
            }

			var actionType = (UBoxActionType)nullableActionType;
            switch (actionType)
            {
                // PING is the only action handled; other values match no case and do nothing. The
                // reply goes out in all directions and carries this player's team and id.
                case UBoxActionType.PING:
                    MonoSingleton<GunManager>.Instance.Write(new IRTX(IRDirection.All, BulletType.UtilityBox, 126, Model.Settings.Team, AppConfig.Headset.PlayerId, false, 0, 0, 0, 0, false));
                    
					break;
            }
        }
    }
}
