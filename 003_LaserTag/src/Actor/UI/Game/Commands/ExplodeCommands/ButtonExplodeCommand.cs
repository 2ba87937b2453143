/*
 * Shows an explode button while the command runs. A press writes an IRTX through the gun, built
 * from the explosion direction, damage and range in the settings and the headset's power level,
 * then sets health to zero. Explode is virtual so that ExplodeOnDeathCommand can reuse it.
 */
using SyroLio.Core;
using LaserTag.Actor.Hardware.Guns;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests;
using LaserTag.Actor.Hardware.Guns.Domain;

namespace LaserTag.Actor.UI.Game.Commands.ExplodeCommands
{
    internal class ButtonExplodeCommand : GameCommand
    {
        public ButtonExplodeCommand()
        { }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            View.BtnExplode.gameObject.SetActive(true);
            View.BtnExplode.onClick.AddListener(OnBtnExplodeClicked);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

			// Checks the button before use because the view's button may already be gone at
			// release. RemoveAllListeners also clears any listeners other code added to this
			// button.
			if (null != View.BtnExplode)
			{
				View.BtnExplode.gameObject.SetActive(false);
				View.BtnExplode.onClick.RemoveAllListeners();
			}
        }

        private void OnBtnExplodeClicked()
        {
            Explode();
        }

        protected virtual void Explode()
        {
            MonoLog.Log(MonoLogChannel.Game, "Explode");
            MonoSingleton<GunManager>.Instance.Write(new IRTX(Model.Settings.ExplosionDirection, BulletType.Bullet, AppConfig.Headset.PlayerId, Model.Settings.Team, Model.Settings.ExplosionDamage, false, AppConfig.Headset.ExplosionPowerLevel, Model.Settings.ExplosionRange, 1, 0, true));
            // Exploding kills the player: health becomes 0 and SetChanged marks the model updated.
            Model.Health = 0;
            Model.SetChanged();
        }
    }
}
