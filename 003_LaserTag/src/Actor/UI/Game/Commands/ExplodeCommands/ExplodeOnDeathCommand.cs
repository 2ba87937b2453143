/*
 * Keeps the explode button and also runs the same Explode automatically when the controller raises
 * Died.
 */
namespace LaserTag.Actor.UI.Game.Commands.ExplodeCommands
{
    internal sealed class ExplodeOnDeathCommand : ButtonExplodeCommand
    {
        public ExplodeOnDeathCommand()
            :base()
        { }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            Controller.Died += OnDied;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            Controller.Died -= OnDied;
        }

        private void OnDied()
        {
            Explode();
        }

        protected override void Explode()
        {
            // Unsubscribing first makes Explode run at most once from Died; the second removal on
            // release is a no-op under C# event rules.
            Controller.Died -= OnDied;
            base.Explode();
        }
    }
}
