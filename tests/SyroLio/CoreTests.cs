/*
 * xUnit tests for the state machine, its commands and scheduled updates, StateFlow, MonoSingleton,
 * observers and ExecuteListOfCommands, each run against a fresh TestContainer. The constructor
 * resets PlayerLoop before building the container and Dispose resets it again, so each test starts
 * from a reset loop. The shared "PlayerLoop" collection keeps these classes from running in
 * parallel against that one loop. Tests call PlayerLoop.Tick to advance time, so scheduled updates
 * and deferred destruction only show after a tick.
 */
using System;
using System.Collections.Generic;
using SyroLio.Core;
using UnityEngine;
using Xunit;

namespace Tests.SyroLio
{
    [Collection("PlayerLoop")]
    public sealed class CoreTests : IDisposable
    {
        readonly TestContainer _container;

        public CoreTests()
        {
            PlayerLoop.Reset();
            _container = new GameObject("container").AddComponent<TestContainer>();
        }

        public void Dispose() { PlayerLoop.Reset(); }

        StateMachine Machine { get { return _container.StateMachine; } }

        [Fact]
        public void ApplyStateReplacesTheState_AndEndsTheCommandsRunBesideIt()
        {
            var changes = 0;
            // The two ApplyState calls should raise Changed twice; the Execute calls raise
            // nothing.
            Machine.Changed += machine => changes++;
            var faults = new List<StateCommand>();

            var first = Machine.ApplyState<Probe>(1, "a");
            // Records faults of the first state, which is ended as a fault when the second
            // ApplyState replaces it.
            first.AsyncToken.AddResponder(new Responder<StateCommand>(c => { }, faults.Add));
            var beside = Machine.Execute<OtherProbe>();
            // Execute by Type takes start arguments just like the generic form; the result is cast
            // to Probe only to read them.
            var byType = (Probe)Machine.Execute(typeof(FaultProbe), 2);
            byType.AsyncToken.AddResponder(new Responder<StateCommand>(c => { }, faults.Add));
            Assert.True(beside.IsRunning && byType.IsRunning);
            // Replacing the state ends the old state and every command executed beside it: first
            // and byType reach their fault handlers in that order, and first is released exactly
            // once.
            var second = Machine.ApplyState<OtherProbe>();
            // Executed after the new state, so it runs beside it and is not ended.
            var third = Machine.Execute<OtherProbe>();

            Assert.Equal(new object[] { 1, "a" }, first.Args);
            Assert.Equal(new object[] { 2 }, byType.Args);
            Assert.False(first.IsRunning || beside.IsRunning || byType.IsRunning);
            Assert.Equal(1, first.Releases);
            Assert.Equal(new StateCommand[] { first, byType }, faults);
            Assert.True(second.IsRunning && third.IsRunning);
            Assert.Same(second, Machine.State);
            Assert.Equal(2, changes);
            // Commands ended by replacement do not call the container's Next.
            Assert.Empty(_container.Nexts);

            // The check waits for a tick so that components of ended commands are gone; only
            // second and third remain, in creation order.
            PlayerLoop.Tick(0.1f);
            Assert.Equal(new Probe[] { second, third }, _container.GetComponents<Probe>());
        }

        [Fact]
        public void FinishFaultAndTerminateReachTheResponders()
        {
            var results = new List<string>();
            Func<string, Responder<StateCommand>> responder = name =>
                new Responder<StateCommand>(c => results.Add(name + " ok"), c => results.Add(name + " fault"));

            var state = Machine.ApplyState<Probe>();
            state.AsyncToken.AddResponder(responder("state"));
            // The second Finish is ignored: the results hold a single "state ok".
            state.Finish(true);
            state.Finish(false);
            // A responder added after the finish is still called with the stored success, as "late
            // ok" shows.
            state.AsyncToken.AddResponder(responder("late"));
            // Typed for OtherProbe, so it is never called for this Probe and "typed" never
            // appears.
            state.AsyncToken.AddResponder(new Responder<OtherProbe>(c => results.Add("typed")));

            var faulted = Machine.Execute<Probe>();
            faulted.AsyncToken.AddResponder(responder("faulted"));
            // A command beside the state that fails reaches its fault handler.
            faulted.Finish(false);

            var terminated = Machine.ApplyState<Probe>();
            terminated.AsyncToken.AddResponder(responder("terminated"));
            // Terminate(true) reaches the responder as a success, yet unlike Finish it does not
            // call Next.
            terminated.Terminate(true);

            Assert.Equal(new[] { "state ok", "late ok", "faulted fault", "terminated ok" }, results);
            // Finishing twice still releases resources only once.
            Assert.Equal(1, state.Releases);
            // Only the state that finished moves the container on: not a command beside it, nor a terminated state.
            Assert.Equal(new StateCommand[] { state }, _container.Nexts);
        }

