/*
 * Test doubles for the state-machine, singleton and observer tests. TestContainer owns a
 * StateMachine built with itself and logs every Next call, handing each on to a StateFlow when one
 * is attached. Probe records its start arguments and how often its resources are released, and
 * exposes FinishCommand so tests can end it from outside. OtherProbe and FaultProbe add no
 * members, so they differ from Probe only by type, which is what the machine and StateFlow key on.
 * Ticker reads its schedule from its start arguments, and the two MonoSingleton types differ only
 * by the CustomInitializedMono attribute.
 */
using System.Collections.Generic;
using SyroLio.Core;
using SyroLio.Domain;
using UnityEngine;

namespace Tests.SyroLio
{
    // A container that records when its state machine moves it on, and hands that to a StateFlow if it has one.
    public sealed class TestContainer : MonoBehaviour, IStateMachineContainer
    {
        /// <summary>
        /// Built in the constructor with this container, so each TestContainer owns its own
        /// machine, which reports back through Next.
        /// </summary>
        public readonly StateMachine StateMachine;
        public StateFlow Flow;
        /// <summary>
        /// Every command passed to Next, in call order; tests read it to see which endings moved
        /// the container on.
        /// </summary>
        public readonly List<StateCommand> Nexts = new List<StateCommand>();

        public TestContainer() { StateMachine = new StateMachine(this); }

        public void Next(StateCommand previousState)
        {
            Nexts.Add(previousState);
            // Recorded first and forwarded only when a flow is attached, so Nexts logs calls with
            // or without a flow.
            if (Flow != null) Flow.Next(previousState);
        }

        public GameObject GameObject { get { return gameObject; } }
    }

    public class Probe : StateCommand
    {
        public object[] Args;
        public int Releases;

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            Args = args;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            Releases++;
        }

        public void Finish(bool success) { FinishCommand(success); }
    }

    public sealed class OtherProbe : Probe { }

    public sealed class FaultProbe : Probe { }

    // Args: delay, repeat; and optionally the result to finish with on the first scheduled update.
    public sealed class Ticker : StateCommand
    {
        public int Count;
        /// <summary>
        /// Null unless a third start argument is given; then the first scheduled update finishes
        /// the command with that value.
        /// </summary>
        bool? _result;

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            // args[0] and args[1] are unboxed directly, so a delay passed as an int, such as 0
            // instead of 0f, throws InvalidCastException.
            if (args.Length > 2) _result = (bool)args[2];
            ScheduleUpdate((float)args[0], (bool)args[1]);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            Count++;
            if (_result.HasValue) FinishCommand(_result.Value);
        }

        public void Stop() { UnscheduleUpdate(); }
    }

    [CustomInitializedMono]
    public sealed class LazySingleton : MonoSingleton<LazySingleton>
    {
        public int Inits;
        protected override void Init() { Inits++; }
    }

    public sealed class EagerSingleton : MonoSingleton<EagerSingleton> { }

    public sealed class TestModel : DomainObject { }

    public sealed class CountingObserver : IObserver
    {
        public int Count;
        /// <summary>
        /// When set, the observer removes itself during its own notification, so it hears only the
        /// first SetChanged.
        /// </summary>
        public bool RemoveOnChange;

        public void OnObjectChanged(Observable observable)
        {
            Count++;
            if (RemoveOnChange) observable.RemoveObserver(this);
        }
    }
}
