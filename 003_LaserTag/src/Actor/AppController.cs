/*
 * Runs the app lifecycle as a singleton MonoBehaviour that owns a state machine. Init applies
 * AppInitializeState. A state calls Next with itself when it is done, and StateFlow picks the
 * following state from the registered pair. Every state change raises Ready while the current
 * state is AppReadyState. The controller also observes whatever AppModel is handed to ApplyModel.
 */
using System;
using LaserTag.Actor.States;
using SyroLio.Core;
using UnityEngine;

namespace LaserTag.Actor
{
    public sealed class AppController : MonoSingleton<AppController>,
                                        IStateMachineContainer,
                                        IObserver
    {
        private StateFlow _stateFlow;
        public AppController()
        {
            StateMachine = new StateMachine(this);
            StateMachine.Changed += OnStateChanged;

            _stateFlow = new StateFlow(this, StateMachine);
            // Registers one transition pair naming AppInitializeState, AppReadyState and
            // AppInitializeState. StateFlow uses it to resolve the state that follows the one
            // passed to Next.
            _stateFlow.Add(new StateFlow.NextStatePair(
                                             typeof(AppInitializeState),
                                             typeof(AppReadyState),
                                             typeof(AppInitializeState)));
        }

        public event Action Ready;

        public bool IsReady
        {
            get { return StateMachine.State is AppReadyState; }
        }

        internal StateMachine StateMachine { get; private set; }

        public void Next(StateCommand previousState)
        {
            _stateFlow.Next(previousState);
        }

        public GameObject GameObject { get { return gameObject; } }

        internal AppModel Model { get; private set; }

        public void OnObjectChanged(Observable observable)
        {

        }

        /// <summary>
        /// Fires on every change that lands in AppReadyState, so a subscriber can be called more
        /// than once if the machine enters that state again.
        /// </summary>
        private void OnStateChanged(StateMachine stateMachine)
        {
            if (IsReady && null != Ready)
                Ready.Invoke();
        }

        protected override void Init()
        {
            base.Init();
            StateMachine.ApplyState<AppInitializeState>();
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            if (null != Model)
                Model.RemoveObserver(this);
        }

        /// <summary>
        /// Detaches the old model first so it stops notifying this controller. The new model must
        /// not be null, because AddObserver is called on it.
        /// </summary>
        internal void ApplyModel(AppModel model)
        {
            if (null != Model)
                Model.RemoveObserver(this);

            Model = model;
            Model.AddObserver(this);
        }

        private void OnGUI()
        {
            var screenWidth = Screen.width;
            var defaultScreenWidth = (float)566;
            var defaultVersionFontSize = 22;
            var defaultVersionOffsetY = (float)55;
            // Scales the label's top offset with screen width against a 566-pixel reference: at
            // 1132 pixels wide, 1132*55/566 gives 110. The label sits in the rightmost 100 pixels,
            // and the font-size value serves as its height.
            var offsetY = (int)(screenWidth * defaultVersionOffsetY / defaultScreenWidth);
            GUI.Label(new Rect(Screen.width - 100, offsetY, 100, defaultVersionFontSize), "Version:"+AppConfig.ClienVersion);
        }
    }

}