        [Fact]
        public void StateFlowMovesOnBySuccessAndByFault()
        {
            _container.Flow = new StateFlow(_container, Machine);
            // The pair maps Probe to OtherProbe on success and to FaultProbe on failure; finishing
            // a state calls the container's Next, which hands it to the flow to apply the matching
            // next state.
            _container.Flow.Add(new StateFlow.NextStatePair(typeof(Probe), typeof(OtherProbe), typeof(FaultProbe)));

            Machine.ApplyState<Probe>().Finish(true);
            Assert.IsType<OtherProbe>(Machine.State);

            Machine.ApplyState<Probe>().Finish(false);
            Assert.IsType<FaultProbe>(Machine.State);
        }

        [Fact]
        public void ScheduledUpdateRunsOnceRepeatedAndNotWhenUnscheduled()
        {
            var once = Machine.Execute<Ticker>(0.5f, false);
            var repeated = Machine.Execute<Ticker>(0.5f, true);

            // With delay 0.5, time reaches 0.3, 0.6, 1.1 and 1.6: the one-shot fires once at 0.6,
            // and the repeating one fires at 0.6, 1.1 and 1.6 for three calls.
            PlayerLoop.Tick(0.3f);
            Assert.Equal(0, once.Count);
            PlayerLoop.Tick(0.3f);
            PlayerLoop.Tick(0.5f);
            PlayerLoop.Tick(0.5f);
            Assert.Equal(1, once.Count);
            Assert.Equal(3, repeated.Count);

            // After UnscheduleUpdate no further updates arrive, even across a full second.
            repeated.Stop();
            PlayerLoop.Tick(1f);
            Assert.Equal(3, repeated.Count);

            // Zero delay with repeat: the first tick runs one update, which finishes the command,
            // and the second tick adds none.
            var finishing = Machine.Execute<Ticker>(0f, true, true);
            PlayerLoop.Tick(0.1f);
            PlayerLoop.Tick(0.1f);
            Assert.Equal(1, finishing.Count);
            Assert.False(finishing.IsRunning);
        }

        [Fact]
        public void CustomInitializedSingletonIsNotMadeUntilInitialize()
        {
            // With CustomInitializedMono, reading Instance creates nothing until Initialize is
            // called.
            Assert.Null(MonoSingleton<LazySingleton>.Instance);

            MonoSingleton<LazySingleton>.Initialize();
            var lazy = MonoSingleton<LazySingleton>.Instance;
            // A second Initialize makes no new instance and does not call Init again.
            MonoSingleton<LazySingleton>.Initialize();

            Assert.NotNull(lazy);
            Assert.Same(lazy, MonoSingleton<LazySingleton>.Instance);
            Assert.Equal(1, lazy.Inits);
            // The singleton without the attribute needs no Initialize: Instance returns the same
            // object on each read.
            Assert.Same(MonoSingleton<EagerSingleton>.Instance, MonoSingleton<EagerSingleton>.Instance);

            // After its GameObject is destroyed and a tick passes, Instance reads null again.
            UnityEngine.Object.Destroy(lazy.gameObject);
            PlayerLoop.Tick(0.1f);
            Assert.Null(MonoSingleton<LazySingleton>.Instance);
        }

        [Fact]
        public void ObserversAreToldOnSetChanged()
        {
            var model = new TestModel();
            var staying = new CountingObserver();
            var leaving = new CountingObserver { RemoveOnChange = true };
            model.AddObserver(staying);
            // Added twice, yet the test expects one notification per SetChanged, not two.
            model.AddObserver(staying);
            model.AddObserver(leaving);

            model.SetChanged();
            // leaving removes itself during the first notification, so only staying hears the
            // second.
            model.SetChanged();

            Assert.Equal(2, staying.Count);
            Assert.Equal(1, leaving.Count);
        }

        [Fact]
        public void ExecuteListOfCommandsFaultsWhenOneCommandFails()
        {
            // Two Tickers finishing on their first update: the first succeeds at 0.2 seconds, the
            // second fails at 0.4.
            var list = new List<StateCommandExecutionDescription> {
                new StateCommandExecutionDescription(Machine, typeof(Ticker), 0.2f, false, true),
                new StateCommandExecutionDescription(Machine, typeof(Ticker), 0.4f, false, false),
            };
            var results = new List<bool>();
            var command = Machine.Execute<ExecuteListOfCommands>(list);
            command.AsyncToken.AddResponder(new Responder<StateCommand>(c => results.Add(true), c => results.Add(false)));

            // At 0.3 only the first has finished, so the list still runs; at 0.6 the second fails,
            // leaving one success, one fault and a single call to the fault handler.
            PlayerLoop.Tick(0.3f);
            Assert.True(command.IsRunning);
            PlayerLoop.Tick(0.3f);

            Assert.Equal(new[] { false }, results);
            Assert.Equal(1, command.FaultsCount);
            Assert.Single(command.SucceedCommands);
        }
    }
}
