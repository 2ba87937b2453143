/*
 * A pop-up for connecting to the edge server. It owns a StateMachine and the UI widgets that the
 * ConnectToEdge states drive through their Controller property. Starting the pop-up enters the
 * processing state, which then switches to the online or offline state from the current connection
 * state.
 */
using SyroLio.Core;
using SyroLio.UI;
using LaserTag.Actor.UI.PopUps.ConnectToEdge.States;
using UnityEngine;
using UnityEngine.UI;

namespace LaserTag.Actor.UI.PopUps.ConnectToEdge {
		public sealed class ConnectToEdgePopUpController : UIPopUpController, IStateMachineContainer {
				public readonly StateMachine StateMachine;

				public ConnectToEdgePopUpController() {
						StateMachine = new StateMachine(this);
				}

				[SerializeField]
				internal ExtendedButton BtnConnect;
				[SerializeField]
				internal InputField InptIp;
				[SerializeField]
				internal InputField InptPort;
				[SerializeField]
				internal Text LblWifiStatus;
				[SerializeField]
				internal Text LblIncorectVersion;

				protected override void OnStart(params object[] args) {
						base.OnStart(args);
						StateMachine.ApplyState<ConnectToEdgeProcessingState>();
				}

				/// <summary>
				/// Left empty: the states change state by calling ApplyState on the StateMachine
				/// directly.
				/// </summary>
				public void Next(StateCommand previousState) {

				}

				public GameObject GameObject {
						get { return gameObject; }
				}
		}
}
