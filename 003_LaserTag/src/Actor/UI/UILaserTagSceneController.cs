/*
 * The base for the game's scenes. It owns a StateMachine and creates the pop-up camera and scene
 * content on initialize. It raises EscapeButtonClick when Escape is pressed and a handler is set.
 * It resolves the settings model from the scene's first argument or from the front preset.
 */
using System;
using LaserTag.Actor.Domain.Settings;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;

namespace LaserTag.Actor.UI {
		[Debugs.DebugPanel]
		public abstract class UILaserTagSceneController : UISceneController, IStateMachineContainer {
				public Action EscapeButtonClick;
				public readonly StateMachine StateMachine;

				public UILaserTagSceneController() {
						StateMachine = new StateMachine(this);
				}

				protected override void OnInitialize() {
						base.OnInitialize();
						PrefabFactory.CreateInstance<PopUpCamera>();
						SceneContent.Fill(this);
				}

				internal GameSettingsModel SettingModel {
						get {
								// With no arguments the front preset is used. Otherwise Args[0]
								// must be a GameSettingsModel.
								if (null == Args || Args.Length == 0) {
										return AppModel.Instance.Presets[0];
								}
								return (GameSettingsModel)Args[0];
						}
				}

				public virtual void Next(StateCommand previousState) {
				}

				public GameObject GameObject {
						get { return gameObject; }
				}

				protected override void OnUpdate() {
						base.OnUpdate();
						if (null != EscapeButtonClick && Input.GetKeyDown(KeyCode.Escape)) {
								EscapeButtonClick.Invoke();
						}
				}

				public virtual void QuitTo<T>() where T : UILaserTagSceneController {
						// The current state is replaced with a plain StateCommand before the
						// target scene is loaded.
						StateMachine.ApplyState<StateCommand>();
						LoadScene<T>();
				}
		}
}
