/*
 * Base of the message layers: a behaviour that runs its own commands in its own StateMachine and
 * stops them when it is released.
 */
using SyroLio.Core;
using UnityEngine;

namespace LaserTag.Edge.Client.Messages
{
    internal abstract class AMessageClient : MGMonoBehaviour, IStateMachineContainer
    {
        public readonly StateMachine StateMachine;

        protected AMessageClient()
        {
            StateMachine = new StateMachine(this);
        }

        public GameObject GameObject
        {
            get { return gameObject; }
        }

        public void Next(StateCommand previousState)
        {
        }

        protected override void OnReleaseResources()
        {
            // Its commands stop before a subclass closes what they use, so late socket callbacks
            // find them not running.
            foreach (var command in GetComponents<StateCommand>())
                command.Terminate(false);

            base.OnReleaseResources();
        }
    }
}
